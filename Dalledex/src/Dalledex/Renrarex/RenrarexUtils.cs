namespace Dalledex.Renrarex {
	/// <summary>
	/// Gacha helpers: the monster rarity steps (star counts) that pick the draw effects and jingles.
	/// </summary>
	public static class RenrarexUtils {
		public static class MonsterRarity {
			public const long N = 1, R = 2, SR = 3, SSR = 4, UR = 5, LR = 6, Z = 7;
			public const long Pickup = SR, Ouka = SSR, Challenger = UR;
		}
	}
}
