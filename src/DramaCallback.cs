/*
 * Passes an animation clip's completion report, with its loop count, on to the single handler
 * assigned to OnDramaStepCompleted.
 */
using System;
using UnityEngine;

public class DramaCallback : MonoBehaviour {

    public Action<int> OnDramaStepCompleted;

    /// <summary>
    /// 动画同一个名字片段播放完的回调
    /// </summary>
    /// <param name="loops">同一个动画片段播放过的遍数</param>
    public void OnDramaStepComplete(int loops) {
        if (null != OnDramaStepCompleted) {
            OnDramaStepCompleted(loops);
        }
    }
}
