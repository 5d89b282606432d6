/*
 * Shows one digit of a popped number as a sprite. Number indexes _numbers, and Update puts that
 * sprite on the body's renderer. OnAnimationFinished raises a flag, and the next Update destroys
 * the object. CurrentBounds and CurrentWidth measure the sprite that Number currently selects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleHpDigit : MonoBehaviour {
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		protected GameObject _body = null;
		[SerializeField]
		protected List<Sprite> _numbers = new List<Sprite>();
		[SerializeField]
		protected bool _visible = true;

		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		protected int _number = 0;
		protected bool _finished = false;
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public bool IsVisible {
			get { return _visible; }
			set { _visible = value; }
		}
		
		public int Number {
			get { return _number; }
			set { _number = value; }
		}
		
		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		// 更新.
		// Update is called once per frame
		protected virtual void Update() {
			if (_finished) {
				// Destroy is deferred, so the rest of this Update still runs.
				Destroy(gameObject);
			}
			
			// Setting this to false deactivates the object. Its Update then stops running, so it
			// cannot turn itself back on.
			gameObject.SetActive(_visible);
			
			if (_numbers == null) {
				return;
			}
			
			// An index out of range leaves the previous sprite in place.
			if (_numbers.Count <= _number) {
				return;
			}
			
			SpriteRenderer renderer = _body.GetComponent<SpriteRenderer>();
			renderer.sprite = _numbers[_number];
			renderer.sortingOrder = 1;
		}
		
		public float CurrentWidth() {
			return CurrentBounds().size.x;
		}
		
		public Bounds CurrentBounds() {
			// An empty Bounds has zero size, so CurrentWidth returns 0 for a missing sprite.
			if (_numbers == null || _numbers.Count <= _number) {
				return new Bounds();
			}
			
			return _numbers[_number].bounds;
		}
		
		/// <summary>
		/// Only raises the flag. Destruction happens on the next Update.
		/// </summary>
		public void OnAnimationFinished() {
			_finished = true;
		}
	}
}
