/*
 * Runs an item on the field that is picked up by touching it. Start picks an idle animation by
 * type, and for potion, huge and guard it attaches an effect under the item. OnTriggerStay2D finds
 * the battle unit behind the touching collider and checks that it is a party unit or a ball. It
 * then applies the item's effect through that unit and BattleController and pushes a state that
 * raises _killSignal. Update runs the state and destroys the item once the signal is raised, and
 * _isEnabled limits the pickup to one contact.
 */
using UnityEngine;

// -------------------------------------------------------------------------------
// アイテム.
//
// -------------------------------------------------------------------------------

namespace Dalledex.Battle {
    // ======================================================================
    public class BattleGoods : MonoBehaviour {
		//-------------------------------------------------------------------
		// Types.
		//-------------------------------------------------------------------
		public enum Types {
			/// <summary>
			/// None gets no idle animation or effect, and it is consumed on contact without any
			/// effect.
			/// </summary>
			None,
			CoinS,
			CoinL,
			Potion,
			Huge,
			Guard,
		}
		
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private Types _type = Types.None;
		
		/// <summary>
		/// Passed to BattleController to identify which spawned item was taken.
		/// </summary>
		[SerializeField]
		private int _spawnIndex = 0;

		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private Dalledex.Engine.AssetsController _assetsPool = null;
		/// <summary>
		/// Raised by either delay state. Update destroys the item in the same frame.
		/// </summary>
		private bool _killSignal = false;
		private Dalledex.Engine.PLBtlUnit _target = null;
        /// <summary>
        /// Cleared at the end of every pickup, so later trigger frames return immediately.
        /// </summary>
        private bool _isEnabled = true;
		StateStack _stateStack = new StateStack();
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public Types Type {
			get { return _type; }
			set { _type = value; }
		}

		public int SpawnIndex {
			get { return _spawnIndex; }
			set { _spawnIndex = value; }
		}

		public Dalledex.Engine.AssetsController AssetsPool {
			get { return _assetsPool; }
			set { _assetsPool = value; }
		}
		
		private StateStack State { get { return _stateStack; } }

		//-------------------------------------------------------------------
		// Private methods.
		//-------------------------------------------------------------------
		private void Start() {
			Animator animator = GetComponent<Animator>();
			// Stays empty for both coin types, so coins get no effect under the item.
			string ssaName = string.Empty;
			switch (_type) {
			case Types.CoinS:
				animator.SetTrigger("CoinIdle");
				break;
			case Types.CoinL:
				animator.SetTrigger("CoinIdle");
				transform.localScale = new Vector3(1.5f, 1.5f, 1f);
				break;
			case Types.Potion:
				animator.SetTrigger("PotionIdle");
				ssaName = "SEF_itemget_healing_d";
				break;
			case Types.Huge:
				animator.SetTrigger("HugeIdle");
				ssaName = "SEF_itemget_big_d";
				break;
			case Types.Guard:
				animator.SetTrigger("GuardIdle");
				ssaName = "SEF_itemget_armor_d";
				break;
			}

			// Without an assets pool, or without an effect name, Start stops after choosing the
			// animation.
			if (_assetsPool == null) {
				return;
			}
			
			if (string.IsNullOrEmpty(ssaName)) {
				return;
			}

			// トレイ？.
			SojournSSA tray = SojournSSA.Factory(_assetsPool, ssaName, null);
			if (tray != null) {
				GameObject go = tray.gameObject;
				Vector3 pos = go.transform.localPosition;
				// The effect's own local z plus 0.1 is kept after reparenting under the item.
				pos.z += 0.1f;
				go.transform.parent = transform;
				go.transform.localPosition = pos;
				go.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
				tray.PlayTimes = 0;
			}
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			State.Update();
			
			if (_killSignal) {
				Destroy(gameObject);
			}
		}

