// Stands in for the Unity engine: UnityEngine.Assertions.Assert (a failed assertion is logged, as in a player build).
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) => IsTrue(condition, null);
		public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed. " + message); }
		public static void IsFalse(bool condition) => IsTrue(!condition, null);
		public static void IsNotNull(object value) => IsTrue(value != null && !(value is Object o && o == null), null);
		public static void IsNull(object value) => IsTrue(value == null || (value is Object o && o == null), null);
	}
}
