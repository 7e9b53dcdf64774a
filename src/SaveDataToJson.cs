/*
 * Listens for the save event and writes a TestData snapshot as JSON to persistentDataPath. The
 * snapshot holds the owned and placed flags per inventory item in list order, the coin count and
 * the home name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 保存游戏数据
/// </summary>
public class SaveDataToJson : MonoBehaviour
{
    [SerializeField]
    private string saveFileName = "GameData.json";

    [SerializeField]
    public Inventory inventoryData;

    void Start()
    {
        //执行保存游戏数据的事件
        EventManager.AddEvent("保存数据", SaveGameData);

    }

    public void SaveGameData(object[] obj)
    {
        //保存数据的存储类
        TestData saveData = new TestData();

        //将数据存储重
        for(int i = 0;i < inventoryData.itemList.Count;i++)
        {
            // One record per item, in itemList order, which is the index order LoadGameData relies
            // on.
            ItemSaveData itemSaveData = new ItemSaveData();

            itemSaveData.isHava = inventoryData.itemList[i].isHava;
            itemSaveData.isPlaced = inventoryData.itemList[i].isPlaced;

            saveData.lastItemList.Add(itemSaveData);
        }

        saveData.lastCoin = PlayerData.whiteCoin;

        saveData.homeName = PlayerData.homeName;

        // The same file name as the loader. WriteAllText replaces the whole file on each save.
        string filePath = Path.Combine(Application.persistentDataPath, saveFileName);

        // 将TestData对象序列化为JSON字符串
        string jsonString = JsonUtility.ToJson(saveData);

        // 写入JSON字符串到文件
        File.WriteAllText(filePath, jsonString);

        Debug.Log("游戏存储成功");
    }
}

//定义一个保存的类
[System.Serializable]
public class TestData
{
    public int lastCoin;

    public string homeName;

    /// <summary>
    /// Initialised inline so that the save loop can Add to a freshly created TestData.
    /// </summary>
    public List<ItemSaveData> lastItemList = new List<ItemSaveData>();
}
