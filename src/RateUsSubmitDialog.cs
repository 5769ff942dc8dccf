/*
 * Second step of the rating flow, shown by RateUsDialog for four or more stars. Submit records the
 * context key, closes the dialog and opens a fixed Google Play page; close only reports and
 * tracks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsSubmitDialog : DialogBase<RateUsDialogContext>
{
    [SerializeField]
    private Text descriptionText;

    private string key;

    public override DialogType DialogType { get { return DialogType.RateUsSubmitDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        key = dialogContext.Key;
        this.descriptionText.text = "Rate 5 Stars in Google Play?";
    }



    public void OnSubmitButtonClicked()
    {
        SoundHelper.Button();
        RecordKey();
        Close();

        string url = "https://play.google.com/store/apps/details?id=com.word.game.addictive.escape.game.words.story";
    
        Application.OpenURL(url);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "submit", true);
    }

    public void OnCloseClicked()
    {
        SoundHelper.Button();
        Close();
       
        Reg.PlatformAPI.ReportEvent("rateussubmit", "0", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "close", true);
    }

    private void RecordKey()
    {
        // Stores false under the key handed over from RateUsDialog; a null or empty key skips the
        // write.
        if (!string.IsNullOrEmpty(key))
        {
            CPlayerPrefs.SetBool(key, false);
        }
    }
}
