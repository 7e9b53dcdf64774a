/*
 * Shop and inventory entry for one Item. Start paints its state and subscribes to the place,
 * retract and refresh broadcasts. Every instance receives every broadcast and reacts only when the
 * payload is the same Item reference. Buying deducts coins, marks the item owned and saves.
 * Clicking an owned entry asks other listeners to show its introduction. Placing and retracting
 * update the flags, save, and request a pathfinding rescan.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemData : MonoBehaviour
{
    public Item item;

    public Image icon;//图片显示

    public GameObject doNotHave;//未拥有显示内容
    public GameObject isPlaced;//已摆放显示内容
    public GameObject notPlaced;//未摆放显示内容

    public Text price;

    void Start()
    {
        GetItemData();

        EventManager.AddEvent("摆放家具", Placed);//摆放家具后执行
        EventManager.AddEvent("收回家具", Retract);//收回家具后执行
        EventManager.AddEvent("刷新家具", RefreshItem);//刷新家具内容
    }

    /// <summary>
    /// Only switches the matching state object on, so the others rely on starting inactive. The
    /// price text is written only for unowned items.
    /// </summary>
    private void GetItemData()
    {
        icon.sprite = item.itemImage;
        icon.SetNativeSize();//保持图片原始比例
        icon.rectTransform.localScale = new Vector3(item.IconScale,item.IconScale,1);
      

        if (item.isHava)
        {
            if (item.isPlaced)
            {
                isPlaced.SetActive(true);
            }
            else
            {
                notPlaced.SetActive(true);
            }
        }
        else
        {
            doNotHave.SetActive(true);

            price.text = item.itemPrice.ToString();
        }

    }

    /// <summary>
    /// The Item travels as obj[0], which is where UIManager.Introduction reads it. Unowned items
    /// only play the click sound.
    /// </summary>
    public void ClickEvent()
    {
        EventManager.ExecuteEvent("播放点击音效", null);

        if(item.isHava)
        {
            EventManager.ExecuteEvent("相机点击关闭", null);//关闭相机移动

            EventManager.ExecuteEvent("家具简介", new object[] { item });
        }

    }

    /// <summary>
    /// Both enough coins and not yet owned are required; any other case, including already owned,
    /// raises the not-enough-coins event. For example, 300 coins and price 200 leave 100.
    /// </summary>
    public void BuyEvent()
    {
        EventManager.ExecuteEvent("播放点击音效", null);

        if (PlayerData.whiteCoin >= item.itemPrice && item.isHava == false)
        {
            PlayerData.whiteCoin -= item.itemPrice;
            EventManager.ExecuteEvent("刷新金币", null);

            item.isHava = true;
            doNotHave.SetActive(false);
            notPlaced.SetActive(true);

            EventManager.ExecuteEvent("保存数据", null);
        }
        else
        {
            EventManager.ExecuteEvent("白金币不足", null);
        }
    }

    /// <summary>
    /// obj[0] as Item yields null for a payload that is not an Item, which never matches. An empty
    /// payload array throws at the index.
    /// </summary>
    private void Placed(object[] obj)
    {
        Item tmpItem = obj[0] as Item;

        if (item == tmpItem)
        {
            item.isPlaced = true;
            isPlaced.SetActive(true);
            notPlaced.SetActive(false);

            EventManager.ExecuteEvent("保存数据", null);

            // Placing changes which obstacles are active, so the graph is rescanned through the
            // GameManager listener.
            EventManager.ExecuteEvent("刷新寻路网格", null);
        }
    }

    private void Retract(object[] obj)
    {
        Item tmpItem = obj[0] as Item;

        if (item == tmpItem)
        {
            item.isPlaced = false;
            isPlaced.SetActive(false);
            notPlaced.SetActive(true);

            EventManager.ExecuteEvent("保存数据", null);

            EventManager.ExecuteEvent("刷新寻路网格", null);

        }
    }

    /// <summary>
    /// Unlike GetItemData, sets all three state objects explicitly, so it can redraw an entry whose
    /// flags were changed by loading.
    /// </summary>
    private void RefreshItem(object[] obj)
    {
        if (item.isHava)
        {
            doNotHave.SetActive(false);
            if (item.isPlaced)
            {
                isPlaced.SetActive(true);
                notPlaced.SetActive(false);
            }
            else if (!item.isPlaced)
            {
                isPlaced.SetActive(false);
                notPlaced.SetActive(true);
                UnityEngine.Debug.Log("未摆放按钮执行正确");
            }
        }
        else
        {
            doNotHave.SetActive(true);
            isPlaced.SetActive(false);
            notPlaced.SetActive(false);
        }


    }

}
