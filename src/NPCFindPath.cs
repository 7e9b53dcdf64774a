/*
 * Walks an NPC along an A* path on request. The event named by FadPathEventName delivers a target
 * and a furniture name, and the Seeker computes the path asynchronously. FixedUpdate moves toward
 * each waypoint in turn, and every checkInterval seconds it requests a new path if the NPC has
 * barely moved. On the last waypoint the NPC stops, shows the dialogue panel and adds itself to
 * the shared GameDataManager.NpcList. When two entries are present, the dialogue event fires with
 * the furniture name and the list is cleared.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class NPCFindPath : MonoBehaviour
{
    /// <summary>
    /// Set per NPC in the Inspector, so each NPC listens on its own event. SceneFurniture sends to
    /// two such names.
    /// </summary>
    public string FadPathEventName;

    private Seeker mySeeker;

    private List<Vector3> myPathPointList;

    private int myCurrentIndex;

    public float maxDistancePermitted = 1.0f; // 允许的最大位置变动距离
    public float checkInterval = 3f; // 检测间隔时间
    private bool canMove;

    private string currentFurniture;

    public GameObject dialoguePanle;

    private Animator animator;


    private Vector3 lastPosition; // 上一次的位置

    private float timer;

    Vector3 targetPosition;
    void Start()
    {
        animator = GetComponent<Animator>();

        mySeeker = GetComponent<Seeker>();

        EventManager.AddEvent(FadPathEventName, StartFindPath);

        lastPosition = transform.position;

    }

    void FixedUpdate()
    {
        // canMove becomes true in StartFindPath and false again on arrival.
        if (!canMove) return;

        // 自动移动方法
        AutoMove();

        // 检测当前位置与上一次位置之间的距离
        timer += Time.deltaTime;
        // With checkInterval 3 and maxDistancePermitted 1, an NPC that has moved 1 unit or less in
        // 3 seconds requests a fresh path to the same target.
        if (timer >= checkInterval)
        {
            // 检测当前位置与上一次位置之间的距离

            if (Vector3.Distance(transform.position, lastPosition) > maxDistancePermitted)
            {
                timer = 0f; // 重置计时器
            }
            else
            {
                Debug.Log("Test");
                // NPC没有移动，重新计算路径
                CreatePath(targetPosition);
                timer = 0f; // 重置计时器
            }

            // The baseline is updated every interval whether or not a new path was requested.
            lastPosition = transform.position; // 更新上一次的位置
        }

    }

    private void StartFindPath(object[] obj)
    {
        // Payload order is obj[0] as the target Vector3 and obj[1] as the furniture name. The
        // unboxing cast needs exactly a Vector3.
        targetPosition = (Vector3)obj[0];

        currentFurniture = obj[1].ToString();

        CreatePath(targetPosition);

        canMove = true;
    }

    /// <summary>
    /// A waypoint counts as reached within 0.2 units, measured in 2D so z is ignored. Movement is 5
    /// units per second: a 0.02 s fixed step moves 0.1 units.
    /// </summary>
    private void AutoMove()
    {
        //判断该列表是否为Null
        //通过传回的path中的List属性 得到一个自定义存储的行走点
        if (myPathPointList == null || myPathPointList.Count <= 0) return;

        //检测当前路径索引指示点与当前物体坐标是否小于某一值
        if (Vector2.Distance(transform.position, myPathPointList[myCurrentIndex]) > 0.2f)
        {
            Debug.Log("执行正确");
            animator.SetInteger("isMove", 1);
            //朝着对应路径索引点进行移动
            Vector3 moveDir = (myPathPointList[myCurrentIndex] - transform.position).normalized;//行进方向 单位向量 1f
            //实现匀速运动
            Debug.Log("执行正确+" + (moveDir * Time.deltaTime * 5f).ToString());
            transform.position += moveDir * Time.deltaTime * 5f; //通过deltaTime来控制每次移动多少
        }
        else
        {
            Debug.Log("执行正确2");
            if (myCurrentIndex == myPathPointList.Count - 1)
            {
                canMove = false;
                dialoguePanle.SetActive(true);

                animator.SetInteger("isMove", 0);

                //执行该事件，并且将意向家具传输
                //判断 是否下标值等于最后一个？ 
                //如果是则代表该寻路完毕 目标到达
                if(GameDataManager.NpcList.Contains(this.gameObject))
                {
                    return;
                }
                else
                {
                    GameDataManager.NpcList.Add(this.gameObject);
                }

                // A count of 2 means two different NPCs have arrived. Clearing the list prepares
                // it for the next interaction.
                if (GameDataManager.NpcList.Count == 2)
                {
                    EventManager.ExecuteEvent("开始对话", new object[] { currentFurniture });

                    GameDataManager.NpcList.Clear();
                }
            }
            else
            {
                //如果不等于最后一个 下标+1
                myCurrentIndex++;
            }

        }

    }

    private void CreatePath(Vector3 Target)
    {
        // The index resets now, but the list is replaced only when the Seeker calls back, so until
        // then the old list is followed from its start; the new list starts again at 0.
        myCurrentIndex = 0;

        //调用Seeker组件中的 StartPath 传入起点 终点 传入回调(委托回调实现)
        mySeeker.StartPath(transform.position, Target, (Path path) =>
        {
            //寻路完毕调用（无论成功还是失败）拿到结果集
            myPathPointList = path.vectorPath;
            myCurrentIndex = 0;
        });
    }
}
