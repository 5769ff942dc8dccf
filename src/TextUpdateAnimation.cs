/*
 * Types a message into the Text on the same object, one character every 0.05 seconds, then calls
 * back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextUpdateAnimation : MonoBehaviour
{
    private Tweener tweener;

    public void StartEffect(string msg, TweenCallback callback)
    {
        tweener.Kill();
        var text = GetComponent<Text>();
        text.text = string.Empty;
        tweener = text.DOText(msg, msg.Length * 0.05f).OnComplete(callback);
    }
}
