// Stands in for the Unity engine: UnityEngine.ParticleSystem and its renderer (play state only; no particles).
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer { }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public bool loop { get; set; }
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public bool isPlaying => m_Playing && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isStopped => !m_Playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) foreach (var p in Children()) p.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; if (withChildren) foreach (var p in Children()) p.Stop(false); }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { m_Paused = true; if (withChildren) foreach (var p in Children()) p.Pause(false); }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }
		public bool IsAlive() => IsAlive(true);
		/// <summary>
		/// withChildren is ignored, and the result equals isPlaying; Unity reports a system as
		/// alive while any emitted particle remains, even if it is paused or stopped.
		/// </summary>
		public bool IsAlive(bool withChildren) => isPlaying;
		ParticleSystem[] Children() { var all = GetComponentsInChildren<ParticleSystem>(true); return System.Array.FindAll(all, p => p != this); }
	}
}
