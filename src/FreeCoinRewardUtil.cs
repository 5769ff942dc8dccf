/*
 * Tracks how many reward videos were watched recently and lowers the coin reward as that count
 * grows. Each watch raises Count, which is clamped to 0–6. After OnFreeHintLoaded starts the
 * countdown, Count drops by one for every 60 seconds that pass. GetRewardNum turns Count into a
 * coin amount, using server config or built-in defaults.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class FreeCoinRewardUtil : MonoSingleton<FreeCoinRewardUtil>
{
    private const int CountThreshold = 6;

    public int Count { get; private set; }

    private int maxValue;
    private int step = 1;
    private int minValue = 0;

    private DateTime loadedTime;
    private int recoveryInterval;
    private bool isCountingDown;

    private void Start()
    {
        this.Count = 0;
        this.loadedTime = DateTime.MaxValue;
        this.recoveryInterval = 60;
        this.isCountingDown = false;
    }

    private void Update()
    {
        if (this.isCountingDown)
        {
            TimeSpan span = DateTime.Now - this.loadedTime;

            if (span.TotalSeconds >= this.recoveryInterval)
            {
                // Only whole intervals count. For example, 150 s elapsed with a 60 s interval
                // removes 2 from Count and moves loadedTime forward 120 s, keeping the 30 s
                // remainder for the next check.
                int value = this.Count - (int)(span.TotalSeconds / this.recoveryInterval);

                UpdateCount(value);
                this.loadedTime = this.loadedTime.AddSeconds((int)(span.TotalSeconds / this.recoveryInterval) * this.recoveryInterval);

                if (this.Count <= 0)
                {
                    this.isCountingDown = false;
                }
            }
        }
    }

    public void AdjustCounterOnWatching()
    {
        this.isCountingDown = false;

        int value = this.Count;

        TimeSpan span = DateTime.Now - this.loadedTime;
        // If a full interval has already passed, the elapsed intervals are subtracted instead of
        // counting this watch. While loadedTime is still DateTime.MaxValue the span is negative,
        // so Count is incremented.
        if (span.TotalSeconds >= this.recoveryInterval)
        {
            value -= (int)(span.TotalSeconds / this.recoveryInterval);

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
        if (value < 0)
        {
            value = 0;
        }
        else if (value > FreeCoinRewardUtil.CountThreshold)
        {
            value = FreeCoinRewardUtil.CountThreshold;
        }

        if (value != this.Count)
        {
            this.Count = value;
        }
    }

    public void OnFreeHintLoaded()
    {
        this.loadedTime = DateTime.Now;
        this.isCountingDown = true;
    }

    public int GetRewardNum()
    {
        if(this.maxValue <= 0)
        {
            JSONNode json = ConfigController.GetServerTrigger("video_reward");
            if(null != json)
            {
                this.maxValue = json["max_value"].AsInt;
                this.step = json["step"].AsInt;
                this.minValue = json["min_value"].AsInt;
            }
            else
            {
                this.maxValue = 62;
                this.step = 4;
                this.minValue = 50;
            }
        }
        
        // With the defaults 62, 4 and 50: Count 0 gives 62, Count 3 gives 50, and Count 6 gives
        // 38, which is raised to the floor of 50.
        int value = maxValue - this.step * Count;
        if(this.minValue > value)
        {
            value = this.minValue;
        }
        return value;
    }
}
