using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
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
			this.DisPlayEscapeObjects();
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
			SoundHelper.StopBackgound();
		}
	}

	public override void Dispose()
	{
		this.UnRegisterUIEvents();
		this.playButtonSequence.Kill();
		base.Dispose();
	}

	private void RegisterUIEvents()
	{
		this.playButton.onClick.AddListener(new UnityAction(this.OnPlayClicked));
		this.settingsButton.onClick.AddListener(new UnityAction(this.OnSettingClicked));
		this.shopButton.onClick.AddListener(new UnityAction(this.OnShopClicked));
	}

	private void UnRegisterUIEvents()
	{
		this.playButton.onClick.RemoveAllListeners();
		this.settingsButton.onClick.RemoveAllListeners();
		this.shopButton.onClick.RemoveAllListeners();
	}

	private void DisPlayEscapeObjects()
	{
		int toolId = ObjectManager.GetToolId(GameData.MaxPassedLevel + 1);
		if (!CollectionHelper.IsNullOrEmpty<Tool>(this.escapeTools))
		{
			Tool[] array = this.escapeTools;
			for (int i = 0; i < array.Length; i++)
			{
				Tool tool = array[i];
				tool.gameObject.SetActive(toolId == tool.Id);
			}
		}
		if (!CollectionHelper.IsNullOrEmpty<Item>(this.escapeItems))
		{
			Item[] array2 = this.escapeItems;
			for (int j = 0; j < array2.Length; j++)
			{
				Item item = array2[j];
				item.gameObject.SetActive(ObjectManager.CurrentItems.Exists((ItemVO x) => item.Id == x.Id));
			}
		}
	}

	private void OnPlayClicked()
	{
		SoundHelper.Button();
		AdManager.Instance.ShowInterstitial();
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
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.playButton.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetEase(Ease.InBack));
		sequence.Append(this.playButton.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBounce));
		Sequence sequence2 = DOTween.Sequence();
		sequence2.Append(this.playStar.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutSine).SetDelay(0.1f));
		sequence2.Join(this.playStar.transform.DORotate(new Vector3(0f, 0f, 55f), 0.3f, RotateMode.Fast));
		Sequence sequence3 = DOTween.Sequence();
		sequence3.Append(this.playStar.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InSine));
		sequence3.Join(this.playStar.transform.DORotate(new Vector3(0f, 0f, 80f), 0.3f, RotateMode.Fast));
		Sequence sequence4 = DOTween.Sequence();
		sequence4.Append(sequence2);
		sequence4.Append(sequence3);
		Sequence sequence5 = this.playButtonSequence = DOTween.Sequence();
		sequence5.AppendInterval(4f);
		sequence5.Append(sequence);
		sequence5.Join(sequence4);
		sequence5.SetLoops(-1);
	}

	private void OnApplicationQuit()
	{
		UserBehaviour.Instance.RecordCurrentStatus();
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			UserBehaviour.Instance.RecordCurrentStatus();
		}
	}
}
