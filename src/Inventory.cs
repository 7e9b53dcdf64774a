/*
 * A ScriptableObject that holds the game's furniture items in one list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 库存数据：所有家具，存档按此顺序保存
/// </summary>
public class Inventory : ScriptableObject
{
    public List<Item> itemList = new List<Item>();
}
