/*
 * Serializable container for the ordered lines of one conversation, editable in the Inspector.
 */
using System.Collections.Generic;
[System.Serializable]
public class Dialogue
{
    public List<DialogueData> dialogueDatas = new List<DialogueData>();
}
