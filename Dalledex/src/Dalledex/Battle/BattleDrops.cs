/*
 * Runs a dropped pickup (coin, experience, monster drop or treasure) through a stack of states. It
 * waits a staggered delay, pops up with an impulse, bounces, flies to its HUD icon, reports the
 * pickup to BattleController, and then destroys itself. States are pushed in Start in reverse
 * order of running, and each state Pulls itself to move on to the one below. OnCollisionEnter2D
 * and StateBound_ share the _landing flag: the collision sets it and the bounce state consumes it.
 */
using UnityEngine;
using System.Collections.Generic;

// -------------------------------------------------------------------------------
// Drops.
//
// -------------------------------------------------------------------------------
namespace Dalledex.Battle {
	// ======================================================================
    public class BattleDrops : MonoBehaviour {
		//-------------------------------------------------------------------
		// Types.
		//-------------------------------------------------------------------
		public enum Types {
			/// <summary>
			/// The enum value indexes _sprites, so the sprite list must follow this order.
			/// </summary>
			Coin,
			Expr,
			Monster,
			Treasure,
		}

		//-------------------------------------------------------------------
		// Serialize fields
		//-------------------------------------------------------------------
		[SerializeField]
		private Types _type = Types.Coin;
		
		/// <summary>
		/// Read by the counting state. Coin applies it and then zeroes it.
		/// </summary>
		[SerializeField]
		private int _value = 0;

		/// <summary>
		/// Sets the drop's delay stagger and, for coin and experience, which side it is thrown to.
		/// </summary>
		[SerializeField]
		private int _index = 0;

		[SerializeField]
		private List<Sprite> _sprites = new List<Sprite>();

		[SerializeField]
		private GameObject _spriteObj = null;
		
		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private const float BallBouncy = 30f;
		private const float DefaultColliderSize = 0.125f;
		private const float SizeMax = 2f;
		/// <summary>
		/// Delay step per index. For example, index 3 waits 0.15 seconds.
		/// </summary>
		private const float DropDelayTime = 0.05f;
		
		private BattleController _controller = null;
		/// <summary>
		/// Set on a landing contact and cleared by StateBound_ after applying the rebound.
		/// </summary>
		private bool _landing = false;
		/// <summary>
		/// Position at the previous bound frame. The difference from the current position gives the
		/// motion used for the rebound.
		/// </summary>
		private Vector3 _oldposition = Vector3.zero;
		private GameObject _target = null;
		/// <summary>
		/// Start and end of the flight to the icon. The end point is recomputed every frame.
		/// </summary>
		private Vector3 _p0 = Vector3.zero;
		private Vector3 _p1 = Vector3.zero;
		private CircleCollider2D _collider = null;
		private int _boundCount = 0;
		private float _delayTime = 0f;

		private StateStack _stateStack = new StateStack();
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public Types Type {
			get { return _type; }
			set {
				_type = value;
                // Needs _spriteObj assigned and a _sprites entry for every enum value.
                _spriteObj.GetComponent<SpriteRenderer> ().sprite = _sprites[(int)_type];
			}
		}
		
		public int Value {
			get { return _value; }
			set { _value = value; }
		}

		public int Index {
			get { return _index; }
			set { _index = value; }
		}
		
		private StateStack State { get { return _stateStack; } }

		//-------------------------------------------------------------------
		// public.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			_controller = SingletonBase<BattleController>.Instance;
			// Re-assigns the current value so the sprite matches the type set in the inspector.
			Type = _type;

			_oldposition = transform.position;
			// Starts at double size. StateBound_ shrinks it back toward 1.
			transform.localScale = new Vector3(2f, 2f, 2f);
			// Gravity is off so the drop stays put during the delay. StateDelay_ switches it on at
			// 0.5.
			rigidbody2D.gravityScale = 0f;

			_collider = transform.GetComponent<CircleCollider2D>();
			_collider.radius = DefaultColliderSize;

            if (Type == Types.Coin)
            {
                // The coin's sprite child is shown at a fifth of its size.
                _spriteObj.transform.localScale /= 5;
            }

            // Hidden until the delay has passed.
            _spriteObj.GetComponent<SpriteRenderer>().enabled = false;
			
			// For example, index 4 gives 4 × 0.05 = 0.2 seconds.
			_delayTime = DropDelayTime * _index;

			// ステートを積む.
			State.Push(StateFinish_ );
			// Order of running, top first: Delay, Bound, Inhale, Count, Finish.
			State.Push(StateCount_);
			State.Push(StateInhale_);
			State.Push(StateBound_);
			State.Push(StateDelay_);
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			State.Update();
		}
		
		protected virtual void OnCollisionEnter2D(Collision2D coll) {
			// Ignores further contacts until the bounce state has consumed the current landing.
			if (_landing) { return; }
			if (coll.gameObject.layer != GameHelper.FieldLayer) {
				return;
			}
			
			
			// 着地.
			foreach (ContactPoint2D contact in coll.contacts) {
	            // A contact normal pointing up means the drop is resting on top of a field
	            // surface.
	            if (contact.normal.y > 0f) {
					_landing = true;
				}
			}
		}
		
