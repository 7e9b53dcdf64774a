/*
 * Runs once at Start and widens the content rect so that a horizontal row of equal-width children
 * fits. The height is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustScrollRectContentWidth : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform content;
    public float padding = 10f;

    void Start()
    {
        AdjustContentWidth();
    }

    void AdjustContentWidth()
    {
        if (scrollRect == null || content == null)
        {
            Debug.LogError("Scroll Rect and Content references are required.");
            return;
        }

        int childCount = content.childCount;
        // Every child counts as wide as the first one. For example, a 100-wide first child,
        // padding 10 and four children give (100+10)*4 = 440.
        float totalWidth = ((content.GetChild(0).transform as RectTransform).rect.width + padding) * childCount;

        content.sizeDelta = new Vector2(totalWidth, content.sizeDelta.y);
    }
}
