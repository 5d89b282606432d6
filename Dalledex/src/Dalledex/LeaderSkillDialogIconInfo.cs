using System.Text;
using UnityEngine;

namespace Dalledex
{
	/// <summary>
	/// Icon beside a leader skill on a details plate. It holds the skill's whole title and text and
	/// measures how much of the text the plate can show.
	/// </summary>
	public class LeaderSkillDialogIconInfo : MonoBehaviour
	{
		public string LeaderSkillTitleText = string.Empty;
		public string LeaderSkillText = string.Empty;
		public Vector3 IconPos;
		public int LeaderSkillMaxLine = 1;
		public int LeaderSkillMaxDispNum;
		public GameObject GoRoot;

		private bool _invalidate = true;

		public void Invalidate()
		{
			_invalidate = true;
		}

		/// <summary>
		/// Places the icon at IconPos; it shows only when the text is cut short on the plate.
		/// </summary>
		public void IconUpdate()
		{
			if (!_invalidate)
			{
				return;
			}
			_invalidate = false;
			transform.localPosition = IconPos;
			gameObject.SetActive(GetLeaderSkillTextPartNum(LeaderSkillText, LeaderSkillMaxDispNum) < LeaderSkillText.Length);
		}

		/// <summary>
		/// Number of leading characters of text that fit in LeaderSkillMaxLine lines holding dispNum
		/// characters in all; a single-byte character takes half a place, and a character that
		/// does not fit on a line starts the next one.
		/// </summary>
		public int GetLeaderSkillTextPartNum(string text, int dispNum)
		{
			int lines = Mathf.Max(LeaderSkillMaxLine, 1);
			int lineWidth = dispNum * 2 / lines;
			int line = 1;
			int width = 0;
			for (int i = 0; i < text.Length; i++)
			{
				int w = (Encoding.UTF8.GetByteCount(text.Substring(i, 1)) > 1) ? 2 : 1;
				if (width + w > lineWidth)
				{
					if (++line > lines)
					{
						return i;
					}
					width = 0;
				}
				width += w;
			}
			return text.Length;
		}
	}
}
