/*
 * Star-rating dialog driven by global events: ReturnPictureIndex dispatches UpdateRateStar with a
 * star count, and WhereOrNotFirstClick on pointer release. Each count change redraws the star
 * images. On release, four or more stars close this dialog and stack RateUsSubmitDialog with the
 * same context; one to three stars enlarge the view and show the no-thanks and submit buttons.
 * Submit records the context key and calls PlatformAPI.ContactUs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsDialog : DialogBase<RateUsDialogContext>
{
    public GameObject[] imageStar;
    public GameObject noThanksButton;
    public GameObject SubmitButton;
    private int starCount = 0;




    private string key;

    public override DialogType DialogType { get { return DialogType.RateUsDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        key = dialogContext.Key;
        UpdateRateStars();
        // The string arguments match the handler method names below; WillClose removes the same
        // registrations.
        Reg.EventDispatcher.AddEventListener(AppEventType.UpdateRateStar, "OnUpdateRateStar", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.WhereOrNotFirstClick, "FirstUpClick", this, false);
        Reg.PlatformAPI.ReportEvent("rateus", "show", string.Empty);
    }

    protected override void WillClose()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.UpdateRateStar, "OnUpdateRateStar", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.WhereOrNotFirstClick, "FirstUpClick", this, false);
        base.WillClose();
    }
    

    private void OnUpdateRateStar(AppEvent<int> evt)
    {
        starCount = evt.Data;
        UpdateRateStars();

        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "rate" + starCount, true);
    }

    private void FirstUpClick(AppEvent evt)
    {
        // The same dialogContext object is passed on, so its Key reaches RateUsSubmitDialog and is
        // recorded if the player submits there.
        if (starCount >= 4)
        {
            MessageTracking tracking = new MessageTracking(null);
            tracking.Name = "rateus";

            var context = dialogContext;
            context.SetFrom(tracking);
            SoundHelper.DialogAppear();
            CloseRateUsDialog();
            Reg.PlatformAPI.ReportEvent("rateus", "5", string.Empty);
            DialogManager.ShowDialog(DialogType.RateUsSubmitDialog, context, DialogShowOption.STACK);
        }
        else if (starCount < 4 && starCount > 0)
        {
            if (viewRectTransform == null)
            {
                return;
            }
            viewRectTransform.sizeDelta = new Vector2(viewRectTransform.sizeDelta.x, 917);
            noThanksButton.SetActive(true);
            SubmitButton.SetActive(true);
        }

        // With starCount 0 neither branch runs, so only this tracking call happens.
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "rate" + starCount, true);
    }

    private void CloseRateUsDialog()
    {

        Close();
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "close", true);
    }

    public void OnCloseClicked()
    {
      
        SoundHelper.Button();
        CloseRateUsDialog();
        Reg.PlatformAPI.ReportEvent("rateus", "close", string.Empty);
    }

    public void OnSubmitButtonClicked()
    {
        SoundHelper.Button();
        RecordKey();
        Close();

        Reg.PlatformAPI.ContactUs();

        Reg.PlatformAPI.ReportEvent("rateus", starCount.ToString(), string.Empty);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "submit", true);
    }

    private void UpdateRateStars()
    {
        // imageStar needs at least five entries. Example: starCount 3 turns on stars 0 to 2, and
        // the second loop turns off 4 and 3. starCount 5 skips the second loop, and 0 turns all
        // five off.
        for (int i = 0; i < starCount; i++)
        {
            GameObject imageView = imageStar[i];
            if (imageView != null)
            {
                imageView.SetActive(true);
            }
        }

        for (int i = 4; i >= starCount; i--)
        {
            GameObject imageView = imageStar[i];
            if (imageView != null)
            {
                imageView.SetActive(false);
            }
        }
    }

    private void RecordKey()
    {
        // SettingsDialog opens this dialog with a null key, so nothing is stored on that path.
        if (!string.IsNullOrEmpty(key))
        {
            CPlayerPrefs.SetBool(key, false);
        }
    }
}
