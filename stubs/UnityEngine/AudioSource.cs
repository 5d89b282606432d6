// Stands in for the Unity engine: UnityEngine.AudioSource (keeps clip, volume, loop and playing state; nothing is heard).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public bool isPlaying => m_Playing && !m_Paused && clip != null;
		public void Play() { m_Playing = clip != null; m_Paused = false; time = 0f; }
		/// <summary>
		/// Starts at once, ignoring the delay, unlike Unity.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) => Play();
		/// <summary>
		/// Does nothing here; Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() { m_Paused = true; }
		public void UnPause() { m_Paused = false; }
	}
}
