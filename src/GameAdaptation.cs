/*
 * On Awake, sets the attached Camera's orthographic size so that the visible world width equals
 * vaildWidth on any screen aspect.
 */
using UnityEngine;

public class GameAdaptation : MonoBehaviour
{
    //手机的长宽比 = Screen.width/Screen.height
    //游戏有效宽度=手机长宽比*orthographicSize*2(Size了解)
    //相机宽度/游戏有效宽度=orthographicSize
    //如果手机长宽比<设计长宽比，则纵向调节
    //假定一个最大游戏有效宽度，在进行适应修改摄像机高度
    //屏幕长宽比，比较大的一边会被裁剪
    //真正发布打包的是配置以后的宽度
    [Header("Screen.width/Screen.height*2*orthographicSize")]
    [Header("游戏的有效内容宽度")]
    public float vaildWidth;

    void Awake()
    {
        Adaptation();
    }

    private void Adaptation()
    {
        //手机的长宽比
        float mobileRatio = Screen.width * 1.0f / Screen.height;
        //屏幕的真实高度
        float orthographicSize = vaildWidth / mobileRatio / 2f;
        // The size is half the height, so it equals width/aspect/2. For example, vaildWidth 10 on
        // 1080x1920 (aspect 0.5625) gives about 8.89.
        GetComponent<Camera>().orthographicSize = orthographicSize;
    }



}
