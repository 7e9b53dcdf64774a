/*
 * Raises "关闭相机移动" from a parameterless public method meant for a UI button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenovationButton : MonoBehaviour
{
    /// <summary>
    /// ???߽????¼?
    /// </summary>
    public void RenovationButtonEvent()
    {
        EventManager.ExecuteEvent("关闭相机移动");
    }
}
