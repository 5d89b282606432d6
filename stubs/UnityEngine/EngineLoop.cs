// Stands in for the Unity engine: the player loop, driven one frame at a time by the start and the tests.
using System;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;
		public static void Step() => Engine.Step();
		public static void Step(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }
		public static void Reset() => Engine.Reset();
		public static void RegisterScene(string name, Action build)
		{
			if (!Engine.s_Scenes.ContainsKey(name)) Engine.s_SceneOrder.Add(name);
			Engine.s_Scenes[name] = build;
		}
		public static bool QuitRequested => Engine.s_QuitRequested;
		/// <summary>Runs the action in the next frame, after the pending Starts, as a device delivers a touch.</summary>
		public static void Post(Action action) => Engine.s_Posted.Add(action);
	}
}
