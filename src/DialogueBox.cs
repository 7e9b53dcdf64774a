/*
 * Builds and pages through a conversation on screen. On "显示对话内容" it takes a Dialogue from the
 * first argument and creates one hidden DialoguePrefab child per line. Each child is set to the
 * left or right side from its line's emoji, and then the first child is shown and starts typing.
 * Each "关闭对话框" event either finishes the current line's typing or, if it is already complete,
 * hides that line and shows the next. After the last line it restores the camera and NPCs, hides
 * the backdrop and destroys the children. childBox and boxIndex are the state the two handlers
 * share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBox : MonoBehaviour
{
    /// <summary>
    /// ???????ı?Ԥ????Prefab
    /// </summary>
    public GameObject dialoguePrefab;
    /// <summary>
    /// ??ǰ???ĶԻ???
    /// </summary>
    Dialogue currentDialogue;
    /// <summary>
    /// ?ҵ?UI???
    /// </summary>
    Image myImage;
    /// <summary>
    /// ?????????????б?
    /// </summary>
    public List<Sprite> emojisSprites;
    /// <summary>
    /// ??͸???????
    /// </summary>
    public List<GameObject> childBox;
    /// <summary>
    /// ??ǰ?ĶԻ???
    /// </summary>
    int boxIndex;
    /// <summary>
    /// ?ж??Ի?λ?Ƿ???????
    /// </summary>
    bool isLeft;
    /// <summary>
    /// ????ͼƬ
    /// </summary>
    Sprite currentSprite;
    /// <summary>
    /// ????????
    /// </summary>
    string currentName;
    /// <summary>
    /// ?ж??Ƿ?ı?ͼƬ??С
    /// </summary>
    bool changeImage;

    private void Start()
    {
        // myImage is the backdrop, enabled when a conversation opens and disabled when it ends.
        myImage = GetComponent<Image>();
        EventManager.AddEvent("显示对话内容", ShowDialogue);
        EventManager.AddEvent("关闭对话框", CloseBox);
    }

    /// <summary>
    /// ??ʾ?Ի?????
    /// </summary>
    /// <param name="obj"></param>
    private void ShowDialogue(object[] obj)
    {
        // Paired with "相机点击开启" in CloseBox, so the two events bracket the whole conversation.
        EventManager.ExecuteEvent("相机点击关闭");

        // obj[0] must be a Dialogue; otherwise the as cast gives null and the loop below throws.
        currentDialogue = obj[0] as Dialogue;
        
        //??ʾ??????
        myImage.enabled = true;

        //??ʼ???ɶԻ???
        foreach(DialogueData data in currentDialogue.dialogueDatas)
        {
            // Children are appended in dialogueDatas order, so a childBox index equals a line
            // index.
            GameObject dia = Instantiate(dialoguePrefab,this.transform);
            //????????Ӷ?????
            childBox.Add(dia);

            DialoguePrefab dp = dia.GetComponent<DialoguePrefab>();
            // SelectEmoji writes isLeft, currentName, currentSprite and sometimes changeImage,
            // which the branch below reads, so it must run first.
            SelectEmoji(data.emoji);
            if (isLeft)
            {
                dp.leftBox.SetActive(true);
                dp.leftImage.sprite = currentSprite;
                dp.isLeft = true;
                dp.fullText = data.dialogueText;
                dp.leftName.text = currentName;
                // Only the 兔兔 case sets changeImage; it is cleared right away so later lines keep
                // their normal portrait scale.
                if (changeImage)
                {
                    dp.leftImage.rectTransform.localScale = new Vector3(0.1f, 0.1f, 1);
                    changeImage = false;
                }
            }
            else
            {
                dp.RightBox.SetActive(true);
                dp.RightImage.sprite = currentSprite;
                dp.isLeft = false;
                dp.fullText = data.dialogueText;
                dp.rightName.text = currentName;
            }
            //???ض???
            dia.SetActive(false);
        }
        // Only the first line is shown here. With an empty dialogueDatas and an empty childBox,
        // this index throws.
        childBox[boxIndex].SetActive(true);
        childBox[boxIndex].GetComponent<DialoguePrefab>().StarShowText();
    }

    /// <summary>
    /// ?жϱ???????
    /// </summary>
    /// <param name="emoji"></param>
    private void SelectEmoji(Emojis emoji)
    {
        // Each case maps one Emojis value to a fixed sprite index, so emojisSprites needs 13
        // entries in this order: 0–5 华佗 (left), 6–11 张仲景 (right), 12 兔兔 (left). A value with no
        // case keeps the previous line's side, name and sprite.
        switch(emoji)
        {
            case Emojis.华佗呆滞:
                isLeft=true;
                currentName = "华佗";
                currentSprite = emojisSprites[0];
                break;
            case Emojis.华佗委屈:
                isLeft = true;
                currentName = "华佗";
                currentSprite = emojisSprites[1];
                break;
            case Emojis.华佗害羞:
                isLeft = true;
                currentName= "华佗";
                currentSprite = emojisSprites[2];
                break;
            case Emojis.华佗开心:
                isLeft = true;
                currentName = "华佗";
                currentSprite = emojisSprites[3];
                break;
            case Emojis.华佗正常:
                isLeft = true;
                currentName = "华佗";
                currentSprite = emojisSprites[4];
                break;
            case Emojis.华佗生气:
                isLeft = true;
                currentName = "华佗";
                currentSprite = emojisSprites[5];
                break;
            case Emojis.张仲景委屈:
                isLeft = false;
                currentName = "张仲景";
                currentSprite = emojisSprites[6];
                break;
            case Emojis.张仲景开心:
                isLeft = false;
                currentName = "张仲景";
                currentSprite = emojisSprites[7];
                break;
            case Emojis.张仲景正常:
                isLeft = false;
                currentName = "张仲景";

                currentSprite = emojisSprites[8];
                break;
            case Emojis.张仲景生气:
                isLeft = false;
                currentName = "张仲景";

                currentSprite = emojisSprites[9];
                break;
            case Emojis.张仲景着急:
                isLeft = false;
                currentName = "张仲景";

                currentSprite = emojisSprites[10];
                break;
            case Emojis.张仲景闭眼害羞:
                isLeft = false;
                currentName = "张仲景";

                currentSprite = emojisSprites[11];
                break;
            case Emojis.兔兔:
                isLeft = true;
                currentName = "兔兔";
                changeImage = true;

                currentSprite = emojisSprites[12];
                break;
        }
    }

    /// <summary>
    /// ?????Ի???
    /// </summary>
    /// <param name="obj"></param>
    private void CloseBox(object[] obj)
    {
        // EndOrNot is true once the shown text equals fullText, meaning typing has finished.
        if (childBox[boxIndex].GetComponent<DialoguePrefab>().EndOrNot())
        {
            childBox[boxIndex].SetActive(false);
            // Example: with three lines, boxIndex goes from 2 to 3, which is not below 3, so the
            // end branch runs.
            boxIndex++;
            if (boxIndex < childBox.Count)
            {
                childBox[boxIndex].SetActive(true);
                childBox[boxIndex].GetComponent<DialoguePrefab>().StarShowText();
            }
            else
            {
                // Hands control back to the camera and NPCs when the final line is dismissed.
                EventManager.ExecuteEvent("相机点击开启");
                EventManager.ExecuteEvent("NPC开始自由移动");
                myImage.enabled = false;
                //?????????
                foreach (GameObject d in childBox)
                    Destroy(d);
                // The list is cleared and boxIndex reset so the next ShowDialogue starts from an
                // empty list at index 0.
                childBox.Clear();
                //?ݳ?new?Ի?
                boxIndex = 0;
            }
        }
        else
        {
            // A tap during typing stops the coroutine and fills in the whole line, so the next tap
            // advances.
            childBox[boxIndex].GetComponent<DialoguePrefab>().StopReveal();
        }
    }


    /// <summary>
    /// UI?????????ʼִ?з?????????
    /// </summary>
    public void TouchImage()
    {
        // Reaches CloseBox through the event it registered in Start rather than by a direct call.
        EventManager.ExecuteEvent("关闭对话框");
    }
}
