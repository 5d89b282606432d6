using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のロックオン表示
	 * The marker's look is its children: hidden ones leave the object itself running.
	 */
	public class BattleLockOnUI : MonoBehaviour
	{
		public void SetActive( bool value )
		{
			for( int i = 0; i < transform.childCount; i++ )
			{
				transform.GetChild( i ).gameObject.SetActive( value );
			}
		}

		// Shows the marker and restarts its tweens on the newly locked unit.
		public void ApplyLockOn()
		{
			SetActive( true );
			foreach( UITweener tweener in GetComponentsInChildren<UITweener>() )
			{
				tweener.ResetToBeginning();
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}

		public void ApplyLockOff()
		{
			SetActive( false );
		}
	}
}
