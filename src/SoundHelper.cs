/*
 * Plays the game's sounds and music through AudioManager. Sounds play only while
 * GameOptions.IsBtnSoundOn, and music starts only while GameOptions.IsBgMusicOn.
 */
public static class SoundHelper
{
    /// <summary>
    /// Each sound method hands a fixed path under Sound/ to PlaySound, which checks the option on
    /// every call.
    /// </summary>
    public static void Button()
    {
        PlaySound("Sound/Button");
    }

    public static void Collect()
    {
        PlaySound("Sound/Collect");
    }

    public static void CorrectWord()
    {
        PlaySound("Sound/CorrectWord");
    }

    public static void DialogAppear()
    {
        PlaySound("Sound/DialogAppear");
    }

    public static void Illegal()
    {
        PlaySound("Sound/Illegal");
    }

    public static void Shuffle()
    {
        PlaySound("Sound/Shuffle");
    }

    public static void Win()
    {
        PlaySound("Sound/Win");
    }

    public static void StartWordBackground()
    {
        // Stops the merge track first, so only the word track plays; with music off nothing is
        // called, and a track already playing keeps playing.
        if (GameOptions.Instance.IsBgMusicOn)
        {
            AudioManager.Instance.StopMergeBackgroundMusic();
            AudioManager.Instance.PlayWordBackgroundMusic();
        }
    }

    /// <summary>
    /// Mirrors StartWordBackground: the word track stops before the merge track starts.
    /// </summary>
    public static void StartMergeBackground()
    {
        if (GameOptions.Instance.IsBgMusicOn)
        {
            AudioManager.Instance.StopWordBackgroundMusic();
            AudioManager.Instance.PlayMergeBackgroundMusic();
        }
    }

    /// <summary>
    /// Stops both tracks whatever the music option, so it also silences music started before the
    /// option was turned off.
    /// </summary>
    public static void StopBackground()
    {
        AudioManager.Instance.StopWordBackgroundMusic();
        AudioManager.Instance.StopMergeBackgroundMusic();
    }

    private static void PlaySound(string path)
    {
        if (GameOptions.Instance.IsBtnSoundOn)
        {
            AudioManager.Instance.PlaySound(path);
        }
    }
}
