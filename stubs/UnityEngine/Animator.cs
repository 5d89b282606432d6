// Stands in for the Unity engine: UnityEngine.Animator, keeping the state, triggers and parameters it is given (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		string m_State = "";
		float m_StateStart;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName) => Play(stateName, -1, 0f);
		public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
		/// <summary>
		/// Layer and normalizedTime are ignored here, unlike Unity.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; m_StateStart = Time.time; }
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
		public void SetTrigger(string name) => m_Params[name] = true;
		public void ResetTrigger(string name) => m_Params[name] = false;
		public void SetBool(string name, bool value) => m_Params[name] = value;
		public bool GetBool(string name) => m_Params.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => m_Params[name] = value;
		public int GetInteger(string name) => m_Params.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetFloat(string name, float value) => m_Params[name] = value;
		public float GetFloat(string name) => m_Params.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void Rebind() { m_Params.Clear(); m_State = ""; }
		public static int StringToHash(string name) { unchecked { int h = 0; foreach (char c in name) h = h * 31 + c; return h; } }
		/// <summary>
		/// normalizedTime here counts seconds since Play times speed, because every length is 1,
		/// whereas Unity gives the fraction of the state played.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State, (Time.time - m_StateStart) * speed);
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		internal AnimatorStateInfo(string name, float time) { m_Name = name; normalizedTime = time; }
		public bool IsName(string name) => m_Name == name || (m_Name != null && m_Name.EndsWith("." + name));
		public int shortNameHash => Animator.StringToHash(m_Name ?? "");
		public int fullPathHash => shortNameHash;
		public float normalizedTime { get; }
		public float length => 1f;
		public bool loop => false;
	}
}