		// 当たり判定に入った.
		private void OnTriggerStay2D(Collider2D coll) {
            // OnTriggerStay2D fires every frame while the colliders overlap. This flag makes the
            // pickup happen once.
            if (!_isEnabled)
            {
                return;
            }

			GameObject go = coll.gameObject;
			GameObject target = go;
			
			Dalledex.Engine.PLCmdIntersect cmd = go.GetComponent<Dalledex.Engine.PLCmdIntersect>();
			
			_target = null;
			// There are two routes to a unit: from a unit's collision node, walk up to its
			// PLBtlUnit; or from a command object, take its owner's Spawner.
			if (go.name == Dalledex.Engine.PLObjUnit.CollisionNode) {
				target = GameHelper.UpstreamObjectWithBehaviourType(go, typeof(Dalledex.Engine.PLBtlUnit));
				if (target == null) {
					return;
				}
				_target = target.GetComponent<Dalledex.Engine.PLBtlUnit>();
			}
			else if (cmd != null) {
				_target = cmd.OwnerUnit.Spawner as Dalledex.Engine.PLBtlUnit;
				target = _target.gameObject;
			}

			if (_target == null) {
				return;
			}

			
			// Only party units and balls can take items.
			if (!_target.IsPartyUnit && !_target.IsBall) {
				return;
			}
			
			if (!_target.IsBall) {
				// A huge item touched by a unit that is neither its own spawner nor a child grows
				// that unit at once. In every other case the effect goes to the unit's spawner.
				if (_type == Types.Huge && _target != _target.Spawner && !_target.IsChild) {
					Director.SoundManager.Play("se_item_growth", 1f);
					_target.ApplyPause(0.75f);
					_target.IsHuge = true;
				}
				else {
					_target = _target.Spawner as Dalledex.Engine.PLBtlUnit;
				}
			}

			
			BattleController controller = SingletonBase<BattleController>.Instance;
			// Pickup effects are anchored on the unit's Center_scale object if it has one,
			// otherwise on the touched object.
			GameObject locator = _target.FindObject("Center_scale");
			if (locator == null) {
				locator = target;
			}
			
			if (_type == Types.CoinS) {
				OneShotSSA oneshot = OneShotSSA.Factory(_assetsPool, "sef_itemget_coin", null, true);
				if (oneshot != null) {
					oneshot.transform.parent = transform;
					oneshot.transform.localPosition = Vector3.zero;
					oneshot.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
					oneshot.transform.parent = null;
					oneshot.Layer = GameHelper.GoodsLayer;
					oneshot.ExitCallback = delegate() {
						return false;
					};
				}
				
				Director.SoundManager.Play("se_itemget", 1f);
				
				// The coin is credited to the spawner of the unit that picked it up.
				controller.ApplyGetSmallCoin(_spawnIndex, _target.Spawner as Dalledex.Engine.PLBtlUnit);
				State.Push(StateDelay_);
				// With the timer at 0, the first StateDelay_ call takes it below zero. The item is
				// then destroyed in that same Update.
				State.Timer = 0f;
                _isEnabled = false;
			}
			else if (_type == Types.CoinL) {
				OneShotSSA oneshot = OneShotSSA.Factory(_assetsPool, "sef_itemget_coin", null, true);
				if (oneshot != null) {
					oneshot.transform.parent = transform;
					oneshot.transform.localPosition = Vector3.zero;
					oneshot.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
					oneshot.transform.parent = null;
					oneshot.Layer = GameHelper.GoodsLayer;
					oneshot.ExitCallback = delegate() {
						return false;
					};
				}
				
				Director.SoundManager.Play("se_itemget", 1f);

				controller.ApplyGetBigCoin(_spawnIndex, _target.Spawner as Dalledex.Engine.PLBtlUnit);
                State.Push(StateDelay_);
				State.Timer = 0f;
                _isEnabled = false;
			}
			else if (_type == Types.Potion) {
				Director.SoundManager.Play("SE_item_growth", 1f);
				
				InstantiateSSA_("sef_itemget_healing", locator);
				_target.ApplyPause(0.75f);
				// The popped number is the missing HP before the full heal. For example, HpMax 100
				// and Hp 40 pops 60, then HP is restored to HpMax.
				controller.ApplyPopHpNumber(_target.transform.position, BattleHpNumber.Types.Normal, _target.HpMax - _target.Hp);
				_target.ApplyRecovery(_target.HpMax);
				_target.ApplyChangeNaviType(Dalledex.Engine.PLBtlUnit.NaviTypes.Heal);

				controller.ApplyItemUse(_spawnIndex);
                State.Push(StateDelay_);
                _isEnabled = false;
			}
			else if (_type == Types.Huge) {
				InstantiateSSA_("sef_itemget_big", locator);
				// IsHuge may already have been set by the immediate growth above, and in that case
				// the item just expires.
				if (!_target.IsHuge) {
					// StateHuge_ applies the growth on its first frame and raises the kill signal
					// after 0.5 seconds.
					State.Push(StateHuge_);
				}
				else {
                    State.Push(StateDelay_);
                    _isEnabled = false;
				}
				
				controller.ApplyItemUse(_spawnIndex);
			}
			else if (_type == Types.Guard) {
				Director.SoundManager.Play("se_item_invincible", 1f);
				InstantiateSSA_("sef_itemget_armor", locator);
				// Guard is applied only if the unit is not already guarded, but the item is used
				// up either way.
				if (!_target.IsGuard) {
					_target.ApplyPause(0.75f);
					_target.ApplyGuard(true);
					_target.ApplyChangeNaviType(Dalledex.Engine.PLBtlUnit.NaviTypes.Wall);
				}
				
                State.Push(StateDelay_);
                _isEnabled = false;
				
				controller.ApplyItemUse(_spawnIndex);
			}

            // Cleared after every branch, including None and Huge, so no item can be picked up
            // twice.
            _isEnabled = false;
		}
		
