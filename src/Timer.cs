/*
 * Delayed calls: Schedule runs the callback after delay seconds of game time, in a coroutine on
 * the given MonoBehaviour, so the call is dropped when that behaviour is destroyed first.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
    public static void Schedule(float delay, Action callback, MonoBehaviour owner)
    {
        owner.StartCoroutine(Delay(delay, callback));
    }

    private static IEnumerator Delay(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
