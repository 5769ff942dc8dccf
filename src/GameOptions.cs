/// <summary>
/// Lazily created singleton for sound and notification settings. The constructor reads the music
/// and button-sound flags from prefs, both on by default, and asks the platform layer whether
/// notifications are enabled. Each setter acts only on a real change: sound flags are written back
/// to prefs, while the notification flag is pushed to the platform. ToggleSound flips the two sound
/// flags independently, so if one is on and the other off, they swap rather than align.
/// </summary>
public class GameOptions
{
    static GameOptions instance;

    bool _isBgMusicOn;
    bool _isBtnSoundOn;
    bool isNotificationOn;

    GameOptions()
    {
        _isBgMusicOn = CPlayerPrefs.GetBool("options_bg_muisc_on", true);
        _isBtnSoundOn = CPlayerPrefs.GetBool("options_button_sound_on", true);

        this.isNotificationOn = Reg.PlatformAPI.IsNotificationOn();
    }

    public static GameOptions Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameOptions();
            }

            return instance;
        }
    }

    public bool IsBgMusicOn
    {
        get
        {
            return _isBgMusicOn;
        }

        set
        {
            if (_isBgMusicOn != value)
            {
                _isBgMusicOn = value;
                CPlayerPrefs.SetBool("options_bg_muisc_on", _isBgMusicOn);
            }
        }
    }

    public bool IsBtnSoundOn
    {
        get
        {
            return _isBtnSoundOn;
        }

        set
        {
            if (_isBtnSoundOn != value)
            {
                _isBtnSoundOn = value;
                CPlayerPrefs.SetBool("options_button_sound_on", _isBtnSoundOn);
            }
        }
    }

    public void ToggleSound()
    {
        this.IsBgMusicOn = !_isBgMusicOn;
        this.IsBtnSoundOn = !_isBtnSoundOn;
    }

    public bool IsNotificationOn
    {
        get
        {
            return this.isNotificationOn;
        }

        set
        {
            if (this.isNotificationOn != value)
            {
                this.isNotificationOn = value;
                Reg.PlatformAPI.SetIsNotificationOn(this.isNotificationOn);
            }
        }
    }
}
