/*
 * Computes the diamond reward for a free video, which falls as Count grows and recovers over time.
 * Each watch adds one to Count, capped at 6, unless a full recovery interval has passed. While the
 * free button is shown, Update lowers Count by one for every 60 s since OnFreeHintLoaded.
 * GetRewardNum turns Count into maxValue - step * Count, floored at minValue, reading the limits
 * once from the video_reward server trigger.
 */
using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 视频奖励相关功能：随观看视频次数递减的方式并有最大和最小数值限制。
/// </summary>
public class VideoRewardUtil : MonoSingleton<VideoRewardUtil>
{
    public int Count { get; private set;}
    private const int CountThreshold = 6;
    private int maxValue;
    private int minValue;
    private int step = 1;
    private DateTime loadedTime;
    private int recoveryInterval;
    private bool isCountingDown;

    public VideoRewardUtil()
    {

    }

    protected override void OnInit()
    {
        Count = 0;
        // MaxValue means nothing has loaded yet: Now - MaxValue is negative, so no recovery
        // happens and a watch simply adds one.
        loadedTime = DateTime.MaxValue;         //最小单位到秒
        recoveryInterval = 60;
        isCountingDown = false;
    }

    void Update()
    {
        if (isCountingDown)
        {
            var timeSpan = DateTime.Now - loadedTime;
            if (timeSpan.TotalSeconds >= recoveryInterval)
            {
                // Counts whole intervals only: 150 s at 60 s each lowers Count by 2 and moves
                // loadedTime on by 120 s, so the 30 s left over counts toward the next step.
                var value = Count - (int)(timeSpan.TotalSeconds / recoveryInterval);
                UpdateCount(value);
                loadedTime = loadedTime.AddSeconds((int)(timeSpan.TotalSeconds / recoveryInterval) * recoveryInterval);
                if (Count <= 0)
                {
                    isCountingDown = false;
                }
            }
        }
    }


    /// <summary>
    /// 免费领取这个动作结束后调用
    /// </summary>
    public void AdjustCounterOnWatching()
    {
        isCountingDown = false;
        var value = Count;
        // Stops the countdown. With Count 3, 130 s since load gives 1, while 30 s gives 4.
        var timeSpan = DateTime.Now - loadedTime;
        if (timeSpan.TotalSeconds >= recoveryInterval)                      //先恢复，经过了一个时间单位才给+1
        {
            value -= (int)(timeSpan.TotalSeconds / recoveryInterval);
            UpdateCount(value);
        }
        else
        {
            value++;
            UpdateCount(value);
        }
    }

    private void UpdateCount(int value)
    {
        // Clamps into 0..6.
        if (value < 0)
        {
            value = 0;
        }
        else if(value > CountThreshold)
        {
            value = CountThreshold;
        }
        if (value != Count)
        {
            Count = value;                  //这样写以便今后更方便的扩展
        }
    }

    ////// internel API ////////
    /// <summary>
    /// 当免费获取钻石按钮初始化时调用（显示出来可用于观看）
    /// </summary>
    public void OnFreeHintLoaded()
    {
        loadedTime = DateTime.Now;
        isCountingDown = true;
    }

    public int GetRewardNum()
    {
        // Config is read on the first call, and the limits stay cached afterward.
        if (maxValue <= 0)          //未初始化
        {
            JSONNode trigger = ConfigController.GetServerTrigger("video_reward");
            if (trigger != null)
            {
                maxValue = trigger["max_value"].AsInt;
                step = trigger["step"].AsInt;
                minValue = trigger["min_value"].AsInt;
            }
            else
            {
                maxValue = 62;          //默认值
                step = 4;               //每次递减的量
                minValue = 50;          //最小值
            }
        }
        // With the defaults, Count 0 gives 62, Count 2 gives 54, and Count 3 or more gives 50
        // after the floor.
        int result = maxValue - step * Count;
        if (result < minValue)
        {
            result = minValue;
        }
        return result;
    }
}
