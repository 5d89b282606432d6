/*
 * Holds one star sprite whose alpha is driven from outside through Opacity. Each frame, Update
 * writes the stored opacity into the renderer's alpha and keeps the RGB unchanged. Index is stored
 * but not read here.
 */
using UnityEngine;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleDrawStar : MonoBehaviour {
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public int Index {
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// Write-only. The value stays until it is set again and is applied on the next Update.
		/// </summary>
		public float Opacity {
			set { _opacity = value; }
		}
		
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private SpriteRenderer _renderer = null;
		
		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private int _index = 0;
		private float _opacity = 1f;

		//-------------------------------------------------------------------
		// public.
		//-------------------------------------------------------------------
		// 更新.
		// Update is called once per frame
		private void Update() {
			// Color is a struct, so it is read, changed and assigned back. Setting color.a on the
			// property directly would change only a temporary copy.
			Color color = _renderer.color;
			color.a = _opacity;
			_renderer.color = color;
		}
	}
}
