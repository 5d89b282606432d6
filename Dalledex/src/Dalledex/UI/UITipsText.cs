/*
 * Cycles a label through localized tips whose keys come from _format. Refresh counts the tips, and
 * Update advances to the next one every 5 units of Director.RealTime.
 */
using UnityEngine;

namespace Dalledex.UI
{
	public class UITipsText : MonoBehaviour
	{
		[SerializeField]
		private UILabel _label;
		[SerializeField]
		private string _format = "TIPS_{0:00}";

		private int _index = 0;
		private int _count = 0;

		/// <summary>
		/// Starting at MaxValue makes the first Update show a tip at once.
		/// </summary>
		private float _timer = float.MaxValue;

		public void Refresh()
		{
			_count = 0;
			while (_count < 99)
			{
				string key = string.Format(_format, 1 + _count);
				string text = GameData.GetLocalizedText(key, string.Empty);
				// A lookup that returns the key itself marks the first missing tip, so only an
				// unbroken run starting at 1 is counted.
				if (text == key)
				{ // No key
					break;
				}
				_count++;
			}
			_index = Random.Range(0, _count);
		}

		private void Awake()
		{
			Refresh();
		}
		private void Update()
		{
			if (_count <= 0) // Text not found
			{
				return;
			}
			_timer += Director.RealTime;
			if (_timer >= 5)
			{
				_timer = 0;
				_index++;
				_index %= _count;
				string key = string.Format(_format, 1 + _index);
				string text = GameData.GetLocalizedText(key, string.Empty);
				_label.text = text;
			}
		}
	}
}
