/*
 * Every 300 seconds, adds 100 white coins capped at 9999, then fires the coin-refresh and save
 * events. The coroutine restarts itself to repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetCoin : MonoBehaviour
{

    private float timerInterval = 300; // 轮询时间间隔为300s

    void Start()
    {
        StartCoroutine(ExecuteMethodPeriodically());
    }

    IEnumerator ExecuteMethodPeriodically()
    {
        yield return new WaitForSeconds(timerInterval);

        // For example, 9950 + 100 reaches 9999, so the balance is set to exactly 9999 rather than
        // 10050.
        if (PlayerData.whiteCoin + 100 >= 9999)
        {
            PlayerData.whiteCoin = 9999;
        }
        else
        {
            PlayerData.whiteCoin += 100;
        }

        EventManager.ExecuteEvent("刷新金币", null);
        EventManager.ExecuteEvent("保存数据", null);

        StartCoroutine(ExecuteMethodPeriodically());
    }
}
