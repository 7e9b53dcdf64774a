/*
 * Hub for the inventory UI. Start shows the coin count, registers the introduction, coin,
 * not-enough-coins and home-name listeners, and builds one ItemData entry for each item of
 * currentTheme. Entries go under the outdoor or indoor content according to isOutDoor. The
 * introduction panel remembers currentItem, which the place and retract buttons then broadcast.
 * ChangeTheme followed by RefreshInventory shows or hides the entries already built.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Inventory inventoryData;//库存数据

    public Transform outDoorContent;
    public Transform indoorContent;

    /// <summary>
    /// Compared with item.itemTheme. Its value at Start decides which items get an entry at all.
    /// </summary>
    public int currentTheme;//当前主题

    public GameObject itemPrefab;


    //家具详细简介
    public GameObject introductionPanel;
    public Image introductionImage;
    public Text introductionName;
    public Text introductionText;
    public GameObject placedButton;
    public GameObject retractButton;


    public InputField homeNameIputField;


    //白金币不足时弹窗
    public GameObject NotEnoughCoinsPanel;

    /// <summary>
    /// Set by Introduction and read by the place and retract buttons; it stays null until an
    /// introduction has been shown.
    /// </summary>
    private Item currentItem;

    public Text coinText;

    void Start()
    {

        coinText.text = PlayerData.whiteCoin.ToString();

        EventManager.AddEvent("家具简介", Introduction);
        EventManager.AddEvent("刷新金币", RefreshCoin);
        EventManager.AddEvent("白金币不足", ShowNotEnoughCoinsPanel);
        EventManager.AddEvent("刷新家园名称", RefreshHomeName);


        //初始化家具
        InitInventory();
    }

    /// <summary>
    /// Only stores the theme; nothing changes on screen until RefreshInventory or InitInventory
    /// runs.
    /// </summary>
    public void ChangeTheme(int tmpTheme)
    {
        currentTheme = tmpTheme;
    }

    /// <summary>
    /// Items of other themes get no entry. For example, starting on theme 1 and switching to theme
    /// 2 leaves only theme-1 entries, all of which RefreshInventory then hides.
    /// </summary>
    public void InitInventory()
    {
        foreach (Item item in inventoryData.itemList)
        {
            //判断是否是户外物品
            if (item.isOutDoor)
            {
                //判断是否属于选择的主题
                if (item.itemTheme == currentTheme)
                {
                    GameObject tmpItem = Instantiate(itemPrefab, outDoorContent);

                    // Assigned right after Instantiate and before the entry's Start runs, so
                    // GetItemData sees the item.
                    tmpItem.GetComponent<ItemData>().item = item;
                }
                else
                {
                    continue;
                }
            }
            //判断是否属于选择的主题
            else if (item.itemTheme == currentTheme)
            {
                GameObject tmpItem = Instantiate(itemPrefab, indoorContent);

                tmpItem.GetComponent<ItemData>().item = item;
            }
            else
            {
                continue;
            }
        }
    }

    public void RefreshInventory()
    {
        foreach (Transform child in outDoorContent)
        {
            // Every child of both containers must carry an ItemData with an item, or this lookup
            // throws.
            if (child.GetComponent<ItemData>().item.itemTheme == currentTheme)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }

        }

        foreach (Transform child in indoorContent)
        {
            if (child.GetComponent<ItemData>().item.itemTheme == currentTheme)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }

    }

    private void Introduction(object[] obj)
    {
        // Expects the Item that ItemData.ClickEvent sends as obj[0].
        currentItem = obj[0] as Item;

        introductionImage.sprite = currentItem.itemImage;
        introductionImage.SetNativeSize();
        introductionImage.rectTransform.localScale = new Vector3(currentItem.IconScale, currentItem.IconScale, 1);

        introductionName.text = currentItem.itemName;
        introductionText.text = currentItem.itemInfo;

        // Exactly one of the place and retract buttons is shown, chosen by whether the item is
        // already placed.
        if (currentItem.isPlaced)
        {
            placedButton.SetActive(false);
            retractButton.SetActive(true);
        }
        else
        {
            placedButton.SetActive(true);
            retractButton.SetActive(false);
        }


        introductionPanel.SetActive(true);

    }

    private void RefreshCoin(object[] obj)
    {
        coinText.text = PlayerData.whiteCoin.ToString();
    }
    #region
    //以下为按钮函数事件
    public void PlacedButtonEvent()
    {
        // ItemData and SceneFurniture each pick out their own entry by comparing this Item
        // reference.
        EventManager.ExecuteEvent("摆放家具", new object[] { currentItem });
    }

    public void RetractButtonEvent()
    {
        EventManager.ExecuteEvent("收回家具", new object[] { currentItem });

    }



    public void ShowNotEnoughCoinsPanel(object[] obj)
    {
        NotEnoughCoinsPanel.SetActive(true);
    }



    public void ChangeHomeName()
    {
        // The text is copied as typed, then the save event writes it to disk.
        PlayerData.homeName = homeNameIputField.text;

        EventManager.ExecuteEvent("保存数据", null);
    }

    public void RefreshHomeName(object[] obj)
    {
        // Redraws the field from PlayerData, for example after LoadGameData restores the name.
        homeNameIputField.text = PlayerData.homeName;
    }

    #endregion
}
