/// <summary>
/// 每件家具保存的数据
/// </summary>
[System.Serializable]
public class ItemSaveData
{
    public bool isHava;

    public bool isPlaced;
}
