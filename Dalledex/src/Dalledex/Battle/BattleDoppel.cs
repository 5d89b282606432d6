/*
 * Draws a copy of a battle unit's sprite on top of that unit. Setting Unit reparents this object
 * under the unit's image object and caches the image's SpriteRenderer. Each frame, Update copies
 * the unit's current sprite onto this object's own renderer. The Type decides how long the copy
 * lives: a Chain copy lasts while the unit is in a chain, and any other type removes itself five
 * seconds after its first update.
 */
using UnityEngine;

// -------------------------------------------------------------------------------
// 分身君.
//
// -------------------------------------------------------------------------------

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleDoppel : MonoBehaviour {
		//-------------------------------------------------------------------
		// Types.
		//-------------------------------------------------------------------
		public enum Types {
			/// <summary>
			/// Lifetime follows the unit's IsInTheChain flag.
			/// </summary>
			Chain,
			/// <summary>
			/// Lifetime is a fixed five-second timer.
			/// </summary>
			BossEnter,
		}

		//-------------------------------------------------------------------
		// Serialize fields
		//-------------------------------------------------------------------
		[SerializeField]
		private Dalledex.Engine.PLBtlUnit _unit = null;
		/// <summary>
		/// Receives the unit's sprite every frame.
		/// </summary>
		[SerializeField]
		private SpriteRenderer _selfRenderer = null;

		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private Types _type = Types.Chain;
		/// <summary>
		/// For Chain, this becomes true once the unit is seen in the chain. For other types, it
		/// marks that the timed Destroy has been scheduled.
		/// </summary>
		private bool _isStart = false;
		/// <summary>
		/// Filled only by the Unit setter. While it is null, Update does nothing.
		/// </summary>
		private SpriteRenderer _unitRenderer = null;
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public Dalledex.Engine.PLBtlUnit Unit {
			get { return _unit; }
			set {
				_unit = value;
				
				// Clearing the unit leaves the parent and the cached renderer as they were. Update
				// then stops at its first check.
				if (_unit == null) {
					return;
				}
				
				GameObject go = _unit.ImageObject;
				// Without an image object, nothing is reparented and _unitRenderer keeps its
				// previous value. It is still null on a first assignment, so the copy stays idle.
				if (go == null) {
					return;
				}
				
				transform.parent = go.transform;
				// Same x and y as the image, with a local z offset of -20.
				transform.localPosition = new Vector3(0f, 0f ,-20f);
				transform.localEulerAngles = Vector3.zero;
				transform.localScale = Vector3.one;
			
				_unitRenderer = go.GetComponent<SpriteRenderer>();
			}
		}
		
		/// <summary>
		/// Write-only. Set it before the first Update, because the type chosen then decides the
		/// lifetime.
		/// </summary>
		public Types Type { set { _type = value; } }
		
		//-------------------------------------------------------------------
		// public.
		//-------------------------------------------------------------------
		// 更新.
		// Update is called once per frame
		private void Update() {
			if (_unit == null) {
				return;
			}
			
			if (_selfRenderer == null) {
				return;
			}
			
			if (_unitRenderer == null) {
				return;
			}

			if (_type == Types.Chain) {
				if (!_isStart) {
					// Waits until the unit enters a chain. Until then it returns early, so no
					// sprite is copied.
					_isStart = _unit.IsInTheChain;
					return;
				}
				
				// Once started, leaving the chain removes the copy. Destroy is deferred to the end
				// of the frame, so the sprite copy below still runs once.
				if (_unit.IsInTheChain == false) {
					Destroy(gameObject);
				}
			} else {
				if (!_isStart) {
					// Scheduled only once, because _isStart is set before the delayed Destroy is
					// queued.
					_isStart = true;
					// しばらくしたら消滅.
					Destroy(gameObject, 5f);
				}
			}

			// 更新.
			_selfRenderer.sprite = _unitRenderer.sprite;
		}
	}

}
