using UnityEngine;

namespace Dalledex.Battle {
	// ======================================================================
	/// <summary>
	/// Marker on a boss's current weak point; it goes away once its owner is defeated.
	/// </summary>
    public class BattleWeakPoint : MonoBehaviour {
		private Dalledex.Engine.PLBtlUnit _ownerUnit = null;
		
		public Dalledex.Engine.PLBtlUnit OwnerUnit {
			set { _ownerUnit = value; }
		}
		
		// 更新.
		private void Update() {
			if (_ownerUnit == null || _ownerUnit.IsDefeated) {
				gameObject.SetActive(false);
			}
		}
	}
}
