// Stand-in for Unity's sound (UnityEngine): AudioSource keeps clip, loop, mute and volume, plays for the clip's
// length of real time, and notes each clip it starts in AudioSource.Played (host-readable); AudioClip has a length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }

		// Host: a clip of that name and length in seconds.
		public static AudioClip Create(string name, float seconds) { return new AudioClip { name = name, length = seconds }; }
	}

	public class AudioSource : Behaviour
	{
		public static readonly List<string> Played = new List<string>();
		static readonly List<AudioSource> Unwoken = new List<AudioSource>();
		bool _playing;
		float _start;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get { return _playing && (loop || Time.unscaledTime - _start < clip.length); } }

		static AudioSource()
		{
			Engine.Tick += () =>
			{
				foreach (var s in Unwoken.Where(s => s.Destroyed || s.gameObject.activeInHierarchy).ToList())
				{
					Unwoken.Remove(s);
					if (!s.Destroyed && s.enabled && s.clip != null)
						s.Play();
				}
			};
		}
		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			Unwoken.Add(this);
		}

		public void Play()
		{
			Unwoken.Remove(this);
			_playing = clip != null;
			_start = Time.unscaledTime;
			if (_playing)
				Played.Add(clip.name);
		}
		public void Stop()
		{
			Unwoken.Remove(this);
			_playing = false;
		}
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
			else
				Played.Add(clip.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
	}
}
