using UnityEngine;

/// <summary>
/// 家具数据：商店显示的内容，以及是否拥有、是否摆放
/// </summary>
public class Item : ScriptableObject
{
    public string itemName;//名称
    public Sprite itemImage;//图片
    /// <summary>
    /// Defaults to 1; the example scene's items use 0.5.
    /// </summary>
    public float IconScale = 1;//图标缩放
    public int itemPrice;//价格
    [TextArea]
    public string itemInfo;//简介
    public bool isOutDoor;//是否户外物品
    public int itemTheme;//所属主题

    public bool isHava;//是否拥有
    public bool isPlaced;//是否摆放
}