		/// <summary>
		/// Positions the one-shot effect at the locator, then unparents it so it stays there after
		/// the item is destroyed. Returns null if the factory gives none.
		/// </summary>
		private OneShotSSA InstantiateSSA_(string assetName, GameObject locator) {
			OneShotSSA oneshot = OneShotSSA.Factory(_assetsPool, assetName, null, true);
			if (oneshot == null) {
				return null;
			}
			
			oneshot.transform.parent = locator.transform;
			oneshot.transform.localPosition = Vector3.zero;
			oneshot.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
			oneshot.transform.parent = null;
			oneshot.Layer = GameHelper.GoodsLayer;
			oneshot.ExitCallback = delegate() {
				return false;
			};
			
			return oneshot;
		}
		
        private StateStack.Result StateDelay_()
        {
			StateStack.Result result = StateStack.Result.Yield;
			// Counts the timer down each frame. Once it reaches zero or less, the kill signal is
			// raised.
			State.Timer -= Director.DeltaTime;
            if (State.Timer <= 0f)
            {
                _killSignal = true;
            }
			return result;
        }

		private StateStack.Result StateHuge_() {
			StateStack.Result result = StateStack.Result.Yield;
			// Does nothing once the timer reaches 0.75. The kill signal is normally raised first,
			// at 0.5.
			if (State.Timer >= 0.75f) {
				return result;
			}
			
			// The growth, pause and navigation change are applied only on the state's first frame.
			if (State.Begin) {
				Director.SoundManager.Play("se_item_growth", 1f);
				_target.ApplyPause(0.75f);
				_target.ApplyHuge(true);
				_target.ApplyChangeNaviType(Dalledex.Engine.PLBtlUnit.NaviTypes.Huge);
			}
			
			State.Timer += Director.DeltaTime;
			if (State.Timer >= 0.5f) {
				_killSignal = true;
			}
			
			return result;
		}
    }
}
