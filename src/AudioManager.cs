/*
 * Plays one-shot sound effects loaded from Resources by path. It also starts and stops two looping
 * music sources, one for word play and one for merge play, and can mute everything.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
	[SerializeField] private AudioSource soundEffect;
	[SerializeField] private AudioSource wordBgmAudioSource;
	[SerializeField] private AudioSource mergeBgmAudioSource;

	private AudioClip spinClip;

	public void PlaySound(string path)
	{
		PlaySound(path, 1f);
	}

	public void PlaySound(string path, float volume)
	{
		AudioClip clip;
		// The spin clip is loaded once and cached, since it may be played often; every other path
		// is loaded from Resources on each call.
		if ("Sound/Spin".Equals(path))
		{
			if (spinClip == null)
				spinClip = Resources.Load<AudioClip>(path);
			clip = spinClip;
		}
		else
			clip = Resources.Load<AudioClip>(path);

		GetComponent<AudioSource>().volume = volume;
		PlaySound(clip);
	}

	public void PlaySound(AudioClip clip)
	{
		// PlayOneShot lets sounds overlap on the one source, so Stop, Pause and UnPause act on all
		// of them at once.
		soundEffect.PlayOneShot(clip);
	}

	public void StopSound()
	{
		soundEffect.Stop();
	}

	public void PauseSound()
	{
		soundEffect.Pause();
	}

	public void ResumeSound()
	{
		soundEffect.UnPause();
	}

	public void MuteSound(bool muted)
	{
		// Sets the global listener volume, so muting also silences both music sources.
		if (muted)
			AudioListener.volume = 0f;
		else
			AudioListener.volume = 1f;
	}

	public void PlayWordBackgroundMusic()
	{
		// The isPlaying check keeps a repeated call from restarting music that is already playing.
		if (wordBgmAudioSource != null && !wordBgmAudioSource.isPlaying) 
		{
			wordBgmAudioSource.Play();
		}
	}

	public void StopWordBackgroundMusic()
	{
		if (wordBgmAudioSource != null && wordBgmAudioSource.isPlaying)
		{
			wordBgmAudioSource.Stop();
		}
	}

	public void PlayMergeBackgroundMusic()
	{
		if (mergeBgmAudioSource != null && !mergeBgmAudioSource.isPlaying)
		{
			mergeBgmAudioSource.Play();
		}
	}

	public void StopMergeBackgroundMusic()
	{
		if (mergeBgmAudioSource != null && mergeBgmAudioSource.isPlaying)
		{
			mergeBgmAudioSource.Stop();
		}
	}
}
