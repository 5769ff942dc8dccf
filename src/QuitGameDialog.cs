/*
 * Quit confirmation dialog that also advertises one of three other apps. Initialize wires the
 * close, yes and play buttons and picks the advertised entry with randomItem; the stored index
 * later decides which store page OnPlayOnClicked opens. WillClose unhooks the listeners.
 * DoOpenAction and DoCloseAction run scale and fade tweens on the shared canvasGroup and
 * viewRectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

    public class QuitGameDialog : DialogBase<DialogContext>
    {
    public Sprite[] Items;
    public Text title;
    public Image icon;
        string url;
    public GameObject DialogQuit;
    [SerializeField]
    private Button closeButton;
        [SerializeField]
        private Button yesButton;
    [SerializeField]
    private Button playOnButton;

    /// <summary>
    /// randomItem overwrites this during Initialize; 3 maps to the last entry in both randomItem
    /// and OnPlayOnClicked.
    /// </summary>
    int  index=3;
    public override DialogType DialogType
    {
        get
        {
            return DialogType.QuitGameDialog;
        }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        closeButton.onClick.AddListener(OnCloseClicked);
        yesButton.onClick.AddListener(OnYesClicked);
        playOnButton.onClick.AddListener(OnPlayOnClicked);
        randomItem();
    }

    /// <summary>
    /// UnityEvent keeps duplicate listeners, so removing them here stops a later Initialize from
    /// attaching each handler twice.
    /// </summary>
    protected override void WillClose()
    {
        closeButton.onClick.RemoveAllListeners();
        yesButton.onClick.RemoveAllListeners();
        playOnButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    protected override void DoOpenAction()
    {
        canvasGroup.alpha = 0;
        // The view starts invisible at 25% width and 30% height. It fades in over 0.15s while
        // widening to full width, then grows to full height over another 0.15s. SetUpdate(true)
        // runs the sequence on unscaled time, so it plays even when Time.timeScale is 0.
        viewRectTransform.localScale = new Vector3(originViewScaleValue.x * 0.25f, originViewScaleValue.y * 0.3f, originViewScaleValue.z);
        tweener = DOTween.Sequence()
            .Append(canvasGroup.DOFade(1, 0.15f))
            .Join(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f))
            .Append(viewRectTransform.DOScale(originViewScaleValue, 0.15f))
            .SetUpdate(true);

    }

    protected override void DoCloseAction()
    {

        // This reverses the open tween: shrink to 30% height, then fade out while narrowing to 25%
        // width, since Join pairs with the fade. OnComplete belongs to the whole sequence, so
        // DidClose runs after both steps.
        tweener = DOTween.Sequence()
               .Append(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f))
            .Append(canvasGroup.DOFade(0, 0.15f))
            .OnComplete(DidClose)
            .Join(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x * 0.25f, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f))
            .SetUpdate(true);
    }
    public void OnCloseClicked()
    {
        // Removes the dialog object directly rather than through the DoCloseAction tween.
        DialogQuit.SetActive(false);
        Destroy(DialogQuit);
    }
    public void OnPlayOnClicked()
    {
        if (index == 0)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvedor.chotto.escape.cutrope");
        }
        else if (index == 1)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvedor.Summer.wheelie.bike2");
        }
        else 
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvedor.knockball.knock.balls.happy.halloween");

        }
    }
    public void OnYesClicked()
    {
        Application.Quit();
        print("quit");
    }
    public void randomItem()
    {
    index = Random.Range(0, 4);
        {
            if (index ==0)
            {
                title.text = "Chotto Escape";
                icon.sprite = Items[index];
                
            }
            else if (index == 1)
            {
                title.text = "Summer Wheelie bike";
                icon.sprite = Items[index];
           
            }
            else 
            {
                title.text = "Knock Balls Halloween";
                icon.sprite = Items[2];
            }
            }
    }
    }
