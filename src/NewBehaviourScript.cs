/*
 * On Start, reads the text file at the Inspector-set path into a local string, logging an error
 * when no file exists there.
 */
using System.IO;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public string filePath;

    void Start()
    {
        // 检查文件是否存在
        if (File.Exists(filePath))
        {
            // 读取文本文件的内容
            string fileContent = File.ReadAllText(filePath);
        }
        else
        {
            Debug.LogError("文件不存在: " + filePath);
        }
    }
}
