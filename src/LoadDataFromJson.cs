/*
 * Reads the JSON save from persistentDataPath and copies the saved owned and placed flags onto
 * inventory items by index. It then restores coins and home name and fires the refresh events, so
 * the coin text, furniture and home name redraw from the new values.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏启动读取数据
/// </summary>
public class LoadDataFromJson : MonoBehaviour
{
    [SerializeField]
    private string saveFileName = "GameData.json";

    [SerializeField]
    public Inventory inventoryData;

    public void LoadGameData()
    {
        // 构造完整的文件路径（保存到persistentDataPath）
        string filePath = Path.Combine(Application.persistentDataPath, saveFileName);
        
        // 检查文件是否存在
        if (File.Exists(filePath))
        {
            // 读取文件内容
            string jsonString = File.ReadAllText(filePath);
            Debug.Log(jsonString);
            Debug.Log(filePath);

            // 反序列化JSON字符串为TestData对象
            TestData data = JsonUtility.FromJson<TestData>(jsonString);

            // The loop follows the saved list's count, and entry i goes to itemList[i]. This
            // matches the order SaveGameData writes, so the inventory's item order must not change
            // between save and load.
            for (int i = 0; i < data.lastItemList.Count; i++)
            {
                inventoryData.itemList[i].isHava = data.lastItemList[i].isHava;
                inventoryData.itemList[i].isPlaced = data.lastItemList[i].isPlaced;
            }

            PlayerData.whiteCoin = data.lastCoin;
            PlayerData.homeName = data.homeName;

            //加载完成，刷新游戏
            RefreshGame();
            
            Debug.Log("游戏读取成功");
        }
        else
        {
            // When the file is missing, only the error is logged and no game state is touched.
            Debug.LogError("无法找到游戏数据文件：" + filePath);
        }
    }

    /// <summary>
    /// Must run after the values above are set, because the listeners read PlayerData and the Item
    /// flags directly.
    /// </summary>
    private void RefreshGame()
    {
        EventManager.ExecuteEvent("刷新金币", null);
        EventManager.ExecuteEvent("刷新家具", null);
        EventManager.ExecuteEvent("刷新家园名称", null);
    }




}
