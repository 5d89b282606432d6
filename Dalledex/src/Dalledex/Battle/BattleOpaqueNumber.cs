using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中の獲得数表示 (coins, experience items, drops)
	 */
	public class BattleOpaqueNumber : MonoBehaviour
	{
		[SerializeField] SimpleNumber _number = null;

		// Set every frame by the scene; the digits only relayout when the value changes.
		public int Value
		{
			set
			{
				if (_number != null)
				{
					_number.Value = value;
				}
			}
		}
	}
}
