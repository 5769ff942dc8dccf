/*
 * The blinking cursor of an answer cell: hidden until StartAnim, which shows it and fades its image
 * out and in on a loop; StopAnim hides it again; Dispose ends the loop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour
{
    [SerializeField] private Image image;

    private Sequence tweener;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void StartAnim()
    {
        tweener.Kill();
        gameObject.SetActive(true);
        image.SetAlpha(1f);

        tweener = DOTween.Sequence();
        tweener.Append(image.DOFade(0f, 0.4f));
        tweener.Append(image.DOFade(1f, 0.4f));
        tweener.SetLoops(-1);
    }

    public void StopAnim()
    {
        Dispose();
        gameObject.SetActive(false);
    }

    public void Dispose()
    {
        tweener.Kill();
        tweener = null;
    }
}
