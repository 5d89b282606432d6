namespace Dalledex.Sortie
{
	/// <summary>
	/// Navigator texts of the helper-select tutorial; each value's name is its localisation key.
	/// </summary>
	public static class NaviAssist
	{
		public enum NaviAssistMessageTextID
		{
			TutorialAssist00,
			TutorialAssist01,
		}
	}
}
