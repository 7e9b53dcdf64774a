/*
 * An in-scene furniture piece bound to one Item. Start finds its named children, wires its two
 * buttons and event listeners, then syncs its visibility to item.isPlaced. Place, retract and
 * refresh switch the sprite, collider and both obstacle objects together. A click broadcast opens
 * the button panel only on the furniture whose name matches. The interact button stops free
 * wandering and sends each of two NPCs to its own point, along with this furniture's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneFurniture : MonoBehaviour
{
    public Item item;
    private SpriteRenderer spriteRenderer;//控制精灵图显示
    private GameObject buttonPanle;//按钮面板

    /// <summary>
    /// World positions are copied once in Start, so moving Point1 or Point2 afterwards is not seen
    /// by the path requests.
    /// </summary>
    private Vector3 point1;
    private Vector3 point2;

    private Button retractButton;//收回家具按钮
    private Button InteractiveButton;//启动交互家具按钮

    private PolygonCollider2D polygonCollider;//碰撞器

    /// <summary>
    /// Both obstacle objects are switched on and off together with the sprite and collider.
    /// </summary>
    private GameObject ObstacleForPath;//避障的物体，用于寻路
    private GameObject ObstacleForFreeWalk;//避障的物体，用于自由移动

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        polygonCollider = GetComponent<PolygonCollider2D>();

        // Each named child must exist under this object. A missing one yields null, and the
        // SetActive, GetComponent or transform access that follows throws.
        ObstacleForPath = FindChildObjectByName(transform, "ObstacleForPath");
        ObstacleForFreeWalk = FindChildObjectByName(transform, "ObstacleForFreeWalk");

        buttonPanle = FindChildObjectByName(transform, "ButtonPanel");//获取按钮面板

        // The buttons are looked up only under the panel, so identically named objects elsewhere
        // in the furniture are skipped.
        retractButton = FindChildObjectByName(buttonPanle.transform, "RetractButton").GetComponent<Button>();
        InteractiveButton = FindChildObjectByName(buttonPanle.transform, "InteractiveButton").GetComponent<Button>();

        point1 = FindChildObjectByName(transform, "Point1").transform.position;
        point2 = FindChildObjectByName(transform, "Point2").transform.position;

        retractButton.onClick.AddListener(RetractButtonEvent);
        InteractiveButton.onClick.AddListener(InteractiveButtonEvent);

        EventManager.AddEvent("点击家具", BeClick);        
        EventManager.AddEvent("摆放家具", BePlaced);
        EventManager.AddEvent("收回家具", BeRetract);
        EventManager.AddEvent("刷新家具", RefreshFurniture);
        EventManager.AddEvent("家具按钮关闭", CloseButtonPanle);

        // Syncs the visuals to the current flag before any broadcast arrives.
        RefreshFurniture(null);//初始化
    }

    /// <summary>
    /// Does not set isPlaced itself; ItemData.Placed sets it on the same broadcast.
    /// </summary>
    private void BePlaced(object[] obj)
    {
        Item tmpItem = obj[0] as Item;//获取到item数据

        if (item == tmpItem)
        {
            spriteRenderer.enabled = true;//开启显示
            polygonCollider.enabled = true;

            ObstacleForPath.SetActive(true);
            ObstacleForFreeWalk.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike BePlaced, clears isPlaced itself, then saves and requests a pathfinding rescan.
    /// </summary>
    private void BeRetract(object[] obj)
    {
        Item tmpItem = obj[0] as Item;//获取到item数据

        if (item == tmpItem)
        {
            item.isPlaced = false;
            spriteRenderer.enabled = false;
            polygonCollider.enabled = false;

            ObstacleForPath.SetActive(false);
            ObstacleForFreeWalk.SetActive(false);

            EventManager.ExecuteEvent("保存数据",null);

            EventManager.ExecuteEvent("刷新寻路网格", null);
        }

       
    }

    private void RefreshFurniture(object[] obj)
    {
        if (item.isPlaced == true)
        {
            spriteRenderer.enabled = true;//开启显示
            polygonCollider.enabled = true;

            ObstacleForPath.SetActive(true);
            ObstacleForFreeWalk.SetActive(true);
        }
        else
        {
            spriteRenderer.enabled = false;
            polygonCollider.enabled = false;

            ObstacleForPath.SetActive(false);
            ObstacleForFreeWalk.SetActive(false);
        }
        
    }

    public void BeClick(object[] obj)
    {
        // Every furniture receives the click broadcast. The one whose GameObject name equals
        // obj[0] as text opens its panel, and all others close theirs.
        if (obj[0].ToString() == this.gameObject.name || obj[0].ToString().Equals(this.gameObject.name))
        {
            buttonPanle.SetActive(true);
        }
        else
        {
            buttonPanle.SetActive(false);
        }
    }

    public void CloseButtonPanle(object[] obj)
    {
        buttonPanle.SetActive(false);
    }


    public void RetractButtonEvent()
    {
        EventManager.ExecuteEvent("播放点击音效", null);
        //收回家具事件
        EventManager.ExecuteEvent("收回家具", new object[]{item});
        // A second rescan request follows the one the retract listeners already make.
        EventManager.ExecuteEvent("刷新寻路网格", null);

        buttonPanle.SetActive(false);
    }

    public void InteractiveButtonEvent()
    {
        EventManager.ExecuteEvent("播放点击音效", null);

        // Free wandering stops first so the random walk does not fight the path movement.
        EventManager.ExecuteEvent("NPC停止自由移动", null);

        // Each payload matches NPCFindPath.StartFindPath: a Vector3 target first, then the name.
        // The event names must equal each NPC's FadPathEventName.
        EventManager.ExecuteEvent("NPC1开始自动寻路", new object[] { point1, this.gameObject.name });
        EventManager.ExecuteEvent("NPC2开始自动寻路", new object[] { point2, this.gameObject.name });

        buttonPanle.SetActive(false);
    }

    /// <summary>
    /// GetComponentsInChildren includes this transform itself and inactive descendants. The first
    /// name match in traversal order is returned, or null if none matches.
    /// </summary>
    private GameObject FindChildObjectByName(Transform targetTransform, string name)
    {
        // 获取目标对象的所有子物体变换组件
        Transform[] childTransforms = targetTransform.GetComponentsInChildren<Transform>(true);

        // 遍历子物体变换组件
        foreach (Transform childTransform in childTransforms)
        {
            // 判断子物体的名称是否匹配
            if (childTransform.name == name)
            {
                return childTransform.gameObject; // 返回找到的子物体
            }
        }

        return null; // 未找到匹配的子物体
    }
}
