/*
 * Runs a prize wheel as a small state machine. While Ready, FixedUpdate spins the wheel and a
 * particle image; a tap picks a result, computes a landing angle and switches to Stopping, where
 * the wheel slows onto that angle. A diamond result with a rewarded ad loaded closes this dialog
 * and hands the prize to an ad reward dialog. Otherwise the state becomes Claim, the prize is
 * revealed, and a second tap pays it. Video outcomes arrive as dispatcher events that set and
 * consume a reward flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LuckySpinDialog : DialogBase<DialogContext>
{
	/// <summary>
	/// Degrees per second, scaled by Time.deltaTime, which inside FixedUpdate is the fixed step.
	/// </summary>
	private const float SPIN_SPEED = 270f;

	[SerializeField] private GameObject[]	resultObjs;
	[SerializeField] private RectTransform	resultContainer;
	[SerializeField] private CanvasGroup 	resultCanvasGroup;
	[SerializeField] private Button			closeButton;
	[SerializeField] private Button			tapButton;
	[SerializeField] private Image			spinImage;
	[SerializeField] private Button			spinButton;
	[SerializeField] private Text			spinButtonText;
	[SerializeField] private Image			resultMaskImage;
	[SerializeField] private Image			resultLightImage;
	[SerializeField] private Image			resultLightImageLeft;
	[SerializeField] private Text 			packAText;
	[SerializeField] private Text 			packBText;
	[SerializeField] private Text 			packCText;
	[SerializeField] private Text 			packDText;
	[SerializeField] private ParticleSystem	particleSystemGlint;
	[SerializeField] private Image			particleSystemImage;
	[SerializeField] private ParticleSystem[]	particleSystemLuckys;

	private LuckySpinState	state;
	private LuckySpinResult	result;
	private float 			targetAngle;
	/// <summary>
	/// Set by the rewarded event and consumed by the closed event, so a hint is granted only if the
	/// reward arrived before the video closed.
	/// </summary>
	private bool			isRewarded;
	private bool			shouldLaunchLuckySpin;

	public override DialogType DialogType {
		get {
			return DialogType.LuckySpinDialog;
		}
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);

		state = LuckySpinState.Ready;

		packAText.text = string.Format("{0}", GetDiamonds(LuckySpinResult.DiamondPackA));
		packBText.text = string.Format("{0}", GetDiamonds(LuckySpinResult.DiamondPackB));
		packCText.text = string.Format("{0}", GetDiamonds(LuckySpinResult.DiamondPackC));
		packDText.text = string.Format("{0}", GetDiamonds(LuckySpinResult.DiamondPackD));
		spinButtonText.text = "TAP TO STOP";

		// Initial transparent
		UnityUtil.SetAlpha(resultMaskImage, 0f);
		UnityUtil.SetAlpha(resultLightImage, 0f);
		UnityUtil.SetAlpha(resultLightImageLeft, 0f);
		resultCanvasGroup.alpha = 0f;

		tapButton.onClick.AddListener(OnSpinClicked);
		spinButton.onClick.AddListener(OnSpinClicked);
		closeButton.onClick.AddListener(OnCloseClicked);

		// Handlers are bound by method name, so these strings must match the methods below and be
		// removed with the same strings in WillClose.
		Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this);
		Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this);

		Reg.PlatformAPI.ReportEvent("lucky_spin_panel", "show", string.Empty);
	}

	protected override void WillClose()
	{
		tapButton.onClick.RemoveAllListeners();
		spinButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();

		Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this);

		base.WillClose();
	}

	void FixedUpdate()
	{
		switch (state)
		{
			case LuckySpinState.Ready:
			{
				SpinUpdate(SPIN_SPEED);
				ParticleSystemUpdate(SPIN_SPEED);
				break;
			}
			case LuckySpinState.Stopping:
			{
				SpinToTarget(targetAngle);
				break;
			}
		}
	}

	private float ParticleSystemUpdate(float speed)
	{
		var euler = particleSystemImage.transform.rotation.eulerAngles;
		var zAngleDt = speed * Time.deltaTime;
		euler.z += zAngleDt;
		if (euler.z > 360f)
		{
			euler.z -= 360f;
		}
		else if (euler.z < 360f)
		{
			euler.z += 360f;
		}
		particleSystemImage.transform.eulerAngles = euler;
		return zAngleDt;
	}

	private float SpinUpdate(float speed)
	{
		var euler = spinImage.transform.rotation.eulerAngles;
		var zAngleDt = speed * Time.deltaTime;
		euler.z += zAngleDt;
		if (euler.z > 360f)
		{
			euler.z -= 360f;
		}
		else if (euler.z < 360f)
		{
			euler.z += 360f;
		}
		spinImage.transform.eulerAngles = euler;
		return zAngleDt;
	}

	private void SpinToTarget(float targetRotation)
	{
		// Full speed until within 100 degrees of the target, then proportionally slower: 50
		// degrees left gives 135 degrees per second. Within 1 degree the wheel snaps to the
		// target.
		const float deltaLimit = 100f;
		const float threshold = 1f;
		var euler = spinImage.transform.rotation.eulerAngles;
		// Distance is measured forward only; a negative difference wraps by 360, so target 60 from
		// 90 leaves 330 degrees to go.
		var delta = targetRotation - euler.z;
		if (delta < 0f)
		{
			delta += 360f;
		}
		if (delta > threshold)
		{
			if (delta < deltaLimit)
			{
				delta /= deltaLimit;
			}
			else
			{
				delta = 1f;
			}

			var newSpeed = SPIN_SPEED * delta;
			SpinUpdate(newSpeed);
			ParticleSystemUpdate(SPIN_SPEED);
		}
		else
		{
			euler.z = targetRotation;
			spinImage.transform.eulerAngles = euler;

			// 以免出现有显示的词
			for (int i = 0; i < particleSystemLuckys.Length; i++) {
				particleSystemLuckys[i].Stop();
			}

			// animation to diamonds
			OnSpinStopped();
		}
	}

	void OnSpinStopped()
	{
		// Diamond results with an ad ready skip the claim screen and offer the pack times a
		// multiplier, for example DiamondPackA as 10 times 6. Hint results fall through to the
		// claim path.
		if (IsLuckySpinAdLoaded())
        {
			switch (result)
			{
				case LuckySpinResult.DiamondPackA:
				{
					state = LuckySpinState.Closed;
					Close();
					AddDiamondsWithAds(GetDiamonds(result), 6, result);
					return;
				}
				case LuckySpinResult.DiamondPackB:
				{
					state = LuckySpinState.Closed;
					Close();
					AddDiamondsWithAds(GetDiamonds(result), 3, result);
					return;
				}
				case LuckySpinResult.DiamondPackC:
				{
					state = LuckySpinState.Closed;
					Close();
					AddDiamondsWithAds(GetDiamonds(result), 2, result);
					return;
				}
				case LuckySpinResult.DiamondPackD:
				{
					state = LuckySpinState.Closed;
					Close();
					AddDiamondsWithAds(GetDiamonds(result), 2, result);
					return;
				}
			}
		}

		// From here a tap on either button calls Claim.
		state = LuckySpinState.Claim;
		
		spinButton.interactable = true;
		spinButtonText.text = "CLAIM";

		var seq = DOTween.Sequence();
		seq.Insert(0f, resultMaskImage.DOFade(1f, 0.25f));
		seq.Insert(0f, resultLightImage.DOFade(0.5f, 0.25f));
		seq.Insert(0f, resultLightImageLeft.DOFade(0.5f, 0.25f));
		seq.Insert(0f, resultCanvasGroup.DOFade(1f, 0.25f));
		seq.Append(resultContainer.DOScale(1.5f, 0.25f));
		seq.Append(resultContainer.DOScale(1f, 0.35f));
		seq.Append(resultContainer.DOScale(1.2f, 0.25f));
		seq.AppendCallback(() =>
		{
			particleSystemGlint.Play();
		});
		// Runs on unscaled time, so the reveal plays even with Time.timeScale at zero.
		seq.SetUpdate(true);

		// resultObjs is indexed by the enum's integer value. A result without a prefab in range
		// shows nothing but can still be claimed.
		if ((int) result < resultObjs.Length)
		{
			var obj = Instantiate(resultObjs[(int)result]);
			obj.transform.SetParent(resultContainer, false);
			switch (result)
			{
				case LuckySpinResult.DiamondPackA:
				case LuckySpinResult.DiamondPackB:
				case LuckySpinResult.DiamondPackC:
				case LuckySpinResult.DiamondPackD:
				{
					obj.GetComponentInChildren<Text>().text = string.Format("{0}", GetDiamonds(result));
					break;
				}
			}
		}
	}

	void OnSpinClicked()
	{
		SoundHelper.Button();
		switch (state)
		{
			case LuckySpinState.Ready:
			{
				// Leaving Ready makes further taps do nothing until the wheel lands and Claim is
				// entered.
				state = LuckySpinState.Stopping;

				spinButton.interactable = false;

				GenerateResult();
				targetAngle = CalculateTargetAngle(result);

				ReportResult();

				UserBehaviorUtil.TrackUserBehavior("lucky_spin", "tap_to_stop", true);
				break;
			}
			case LuckySpinState.Claim:
			{
				Claim();
				UserBehaviorUtil.TrackUserBehavior("lucky_spin", "claim", true);
				break;
			}
		}
	}

	void ReportResult()
	{
		switch (result)
		{
			case LuckySpinResult.DiamondPackA:
			case LuckySpinResult.DiamondPackB:
			case LuckySpinResult.DiamondPackC:
			case LuckySpinResult.DiamondPackD:
			{
				Reg.PlatformAPI.ReportEvent("lucky_spin_panel", "result", string.Format("{0}", GetDiamonds(result)));
				break;
			}
			case LuckySpinResult.UseHint:
			{
				Reg.PlatformAPI.ReportEvent("lucky_spin_panel", "result", "hint");
				break;
			}
			case LuckySpinResult.WatchAdToHint:
			{
				Reg.PlatformAPI.ReportEvent("lucky_spin_panel", "result", "adhint");
				break;
			}
		}
	}

	void OnCloseClicked()
	{
		Reg.PlatformAPI.ReportEvent("lucky_spin_panel", "close", string.Empty);

		Close();

		UserBehaviorUtil.TrackUserBehavior("lucky_spin", "close", true);
	}

	bool IsLuckySpinAdLoaded()
	{
		return AdManager.Instance.isloadreward();
	}

	void GenerateResult()
	{
		// The first spin always lands on UseHint.
		if (UserStrategy.IsFirstLuckySpin())
		{
			result = LuckySpinResult.UseHint;
			UserStrategy.MarkSpinned();
			return;
		}

		// With an ad loaded, 0–34 is WatchAdToHint and 35–64 is DiamondPackA (30%); without one,
		// 0–64 all give DiamondPackA (65%). Then 65–84 is B (20%), and 85–89 C, 90–94 D and 95–99
		// UseHint are 5% each.
		int roll = Random.Range(0, 100);
		if (roll < 35 && IsLuckySpinAdLoaded())
		{
			result = LuckySpinResult.WatchAdToHint;
		}
		else if (roll < 65)
		{
			result = LuckySpinResult.DiamondPackA;
		}
		else if (roll < 85)
		{
			result = LuckySpinResult.DiamondPackB;
		}
		else if (roll < 90)
		{
			result = LuckySpinResult.DiamondPackC;
		}
		else if (roll < 95)
		{
			result = LuckySpinResult.DiamondPackD;
		}
		else
		{
			result = LuckySpinResult.UseHint;
		}

		UserStrategy.MarkSpinned();
	}

	float CalculateTargetAngle(LuckySpinResult spinResult)
	{
		float angle = 0f;
		// Each result owns a 60-degree sector centred on a multiple of 60. The landing point is
		// jittered up to 27 degrees either way, staying 3 degrees off each sector edge.
		const float resultOffset = 60f;
		switch (spinResult)
		{
			case LuckySpinResult.DiamondPackA:
				angle = resultOffset * 3;
				break;
			case LuckySpinResult.DiamondPackB:
				angle = resultOffset;
				break;
			case LuckySpinResult.DiamondPackC:
				angle = resultOffset * 2;
				break;
			case LuckySpinResult.DiamondPackD:
				angle = resultOffset * 5;
				break;
			case LuckySpinResult.UseHint:
				angle = resultOffset * 4;
				break;
			case LuckySpinResult.WatchAdToHint:
				angle = 0f;
				break;
		}

		var randomOffset = resultOffset / 2f - 3f;
		angle += Random.Range(-randomOffset, randomOffset);

		// DiamondPackD's 300 ± 27 becomes -60 ± 27. SpinToTarget wraps its negative distance by
		// 360, so the wheel lands on the same spot.
		if (angle >= SPIN_SPEED)
		{
			angle -= 360f;
		}

		return angle;
	}

	void Claim()
	{
		state = LuckySpinState.Closed;

		// Every branch but the video one closes here; with the video branch, the dialog stays open
		// until the closed event arrives.
		switch (result)
		{
			case LuckySpinResult.DiamondPackA:
			case LuckySpinResult.DiamondPackB:
			case LuckySpinResult.DiamondPackC:
			case LuckySpinResult.DiamondPackD:
			{
				Close();
				AddDiamonds(GetDiamonds(result));
				break;
			}
			case LuckySpinResult.UseHint:
			{
				Close();
				Reg.EventDispatcher.DispatchEvent(AppEventType.UseHintFree);
				break;
			}
			case LuckySpinResult.WatchAdToHint:
			{
				// The notify placement is tried first. Only when it returns false is the plain
				// placement played and tracked.
				if (!VideoController.Instance.TryLookVideo("lucky_spin_notify"))
				{
					VideoController.Instance.TryLookVideo("lucky_spin");
					UserBehaviorUtil.TrackUserBehavior("lucky_spin", "watch_video", true);
				}
				break;
			}
			default:
			{
				Close();
				break;
			}
		}

	}

	void AddDiamonds(int diamonds, int multiplier = 1)
	{
		WrongWordAddDiaAnim.AddDiamonds(diamonds * multiplier);
	}

	void AddDiamondsWithAds(int diamonds, int multiplier, LuckySpinResult spinResult)
	{
		var context = new AdRewardDialogContext(diamonds, multiplier, spinResult, new MessageTracking("lucky_spin_panel"));
		context.ShouldLaunchLuckySpin = shouldLaunchLuckySpin;
		DialogManager.ShowDialog(DialogType.AdRewardDialog, context);
	}

	int GetDiamonds(LuckySpinResult value)
	{
		// Prize table: A 10, B 20, C 60, D 100; any other result is worth 0.
		switch (value)
		{
			case LuckySpinResult.DiamondPackA:
			{
				return 10;
			}
			case LuckySpinResult.DiamondPackB:
			{
				return 20;
			}
			case LuckySpinResult.DiamondPackC:
			{
				return 60;
			}
			case LuckySpinResult.DiamondPackD:
			{
				return 100;
			}
		}

		return 0;
	}
		
	void OnLuckySpinRewarded(AppEvent evt) {
		isRewarded = true;
	}

	void OnLuckySpinClosed(AppEvent evt) {
		// Always closes, but dispatches a free hint only for WatchAdToHint after a reward. The
		// reset flag makes one reward grant one hint.
		Close();
		if (isRewarded) {
			isRewarded = false;
			switch (result) {
				case LuckySpinResult.WatchAdToHint: {
						Reg.EventDispatcher.DispatchEvent(AppEventType.UseHintFree);
						break;
					}
			}
		}
	}

	void OnLuckySpinNotifyVideoRewarded(AppEvent evt) {
		isRewarded = true;
	}

	void OnLuckySpinNotifyVideoClosed(AppEvent evt) {
		Close();
		if (isRewarded) {
			isRewarded = false;
			switch (result) {
				case LuckySpinResult.WatchAdToHint: {
						Reg.EventDispatcher.DispatchEvent(AppEventType.UseHintFree);
						break;
					}
			}
		}
	}
}
