// Stands in for the Unity engine: UnityEngine.AsyncOperation and CustomYieldInstruction.
using System.Collections;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		public bool isDone => m_Done;
		/// <summary>
		/// Progress only takes 0, 0.9 or 1 here; Unity's climbs gradually.
		/// </summary>
		public float progress => m_Done ? 1f : allowSceneActivation ? 0f : 0.9f;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { m_Done = true; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}
