/*
 * Starts this object's conversation: on each "开始对话" event whose first argument, as a string,
 * equals this GameObject's name, it raises "显示对话内容" with its Dialogue.
 */
using UnityEngine;

public class FurnitureDialogue : MonoBehaviour
{
    public Dialogue dialogue;

    private void Start()
    {
        EventManager.AddEvent("开始对话", StartDialogue);
    }
    /// <summary>
    /// ?Ի???ʼ
    /// </summary>
    /// <param name="obj"></param>
    private void StartDialogue(object[] obj)
    {
        if (obj[0].ToString() == name || obj[0].ToString().Equals(name))
        {
            EventManager.ExecuteEvent("显示对话内容", new object[] { dialogue });
        }
    }
}
