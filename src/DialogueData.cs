/*
 * Serializable pair of an emoji and one line of dialogue text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DialogueData
{
    //生成分支头像
    public Emojis emoji;

    //每次对话换一句
    [TextArea]
    public string dialogueText;
}