		private StateStack.Result StateDelay_() {
			StateStack.Result result = StateStack.Result.Yield;
			// The timer grows by DeltaTime at the end of each call. Once it passes _delayTime, the
			// drop is shown and launched.
			if (_delayTime < State.Timer) {
					_spriteObj.GetComponent<SpriteRenderer>().enabled = true;
				rigidbody2D.gravityScale = 0.5f;
				Vector2 force = Vector2.zero;
				
				// Monster and treasure drops go straight up and spawn a drop effect. Coins and
				// experience are thrown sideways.
				if (Type == Types.Monster || Type == Types.Treasure) {
					force = new Vector2(0f, MathHelper.GenRand(4f, 5f));
					OneShotSSA oneshot = OneShotSSA.Factory(SingletonBase<Dalledex.Engine.AssetsController>.Instance.GetSSAPrefab("SEF_drop"));
					// Parented only to take this position and scale, then unparented so the effect
					// stays in place while the drop moves.
					oneshot.transform.parent = transform;
					oneshot.PlayTimes = 1;
					oneshot.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
					oneshot.transform.localPosition = Vector3.zero;
					oneshot.transform.parent = null;
				    
				}
				else {
					// Dividing by the step gives back the index. Even indexes go left and odd ones
					// go right; for example, index 2 gives 0.1 / 0.05 = 2, so left.
					if ((_delayTime / DropDelayTime) % 2f == 0f) {
						force = new Vector2(MathHelper.GenRand(-3f, 0f), MathHelper.GenRand(2f, 3f));
					}
					else {
						force = new Vector2(MathHelper.GenRand(0f, 3f), MathHelper.GenRand(2f, 3f));
					}
				}
				
				rigidbody2D.AddForce(force, ForceMode2D.Impulse);

                // 音.
                if (Type == Types.Coin || Type == Types.Expr) {
					Director.SoundManager.Play("SE_itempop", 1f);
				}
				else {
					Director.SoundManager.Play("SE_itempop", 1f);
				}
				
				// Pulled after the launch. The timer below is still advanced this frame.
				State.Pull();
			}
			State.Timer += Director.DeltaTime;
			return result;
		}
		
		private StateStack.Result StateBound_() {
			StateStack.Result result = StateStack.Result.Yield;
			if (_landing) {
				// The x term continues the horizontal motion, and the y term reverses the vertical
				// one. For example, falling 0.1 in a frame gives an upward impulse of 0.1 × 30 =
				// 3.
				Vector2 vec = new Vector2(-(_oldposition.x - transform.position.x) * BallBouncy,
				                          (_oldposition.y - transform.position.y) * BallBouncy);
				rigidbody2D.AddForce(vec, ForceMode2D.Impulse);
				_landing = false;
				_boundCount ++;
			}
			
			// Shrinks by 0.01 per frame until the scale reaches 1. From 2, that takes about 100
			// frames, so the speed depends on frame rate.
			if (transform.localScale.x > 1f) {
				float size = transform.localScale.x - 0.01f;
				transform.localScale = new Vector3(size, size, size);
			}
			
			// Leaves the bounce state after three bounces or two seconds, whichever comes first.
			if (_boundCount == 3 || State.Timer > 2f) {
				State.Pull();
			}
			
			// Stored after the rebound is computed, so the next frame measures only one frame of
			// motion.
			_oldposition = transform.position;
			State.Timer += Director.DeltaTime;
			return result;
		}
		
		private StateStack.Result StateInhale_() {
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {

				// The physics body is frozen and the collider is disabled, so physics does not
				// fight the scripted flight.
				rigidbody2D.isKinematic = true;
				GetComponent<Collider2D>().enabled = false;
				
				BattleController.ObjectIndex index = BattleController.ObjectIndex.Invalid;
                if (_type == Types.Coin) {
					index = BattleController.ObjectIndex.CoinIcon;
				}
				else if (_type == Types.Expr) {
					index = BattleController.ObjectIndex.ExprIcon;
				}
				else if (_type == Types.Monster) {
					index = BattleController.ObjectIndex.DropIcon;
				}
				else if (_type == Types.Treasure) {
					index = BattleController.ObjectIndex.TreasureIcon;
				}
				
				// None of the four types maps to Invalid. This guard only skips the flight if a
				// new type has no icon.
				if (index == BattleController.ObjectIndex.Invalid) {
					State.Pull();
					return result;
				}
				
				_target = _controller.ObjectAt(index);
				_p0 = transform.position;
			}

			// Advances three times faster than real time and is clamped at 1, so the flight takes
			// about a third of a second.
			float t = Mathf.Clamp01(State.Timer + Director.DeltaTime * 3f);
			State.Timer = t;
			// The icon's position is converted into field coordinates every frame, so the drop
			// follows the icon if it moves.
			_p1 = _controller.StateToFieldPoint(_target.transform.position);
			transform.position = Vector3.Lerp(_p0, _p1, t);
			if (t >= 1f) {
				State.Pull();
			}

			return result;
		}
		
		private StateStack.Result StateCount_() {
			StateStack.Result result = StateStack.Result.Yield;
            if (_type == Types.Coin)
            {
				// A coin's value is applied once and then zeroed, so the check below pulls on the
				// same frame.
				_controller.ApplyGetCoin(_value, null);
				_value = 0;
			}
			else if (_type == Types.Expr) {
				_controller.ApplyGetExpItem();
			}
			else if (_type == Types.Monster) {
				_controller.ApplyGetDropItem();
			}
			else if (_type == Types.Treasure) {
				_controller.ApplyGetTreasure();
			}
			
			// The state is pulled only when _value is zero or less. This call is the only one that
			// returns Continue instead of Yield.
			if (_value <= 0) {
				State.Pull();
				result = StateStack.Result.Continue;
			}
			return result;
		}
		
		private StateStack.Result StateFinish_() {
			StateStack.Result result = StateStack.Result.Yield;
	        // Destroy takes effect at the end of the frame. This state is never pulled.
	        Destroy(gameObject);
			return result;
		}
	}

}
