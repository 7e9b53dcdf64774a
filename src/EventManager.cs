using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件管理器
/// 实现不相干脚本之间数据共享
/// 优点：解耦合；
/// 缺点：无法具体信息传递多大信息，不易掌管
/// 总结：一般用来短暂逻辑判断，不适合做核心逻辑处理，且需要频繁进行
/// 捆绑与解绑与事件名称相关的委托，会耗费性能，不宜做热点代码段
/// </summary>
public class EventManager : MonoBehaviour
{
    //事件容器，存储委托
    private static Dictionary<string, System.Action<object[]>> events = new Dictionary<string, System.Action<object[]>>();
    private static EventManager instanece;

    public static EventManager Instance
    {
        get
        {
            if (instanece == null)
            {
                instanece = new EventManager();
            }
            return instanece;
        }
    }
    private EventManager()
    {
    }

    /*                          *
     *          主要功能         *
     *                          */
    //1、提供增加、删除、执行事件的方法。
    //2、增加：使用委托形参传递一个将要增加的功能方法，检查字典及是否有该事件的key存在，如果有则将改方法拼接至该key中！如果没有则创建一个Action<object>类型的委托参数对应该key添加至容器
    //3、删除：删除字典中代理参数重的指定方法。如果参数为空，则删除字典中指定Key，可以将字典中的键对应的所有值都删除。封装一个DelEventAll方法，还可以删除字典中所有数据
    //4、执行：指定Key 执行，若无对应key则输出错误日志



    /*************************
     *     事件功能封装方法
     *
     *************************/

    /// <summary>
    /// 添加事件监听
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="func">函数</param>
    public static void AddEvent(string eventName, System.Action<object[]> func)
    {
        // Adding the same handler twice makes it run twice. Handlers run in the order they were
        // added.
        if (events.ContainsKey(eventName))//判断有无该事件
        {
            events[eventName] += func;//有则通过key叠加功能方法至键对值
        }
        else
        {
            events.Add(eventName, func);//通过空参数func  获得当前方法类型！
        }
    }



    /// <summary>
    /// 执行事件 根据事件名称而定
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="o">传递参数</param>
    public static void ExecuteEvent(string eventName, object[] o = null)
    {
        // Names are matched exactly, character for character. Raising an event before any listener
        // registers only logs an error.
        if (events.ContainsKey(eventName))
        {
            // If one handler throws, the handlers after it in the chain do not run.
            events[eventName]?.Invoke(o);//使用该Key拼接的方法
        }
        else
        {
            Debug.LogError("不存在名为 " + eventName + " 的事件，请先添加再执行");
        }
    }



    /// <summary>
    /// 删除事件监听
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="func">函数</param>
    public static void UnRegisterEvent(string eventName, System.Action<object[]> func)
    {
        if (events.ContainsKey(eventName)) //判断是否存在此键
        {
            // Removing the last handler leaves the key mapped to null; it does not remove the key.
            events[eventName] -= func;
        }

    }

    /// <summary>
    /// 删除指定事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    public static void DelEvent(string eventName)
    {
        if (events.ContainsKey(eventName))//判断是否存在此键
        {
            // Drops every handler for this name, so later ExecuteEvent calls only log an error.
            events.Remove(eventName);
        }
    }

    /// <summary>
    /// 删除所有事件
    /// </summary>
    public static void DelEventAll()
    {
        events.Clear();
    }
}
