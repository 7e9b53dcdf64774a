/*
 * Drives one numbered list item. OnInit sets the label and the off colour, OnCenter switches the
 * background between the on and off colours, and UpdataEffect fades the item.
 */
using UnityEngine;
using UnityEngine.UI;


public class DemoEventItem : MonoBehaviour
{
    public CanvasGroup _panel;
    public Text _textIndex;
    public Image _imgBg;

    public Color _on;
    public Color _off;

    /// <summary>
    /// ????ǰ??ʾ??ͼ
    /// </summary>
    /// <param name="index"></param>
    public void OnInit(int index)
    {
        _textIndex.text = index.ToString();
        _imgBg.color = _off;
    }

    /// <summary>
    /// ??ʾ״̬
    /// </summary>
    /// <param name="value"></param>
    public void OnCenter(bool value)
    {
        _imgBg.color = value ? _on : _off;
    }

    /// <summary>
    /// ??͸??
    /// </summary>
    /// <param name="effectValue"></param>
    public void UpdataEffect(float effectValue)
    {
        // CanvasGroup alpha runs from 0 to 1 and applies to the panel and all its children at
        // once.
        _panel.alpha = effectValue;
    }
    

}
