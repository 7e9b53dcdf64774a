using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePrefab : MonoBehaviour
{
    /// <summary>
    /// ?ж??Ի?λ????
    /// </summary>
    public GameObject leftBox;
    /// <summary>
    /// ?ж??Ի?λ?Ҳ?
    /// </summary>
    public GameObject RightBox;
    /// <summary>
    /// ?Ի?????
    /// </summary>
    public Image leftImage;
    /// <summary>
    /// ?Ի??Ҳ?
    /// </summary>
    public Image RightImage;
    /// <summary>
    /// ????????
    /// </summary>
    public Text leftName;
    /// <summary>
    /// ?Ҳ?????
    /// </summary>
    public Text rightName;
    /// <summary>
    /// ?Ի?????
    /// </summary>
    public Text leftText;
    /// <summary>
    /// ?Ҳ?????
    /// </summary>
    public Text rightText;
    /// <summary>
    /// ?ж???ʼ??ʾ?ı?
    /// </summary>
    public string fullText;
    /// <summary>
    /// ?жϵ?ǰ?Ի??ǲ???????
    /// </summary>
    public bool isLeft;
    /// <summary>
    /// ?ı??ٶ?
    /// </summary>
    public float revealDuration = 0.05f;
    Coroutine revealCoroutine;
    /// <summary>
    /// ??ͼƬ?Ĵ???????
    /// </summary>
    public void TouchImage()
    {
        EventManager.ExecuteEvent("关闭对话框");
    }

    /// <summary>
    /// ??ʼЭ?̻?ȡ??
    /// </summary>
    public void StarShowText()
    {
        // Kept so StopReveal can stop this exact coroutine.
        revealCoroutine = StartCoroutine(RevealText());
    }

    /// <summary>
    /// ??ʾ?ı?
    /// </summary>
    /// <returns></returns>
    private IEnumerator RevealText()
    {
        if (isLeft)
        {
            foreach (char letter in fullText)
            {
                // Letters are appended, so the Text must start empty or EndOrNot never matches
                // fullText.
                leftText.text += letter;
                //?ı??ٶ?
                yield return new WaitForSeconds(revealDuration);
            }
        }
        else
        {
            // One letter per revealDuration; for example, 20 letters at 0.05 s take about 1 s.
            foreach (char letter in fullText)
            {
                rightText.text += letter;
                //?ı??ٶ?
                yield return new WaitForSeconds(revealDuration);
            }
        }
    }
    /// <summary>
    /// ??????ʾ?Ի?
    /// </summary>
    public void StopReveal()
    {
        //??????ֹͣЭ??
        //??????s?ı?
        if (isLeft)
        {
            // If the reveal never started, nothing changes and EndOrNot stays false.
            if (revealCoroutine != null)
            {
                StopCoroutine(revealCoroutine);
                // Filling the whole text makes EndOrNot true, so the next click advances.
                leftText.text = fullText;
            }
        }
        else
        {
            if (revealCoroutine != null)
            {
                StopCoroutine(revealCoroutine);
                rightText.text = fullText;
            }
        }
    }

    /// <summary>
    /// ?P??????ʾ?־??Ƿ?????????
    /// </summary>
    public bool EndOrNot()
    {
        // A line counts as finished only when the shown text equals fullText exactly.
        if (isLeft)
        {
            if (leftText.text == fullText)
                return true;
            return false;
        }
        if (rightText.text == fullText)
            return true;
        return false;
    }
}
