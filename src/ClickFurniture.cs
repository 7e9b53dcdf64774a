/*
 * Turns the start of the first touch into a 2D point test against targetLayer, and on a hit raises
 * an event carrying the hit object's name, then a sound event. Two events registered in Start set
 * or clear canClick, which gates all detection.
 */
using UnityEngine;

public class ClickFurniture : MonoBehaviour
{
    public LayerMask targetLayer;
    /// <summary>
    /// Starts true, so touches are detected before any close event arrives.
    /// </summary>
    bool canClick=true;
    void Start()
    {
        EventManager.AddEvent("相机点击开启",OpenClick);
        EventManager.AddEvent("相机点击关闭",CloseClick);
    }

    // Update is called once per frame
    void Update()
    {
        if(!canClick)return;

        //第一次点击时
        if (Input.touchCount > 0)
        {
            // 获取第一个触控事件
            Touch touch = Input.GetTouch(0);

            // 只有在触控开始时才进行检测，避免误触
            if (touch.phase == TouchPhase.Began)
            {
                // 获取触控在屏幕上的位置，并转换到游戏世界坐标系
                Vector2 worldPoint = Camera.main.ScreenToWorldPoint(touch.position);

                // 检测该点上的碰撞体
                Collider2D hit = Physics2D.OverlapPoint(worldPoint, targetLayer);

   
                // 如果击中了物体，则发送点击事件
                if (hit != null)
                {
                    // Only the object's name is passed, so listeners must identify the furniture
                    // by name.
                    EventManager.ExecuteEvent("点击家具", new object[] { hit.gameObject.name });

                    EventManager.ExecuteEvent("播放点击音效", null);
                }

            }
        }
    }
    void OpenClick(object[] obj)
    {
        canClick = true;
    }
    void CloseClick(object[] obj)
    {
        canClick = false;
    }
}
