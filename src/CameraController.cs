/*
 * Drives an orthographic Cinemachine camera from touch input. A two-finger pinch zooms, with the
 * lens size clamped to minSize..maxSize. A one-finger drag pans the camera opposite to the finger,
 * held within maxSize world units of the starting position on x and y. Two named events toggle
 * canMove at runtime to enable or disable panning; zoom is not affected by them.
 */
using Cinemachine;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;
    public float minSize = 2f; // 最小缩放尺寸
    public float maxSize = 5f; // 最大缩放尺寸
    public float moveSpeed = 5f; // 移动速度

    private float initialSize;
    /// <summary>
    /// Captured in Start and used as the centre of the pan limits, and as the fixed z for every
    /// pan.
    /// </summary>
    private Vector3 initialPosition;

    private bool canZoom = true;
    private bool canMove = true;

    void Start()
    {
        if (virtualCamera == null)
        {
            virtualCamera = GetComponent<CinemachineVirtualCamera>();
        }

        if (virtualCamera != null)
        {
            initialSize = virtualCamera.m_Lens.OrthographicSize;
            initialPosition = virtualCamera.transform.position;
        }


        // The handlers ignore their payload and only flip canMove, which the one-finger branch in
        // Update checks.
        EventManager.AddEvent("开启相机移动", OpenCameraMove);
        EventManager.AddEvent("关闭相机移动", CloseCameraMove);
    }

    void Update()
    {
        // 双指缩放
        if (Input.touchCount == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            

            // 计算双指之间的距离差
            float currentDistance = Vector2.Distance(touch1.position, touch2.position);
            // The previous distance is rebuilt by subtracting this frame's deltaPosition from each
            // touch. The size is then divided by the current/previous ratio: fingers spreading
            // from 100 to 200 apart give a ratio of 2, so size 4 becomes 2, before clamping.
            float previousDistance = Vector2.Distance(touch1.position - touch1.deltaPosition, touch2.position - touch2.deltaPosition);

            // 计算缩放比例
            float scaleFactor = currentDistance / previousDistance;

            // 计算新的视野大小
            float newSize = virtualCamera.m_Lens.OrthographicSize * (1 / scaleFactor);

            // 限制缩放范围
            newSize = Mathf.Clamp(newSize, minSize, maxSize);

            // A clamped size is applied once, so the zoom lands exactly on minSize or maxSize.
            if(newSize == minSize ||newSize == maxSize)
            {
                canZoom = false;
                virtualCamera.m_Lens.OrthographicSize = newSize;
            }
            else
            {
                canZoom = true;
            }

            //设置视野大小
            if(canZoom)
            {
                virtualCamera.m_Lens.OrthographicSize = newSize;
            }



        }
        else
        {
            // canZoom is reset whenever the touch count is not two, so every new pinch starts with
            // zooming allowed.
            canZoom = true;
        }

        // 单指移动
        if (Input.touchCount == 1 && canMove && virtualCamera.m_Lens.OrthographicSize <= maxSize) // 只在当前视野大小不超过最大尺寸时才允许移动
        {
            // The finger delta is scaled by moveSpeed*deltaTime and subtracted, so the view
            // follows the drag. A delta of (10,0) with speed 5 at 0.02 s moves x back by 1 unit,
            // clamped to initialPosition.x ± maxSize.
            Touch touch = Input.GetTouch(0);

            // 计算移动距离
            Vector3 moveDelta = new Vector3(touch.deltaPosition.x, touch.deltaPosition.y, 0) * (moveSpeed * Time.deltaTime);

            // 计算新的相机位置（反向移动）
            Vector3 newPosition = virtualCamera.transform.position - moveDelta;

            // 设置相机的新位置
            virtualCamera.transform.position = new Vector3(
                Mathf.Clamp(newPosition.x, initialPosition.x - maxSize, initialPosition.x + maxSize),
                Mathf.Clamp(newPosition.y, initialPosition.y - maxSize, initialPosition.y + maxSize),
                initialPosition.z
            );
        }
    }

    private void OpenCameraMove(object[] obj)
    {
        canMove = true;
    }

    private void CloseCameraMove(object[] obj)
    {
        canMove = false;
    }
}
