/*
 * Plays a wobble, bounce and light flicker on its transform after every ten seconds of counted
 * time. Update adds frame time and starts DoHintAnim once the count reaches waitTime, then counts
 * again from zero; ResetCurrentTime lets other code restart the countdown, and OnDestroy kills the
 * running sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintWarnAnimation : MonoBehaviour
{
	private Sequence tweener;

	private Sequence tweenerDoRotate;

	private Sequence tweenerDoYMove;

	private Sequence lightTweener;

	[SerializeField]
	private Image lightImage;

	private float currentTime;

	private float waitTime = 10f;

	private void DoHintAnim()
	{
		// Killing the previous sequence first keeps two runs from driving the transform at once.
		this.tweener.Kill(false);
		this.tweener = null;
		this.tweener = DOTween.Sequence();
		this.tweenerDoRotate = DOTween.Sequence();
		// The rotation, bounce and flicker each last 1.0 second and all start together: the angle
		// swings to 15, -12, 9, -6 and back to 0 degrees.
		this.tweenerDoRotate.Append(base.transform.DOLocalRotate(new Vector3(0f, 0f, 15f), 0.2f, RotateMode.Fast));
		this.tweenerDoRotate.Append(base.transform.DOLocalRotate(new Vector3(0f, 0f, -12f), 0.2f, RotateMode.Fast));
		this.tweenerDoRotate.Append(base.transform.DOLocalRotate(new Vector3(0f, 0f, 9f), 0.2f, RotateMode.Fast));
		this.tweenerDoRotate.Append(base.transform.DOLocalRotate(new Vector3(0f, 0f, -6f), 0.2f, RotateMode.Fast));
		this.tweenerDoRotate.Append(base.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f, RotateMode.Fast));
		this.tweener.Append(this.tweenerDoRotate);
		this.tweenerDoYMove = DOTween.Sequence();
		// The y value is read when the sequence is built, so the bounce goes 10 units up and back
		// to wherever the transform stood at that moment.
		this.tweenerDoYMove.Append(base.transform.DOLocalMoveY(base.transform.localPosition.y + 10f, 0.5f, false));
		this.tweenerDoYMove.Append(base.transform.DOLocalMoveY(base.transform.localPosition.y, 0.5f, false));
		this.tweener.Join(this.tweenerDoYMove);
		this.lightTweener = DOTween.Sequence();
		this.lightTweener.Append(this.lightImage.DOFade(1f, 0.2f));
		this.lightTweener.Append(this.lightImage.DOFade(0.5f, 0.2f));
		this.lightTweener.Append(this.lightImage.DOFade(1f, 0.2f));
		this.lightTweener.Append(this.lightImage.DOFade(0.5f, 0.2f));
		this.lightTweener.Append(this.lightImage.DOFade(0f, 0.2f));
		this.tweener.Join(this.lightTweener);
	}

	private void OnDestroy()
	{
		this.tweener.Kill(false);
		this.tweener = null;
	}

	public void ResetCurrentTime()
	{
		this.currentTime = 0f;
	}

	private void Update()
	{
		if (this.currentTime >= this.waitTime)
		{
			this.currentTime = 0f;
			this.DoHintAnim();
		}
		else
		{
			this.currentTime += Time.deltaTime;
		}
	}
}
