using System;
using System.Linq;
using UnityEngine;
using Xunit;
namespace Dalledex.Tests
{
	[Collection("engine")]
	public class ZzScratch
	{
		static string Top(SceneBase d) { var st = (StateStack)typeof(SceneBase).GetField("_stateStack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(d); var v = (StateStack.Value)typeof(StateStack).GetField("_top", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(st); return d.name + ":" + v?.Proc?.Method.Name + ":" + st.Phase; }
		[Fact]
		public void Scratch()
		{
			var scene = Environment.GetEnvironmentVariable("SCRATCH_SCENE") ?? "BattleRanking";
			var log = new System.Text.StringBuilder();
			Application.logMessageReceived += (t, s, ty) => { if (ty == LogType.Exception) log.AppendLine("EXC " + t + s.Split('\n').FirstOrDefault()); };
			using var game = new Game();
			game.Load(scene);
			for (int i = 0; i < 20; i++) { game.Until(() => false, 20); log.AppendLine(string.Join(" | ", UnityEngine.Object.FindObjectsOfType<SceneBase>().Select(Top))); }
			log.AppendLine(string.Join(",", UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => l.name + "=" + l.text)));
			System.IO.File.WriteAllText("/tmp/raidw/scratch.txt", log.ToString());
		}
	}
}
