/*
 * Random wandering for an NPC. A coroutine alternates idle waits with timed straight walks in a
 * random direction. Update translates the NPC while isMoving is set and flips its x scale to face
 * the direction of travel. Obstacle triggers and physical collisions pick a new direction within
 * 90 degrees of the surface normal. Two events stop or restart the wandering.
 */
using UnityEngine;

public class NPCController : MonoBehaviour
{
    public float minMoveDistance = 2f; // 每次移动的最小距离
    public float maxMoveDistance = 5f; // 每次移动的最大距离
    public float minIdleTime = 1f;     // 静止的最小时间
    public float maxIdleTime = 3f;     // 静止的最大时间
    public float moveSpeed = 2f;       // 移动速度

    public Animator animator;//动画器

    private Vector2 moveDirection;     // 移动方向
    private bool isMoving;             // 是否正在移动

    /// <summary>
    /// The handle is kept so that StopMove can stop this exact coroutine.
    /// </summary>
    private Coroutine randomMovementCoroutine;//记录
    private void Start()
    {
        randomMovementCoroutine = StartCoroutine(RandomMovement());

        EventManager.AddEvent("NPC停止自由移动",StopMove);
        EventManager.AddEvent("NPC开始自由移动", StartMove);
    }

    private void Update()
    {
        if (isMoving)
        {
            // The x scale is set to ±0.33 by the sign of the direction, replacing whatever
            // magnitude the transform had.
            float scaleX = moveDirection.x < 0 ? -0.33f : 0.33f;
            transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);

            Vector3 movement = new Vector3(moveDirection.x, moveDirection.y, 0f) * moveSpeed * Time.deltaTime;
            transform.Translate(movement);

        }
    }

    private System.Collections.IEnumerator RandomMovement()
    {
        while (true)
        {
            isMoving = false;
            animator.SetInteger("isMove", 0);
            // The idle time is a random value between minIdleTime and maxIdleTime seconds, with
            // the animator parameter at 0.
            float idleTime = Random.Range(minIdleTime, maxIdleTime);
            yield return new WaitForSeconds(idleTime);

            float angle = Random.Range(0f, 360f);
            // Converts degrees to a unit vector, so 90 gives (0,1) and 180 gives (-1,0).
            moveDirection = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));


            isMoving = true;
            animator.SetInteger("isMove", 1);


            float moveDistance = Random.Range(minMoveDistance, maxMoveDistance);             
            // The walk lasts distance/speed seconds: 4 units at speed 2 walk for 2 seconds. A
            // collision mid-walk changes the direction but not the remaining time.
            yield return new WaitForSeconds(moveDistance / moveSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 检测到碰撞器
        if (collision.CompareTag("Obstacle")) // 如果碰撞器是障碍物
        {
            Debug.Log("Test");
            // 计算反弹的方向
            Vector2 normal = (Vector2)transform.position - collision.ClosestPoint(transform.position);
            normal.Normalize();
            float newAngle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg + Random.Range(-90f, 90f); // 在法线方向的两侧生成随机角度

            // 更新NPC的移动方向
            moveDirection = new Vector2(Mathf.Cos(newAngle * Mathf.Deg2Rad), Mathf.Sin(newAngle * Mathf.Deg2Rad));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // 获取碰撞的法线方向
        Vector2 normal = collision.contacts[0].normal;

        // 根据碰撞的法线方向来重新计算移动方向
        float newAngle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg + Random.Range(-90f, 90f); // 在法线方向的两侧生成随机角度
        // The same ±90 degree spread is applied around the first contact's normal.
        moveDirection = new Vector2(Mathf.Cos(newAngle * Mathf.Deg2Rad), Mathf.Sin(newAngle * Mathf.Deg2Rad));
    }



    /// <summary>
    /// Stops the wander loop and leaves the NPC idle until StartMove runs.
    /// </summary>
    private void StopMove(object[] obj)
    {
        Debug.Log("TestStop");
        StopCoroutine(randomMovementCoroutine);

        isMoving = false;
        animator.SetInteger("isMove", 0);

    }

    private void StartMove(object[] obj)
    {
        Debug.Log("TestStart");
        // StartCoroutine runs the loop up to its first wait before returning, so its idle state is
        // overwritten just below. The NPC walks along its previous moveDirection until that first
        // wait ends.
        randomMovementCoroutine = StartCoroutine(RandomMovement());

        isMoving = true;
        animator.SetInteger("isMove", 1);
    }
}
