using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GetItemData has an empty body, so Start leaves every field as set in the Inspector.
/// </summary>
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
    }


}
