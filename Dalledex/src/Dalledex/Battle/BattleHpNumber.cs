/*
 * Pops a number as a row of digit sprites. Start splits Value into decimal digits. Update then
 * spawns one BattleHpDigit child every 0.05 seconds, ones digit first, and lays them out right to
 * left. The object destroys itself once every digit has been spawned and all the children have
 * gone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleHpNumber : MonoBehaviour {
		/// <summary>
		/// Used as the number base, 10, not as a limit on length.
		/// </summary>
		private const int MaxLength = 10;
		
		//-------------------------------------------------------------------
		// Types.
		//-------------------------------------------------------------------
		public enum Types {
			// ダメージ.
			Strong = 0,
			/// <summary>
			/// Each value is an offset into the digit sprite list, and each style takes a block of
			/// 10 sprites. Recover has the same value as Normal, so it uses the same sprites.
			/// </summary>
			Normal = 10,
			Weak = 20,

			// 回復.
			Recover = 10,
		}
		
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private GameObject _prefab = null;
		[SerializeField]
		private int _number = 0;
		[SerializeField]
		private float _width = 0.3f;
		
		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private Types _type = Types.Normal;
		private List<int> _digits = new List<int>();
		private int _digitAt = 0;
		private float _worktime = 0f;
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public int Value {
			get { return _number; }
			set { _number = value; }
		}
		
		public Types Type {
			get { return _type; }
			set { _type = value; }
		}

		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			// Collects digits from least significant, so 305 gives 5, 0, 3. Zero or a negative
			// value skips the loop.
			for (int n = _number; n > 0; n /= MaxLength) {
				_digits.Add(n % MaxLength);
			}
			
			// Zero or a negative value shows a single 0.
			if (_digits.Count <= 0) {
				_digits.Add(0);
			}
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			// Digits remove themselves after their animation. This object waits until they have
			// all gone.
			if (_digitAt >= _digits.Count && transform.childCount <= 0) {
				Destroy(gameObject);
			}
			
			_worktime += Director.DeltaTime;
			// A loop rather than an if, so a long frame spawns every digit that is due.
			while (_worktime >= 0.05f && _digitAt < _digits.Count) {
				GameObject go = Instantiate(_prefab) as GameObject;
				BattleHpDigit digit = go.GetComponent<BattleHpDigit>();
				
				// For example, Weak with digit 7 selects sprite 27.
				digit.Number = (int)_type + _digits[_digitAt];
				go.transform.parent = transform;
				go.layer = gameObject.layer;
				// x = width × count / 2 − width × index. With 3 digits and width 0.3, the ones
				// digit goes at 0.45, then 0.15, then −0.15. Each later digit is also 0.01 nearer
				// in z.
				go.transform.localPosition = new Vector3(_width * _digits.Count * 0.5f - _width * _digitAt, 0f, _digitAt * -0.01f);
				go.transform.localScale = Vector3.one;
				
				_worktime -= 0.05f;
				++_digitAt;
			}
		}
	}
}
