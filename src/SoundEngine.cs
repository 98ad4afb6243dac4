using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds and music by name, one AudioSource per name on a child of this object.
/// Music is muted while GameModel.MuteMusic is set, other sounds while GameModel.MuteSFX is set.
/// The clips are blank placeholders named after their sound. Lives on the persistent root; the
/// first instance becomes Instance and later ones destroy their GameObject.
/// </summary>
public class SoundEngine : MonoBehaviour
{
	/// <summary>
	/// Seconds a FadeMusic takes to reach its volume.
	/// </summary>
	public float fadeTime = 1f;

	private static SoundEngine m_Singleton;
	public static SoundEngine Instance { get { return m_Singleton; } }

	private static bool created = false;

	private class Sound
	{
		public AudioSource source;
		public bool music;
		public bool fading;
		public float fadeFrom;
		public float fadeTo;
		public float fadeElapsed;
	}

	private Dictionary<string, Sound> _sounds = new Dictionary<string, Sound>();

	protected void Awake()
	{
		if (!created)
		{
			m_Singleton = this;
			created = true;
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}

	/// <summary>
	/// A sound effect; it does not start while sound effects are muted.
	/// </summary>
	public void PlayAudio(string audioName)
	{
		Sound sound = GetSound(audioName);
		// Ambience keeps going until the level stops it; AmbienceRandom is a single call.
		sound.source.loop = audioName.StartsWith("Ambience") && audioName != "AmbienceRandom";
		if (MuteSFX)
		{
			return;
		}
		ApplyMute(sound);
		sound.source.Play();
	}

	/// <summary>
	/// Looping music; it starts even while music is muted, so unmuting lets it be heard. A track
	/// that is already playing carries on.
	/// </summary>
	public void PlayMusic(string audioName)
	{
		Sound sound = GetSound(audioName);
		sound.music = true;
		sound.source.loop = true;
		ApplyMute(sound);
		if (!sound.source.isPlaying)
		{
			sound.source.Play();
		}
	}

	public void StopAudio(string audioName)
	{
		Sound sound;
		if (_sounds.TryGetValue(audioName, out sound))
		{
			sound.fading = false;
			sound.source.Stop();
		}
	}

	public void SetVolume(string audioName, float volume)
	{
		Sound sound = GetSound(audioName);
		sound.fading = false;
		sound.source.volume = volume;
	}

	public float GetVolume(string audioName)
	{
		return GetSound(audioName).source.volume;
	}

	/// <summary>
	/// Moves the volume of that music to the given volume over fadeTime seconds.
	/// </summary>
	public void FadeMusic(string audioName, float volume)
	{
		Sound sound = GetSound(audioName);
		sound.fading = true;
		sound.fadeFrom = sound.source.volume;
		sound.fadeTo = volume;
		sound.fadeElapsed = 0f;
	}

	private void Update()
	{
		foreach (Sound sound in _sounds.Values)
		{
			ApplyMute(sound);

			if (sound.fading)
			{
				sound.fadeElapsed += Time.deltaTime;
				if (sound.fadeElapsed >= fadeTime)
				{
					sound.source.volume = sound.fadeTo;
					sound.fading = false;
				}
				else
				{
					sound.source.volume = sound.fadeFrom + (sound.fadeTo - sound.fadeFrom) * (sound.fadeElapsed / fadeTime);
				}
			}
		}
	}

	private bool MuteSFX
	{
		get { return GameModel.Instance != null && GameModel.Instance.MuteSFX; }
	}

	private bool MuteMusic
	{
		get { return GameModel.Instance != null && GameModel.Instance.MuteMusic; }
	}

	private void ApplyMute(Sound sound)
	{
		sound.source.mute = sound.music ? MuteMusic : MuteSFX;
	}

	private Sound GetSound(string audioName)
	{
		Sound sound;
		if (!_sounds.TryGetValue(audioName, out sound))
		{
			GameObject holder = new GameObject(audioName);
			holder.transform.SetParent(transform, false);

			AudioClip clip = new AudioClip();
			clip.name = audioName;

			sound = new Sound();
			sound.source = holder.AddComponent<AudioSource>();
			sound.source.clip = clip;
			_sounds.Add(audioName, sound);
		}
		return sound;
	}
}
