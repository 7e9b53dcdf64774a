/*
 * Raises "开启相机移动" from a parameterless public method meant for a UI button.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryPanelBackButton : MonoBehaviour
{
    /// <summary>
    /// ?????????¼?,?????????
    /// </summary>
    public void InventoryPanelBackButtonEvent()
    {
        EventManager.ExecuteEvent("开启相机移动");
    }
}
