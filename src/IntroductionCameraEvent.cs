/*
 * Gives a parameterless public method, suitable for a UI button, that raises "相机点击开启".
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// ??????????????????
/// </summary>
public class IntroductionCameraEvent : MonoBehaviour
{
    /// <summary>
    /// ??????Ӧ?¼?
    /// </summary>
    public void IntroductionEvent()
    {
        EventManager.ExecuteEvent("相机点击开启");
    }
}
