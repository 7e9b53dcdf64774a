/*
 * On Start, shows one inventory item: its sprite at native size scaled by IconScale, and one of
 * three state objects chosen from the owned and placed flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryData : MonoBehaviour
{
    public Item item;

    public Image icon;//图片显示

    public GameObject doNotHave;//未拥有显示内容
    public GameObject isPlaced;//已摆放显示内容
    public GameObject notPlaced;//未摆放显示内容

    void Start()
    {
        GetItemData();
    }


    private void GetItemData()
    {
        icon.sprite = item.itemImage;
        icon.SetNativeSize();//保持图片原始比例
        icon.rectTransform.localScale = new Vector3(item.IconScale, item.IconScale, 1);

        // Exactly one state object shows.
        doNotHave.SetActive(!item.isHava);
        // Owned and placed shows isPlaced, owned but not placed shows notPlaced, and unowned shows
        // doNotHave.
        isPlaced.SetActive(item.isHava && item.isPlaced);
        notPlaced.SetActive(item.isHava && !item.isPlaced);
    }


}
