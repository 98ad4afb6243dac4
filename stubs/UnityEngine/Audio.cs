// Stand-in for the Unity engine: AudioSource and AudioClip (state only, nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		private bool _playing;

		// Clips are silent placeholders, so a clip plays until it is stopped.
		public bool isPlaying { get { return _playing; } }

		public void Play()
		{
			_playing = clip != null;
		}

		public void Stop()
		{
			_playing = false;
		}
	}
}
