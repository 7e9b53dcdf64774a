/*
 * Rescans the A* pathfinding graph, either when the rescan event fires or from a UI button.
 * Restart clears the owned and placed flags on every inventory item.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Inventory inventoryData;

    public AstarPath astarPath;

    void Start()
    {
        EventManager.AddEvent("刷新寻路网格", ReScan);

    }

    private void Restart()
    {
        foreach (Item item in inventoryData.itemList)
        {
            item.isHava = false;
            item.isPlaced = false;
        }
    }

    private void ReScan(object[] obj)
    {
        astarPath.Scan();
    }

    public void ReScanButtonEvent()
    {
        astarPath.Scan();
    }

}
