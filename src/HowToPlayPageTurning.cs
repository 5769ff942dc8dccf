/*
 * Pages a horizontal content strip by swipe or button and lights one indicator dot. Pointer down
 * and up record x positions, and their difference sets a direction. MoveToNext and both button
 * handlers share one step: keep the page within 1 to lightDots.Length, tween the strip, light a
 * dot and dispatch the 0-based page to the how-to-play event.
 */
using DG.Tweening;
using static Reg;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HowToPlayPageTurning : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum MoveDirection
    {
        None,
        Left,
        Right,
    }

    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private Image[] lightDots;

    private MoveDirection direction;
    private float startPointX;
    private float endPointX;
    /// <summary>
    /// 1-based page, kept within 1 to lightDots.Length; the dot and the event both use CurIndex -
    /// 1.
    /// </summary>
    int CurIndex = 1;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only the x difference between down and up is used afterwards.
        startPointX = Camera.main.WorldToScreenPoint(Input.mousePosition).x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        endPointX = Camera.main.WorldToScreenPoint(Input.mousePosition).x;

        float distance = endPointX - startPointX;

        // A difference of 20000 or less counts as no swipe. MoveToNext still runs, re-tweening the
        // strip to the current page and re-sending its index.
        if (Mathf.Abs(distance) > 20000)
        {
            // A positive difference (drag to the right) means going back a page.
            if (distance > 0)
            {
                direction = MoveDirection.Right;
            }
            else if (distance < 0)
            {
                direction = MoveDirection.Left;
            }
        }
        else
        {
            direction = MoveDirection.None;
        }

        MoveToNext();
    }

    private void MoveToNext()
    {
        // Left moves forward and right moves back, with no wrap at either end.
        if (direction == MoveDirection.Left)
        {
            if (CurIndex < lightDots.Length)
            {
                ++CurIndex;
            }
        }
        else if (direction == MoveDirection.Right)
        {
            if (CurIndex > 1)
            {
                --CurIndex;
            }
        }
        Debug.Log((CurIndex - 0.5f) * -842);
        // Each page is 842 units wide, and the 0.5 centres the page. Page 1 maps to -421, page 2
        // to -1263 and page 3 to -2105.
        content.DOLocalMoveX((CurIndex - 0.5f) * -842, 0.5f);
        foreach (Image light in lightDots)
        {
            light.gameObject.SetActive(false);
        }
        lightDots[CurIndex - 1].gameObject.SetActive(true);
        EventDispatcher.DispatchEvent(AppEventType.WhichHowToPlayAnimToPlay, CurIndex - 1);
    }

    /// <summary>
    /// Moves forward a page, the same direction as a left swipe.
    /// </summary>
    public void OnLeftButtonClicked()
    {
        if (CurIndex < lightDots.Length)
        {
            ++CurIndex;
        }
        content.DOLocalMoveX((CurIndex - 0.5f) * -842, 0.5f);
        foreach (Image light in lightDots)
        {
            light.gameObject.SetActive(false);
        }
        lightDots[CurIndex - 1].gameObject.SetActive(true);
        EventDispatcher.DispatchEvent(AppEventType.WhichHowToPlayAnimToPlay, CurIndex - 1);
    }

    /// <summary>
    /// Moves back a page, the same direction as a right swipe.
    /// </summary>
    public void OnRightButtonClicked()
    {
        if (CurIndex > 1)
        {
            --CurIndex;
        }
        content.DOLocalMoveX((CurIndex - 0.5f) * -842, 0.5f);
        foreach (Image light in lightDots)
        {
            light.gameObject.SetActive(false);
        }
        lightDots[CurIndex - 1].gameObject.SetActive(true);
        EventDispatcher.DispatchEvent(AppEventType.WhichHowToPlayAnimToPlay, CurIndex - 1);
    }
}
