/*
 * Sets up the home screen: fills the level and diamond texts, picks the background from a saved
 * flag, shows the tool and items tied to progress, wires the three buttons and starts a looping
 * pulse on the play button. Initialize also triggers the guide and starts or stops background
 * music by the player's option. Dispose unwires the buttons and kills the pulse. Each button
 * handler and GoBack plays a sound, calls the ad manager, reports the event and then navigates or
 * opens a stacked dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeController : SceneBaseController<SceneContext>
{
	[SerializeField]
	private Button playButton;

	[SerializeField]
	private Button settingsButton;

	[SerializeField]
	private Button shopButton;

	[SerializeField]
	private Text dayText;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private Tool[] escapeTools;

	[SerializeField]
	private Item[] escapeItems;

	[SerializeField]
	private Image playStar;

	[SerializeField]
	private Image normalBg;

	[SerializeField]
	private Image finishBg;

	[SerializeField]
	private Image topPanelBg;

	private float topPanelHeight;

	private float bottomPanelHeight;

	private Sequence playButtonSequence;

	public override void Initialize(SceneContext context)
	{
		base.Initialize(context);
		this.dayText.text = GameData.CurrentLevel.ToString();
		this.coinText.text = CurrencyManager.DiamondCount.ToString();
		// When the saved flag is set, the finished background shows and the top panel image is
		// faded to zero alpha at once, with zero duration; otherwise the escape objects are shown.
		if (CPlayerPrefs.GetBool("pref_key_escaped", false))
		{
			this.normalBg.gameObject.SetActive(false);
			this.finishBg.gameObject.SetActive(true);
			this.topPanelBg.DOFade(0f, 0f);
		}
		else
		{
			this.normalBg.gameObject.SetActive(true);
			this.finishBg.gameObject.SetActive(false);
			this.DisplayEscapeObjects();
		}
		this.RegisterUIEvents();
		this.ShowPlayButtonAnim();
		GuideManager.TriggerGuide();
		if (GameOptions.Instance.IsBgMusicOn)
		{
			SoundHelper.StartWordBackground();
		}
		else
		{
			SoundHelper.StopBackground();
		}
	}

	public override void Dispose()
	{
		this.UnRegisterUIEvents();
		// The pulse loops forever, so it has to be killed along with the controller.
		this.playButtonSequence.Kill();
		base.Dispose();
	}

	private void RegisterUIEvents()
	{
		this.playButton.onClick.AddListener(this.OnPlayClicked);
		this.settingsButton.onClick.AddListener(this.OnSettingClicked);
		this.shopButton.onClick.AddListener(this.OnShopClicked);
	}

	private void UnRegisterUIEvents()
	{
		// RemoveAllListeners clears every listener on these buttons, not only the three added in
		// RegisterUIEvents.
		this.playButton.onClick.RemoveAllListeners();
		this.settingsButton.onClick.RemoveAllListeners();
		this.shopButton.onClick.RemoveAllListeners();
	}

	private void DisplayEscapeObjects()
	{
		// The tool looked up is for the level after the highest passed one, e.g. MaxPassedLevel 4
		// gives the tool for level 5; only tools whose Id matches stay active, and an item stays
		// active only when CurrentItems holds an entry with its Id.
		int toolId = ObjectManager.GetToolId(GameData.MaxPassedLevel + 1);
		if (!CollectionHelper.IsNullOrEmpty<Tool>(this.escapeTools))
		{
			foreach (Tool tool in this.escapeTools)
			{
				tool.gameObject.SetActive(toolId == tool.Id);
			}
		}
		if (!CollectionHelper.IsNullOrEmpty<Item>(this.escapeItems))
		{
			foreach (Item item in this.escapeItems)
			{
				item.gameObject.SetActive(ObjectManager.CurrentItems.Exists((ItemVO x) => item.Id == x.Id));
			}
		}
	}

	private void OnPlayClicked()
	{
		SoundHelper.Button();
		AdManager.Instance.ShowInterstitial();
		// Disabling the button stops further taps from calling GoGame again.
		this.playButton.interactable = false;
		SceneNavigator.GoGame(TransitionType.Flash, null);
		Reg.PlatformAPI.ReportEvent("home_page", "click_play", string.Empty);
		UserBehaviorUtil.TrackUserBehavior("home", "click_play", string.Empty);
	}

	private void OnSettingClicked()
	{
		SoundHelper.DialogAppear();
		AdManager.Instance.ShowInterstitial();
		DialogContext data = new DialogContext("home");
		DialogManager.ShowDialog(DialogType.SettingsDialog, data, DialogShowOption.STACK);
		Reg.PlatformAPI.ReportEvent("home_page", "click_setting", string.Empty);
		UserBehaviorUtil.TrackUserBehavior("home", "click_setting", string.Empty);
	}

	private void OnShopClicked()
	{
		SoundHelper.DialogAppear();
		AdManager.Instance.ShowRewardVideo();
		DialogContext data = new DialogContext("home");
		DialogManager.ShowDialog(DialogType.ShopDialog, data, DialogShowOption.STACK);
		Reg.PlatformAPI.ReportEvent("home_page", "click_shop", string.Empty);
		UserBehaviorUtil.TrackUserBehavior("home", "click_shop", string.Empty);
	}

	protected override void GoBack()
	{
		SoundHelper.DialogAppear();
		AdManager.Instance.ShowInterstitial();
		DialogContext data = new DialogContext("home");
		DialogManager.ShowDialog(DialogType.QuitGameDialog, data, DialogShowOption.STACK);
		UserBehaviorUtil.TrackUserBehavior("home", "back_key", string.Empty);
	}

	private void ShowPlayButtonAnim()
	{
		Sequence buttonPulse = DOTween.Sequence();
		buttonPulse.Append(this.playButton.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetEase(Ease.InBack));
		buttonPulse.Append(this.playButton.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBounce));
		Sequence starAppear = DOTween.Sequence();
		starAppear.Append(this.playStar.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutSine).SetDelay(0.1f));
		starAppear.Join(this.playStar.transform.DORotate(new Vector3(0f, 0f, 55f), 0.3f, RotateMode.Fast));
		Sequence starDisappear = DOTween.Sequence();
		starDisappear.Append(this.playStar.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InSine));
		starDisappear.Join(this.playStar.transform.DORotate(new Vector3(0f, 0f, 80f), 0.3f, RotateMode.Fast));
		Sequence starAnim = DOTween.Sequence();
		starAnim.Append(starAppear);
		starAnim.Append(starDisappear);
		this.playButtonSequence = DOTween.Sequence();
		// Each loop lasts 5.1 seconds: 4 seconds idle, then the button swells to 1.1 over 0.3 and
		// settles back over 0.8, while the star waits 0.1, grows and turns to 55 degrees over 0.3,
		// then shrinks and turns to 80 degrees over 0.3.
		this.playButtonSequence.AppendInterval(4f);
		this.playButtonSequence.Append(buttonPulse);
		this.playButtonSequence.Join(starAnim);
		this.playButtonSequence.SetLoops(-1);
	}

	private void OnApplicationQuit()
	{
		UserBehaviour.Instance.RecordCurrentStatus();
	}

	private void OnApplicationPause(bool pause)
	{
		// Status is recorded only when the app is paused, not when it resumes.
		if (pause)
		{
			UserBehaviour.Instance.RecordCurrentStatus();
		}
	}
}
