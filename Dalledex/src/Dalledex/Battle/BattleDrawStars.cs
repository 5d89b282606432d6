/*
 * Draws a row of pulsing stars between two points. At Start it instantiates _count star prefabs as
 * children of this object. Each frame it places them evenly along the line from SrcPosition to
 * DstPosition. Each star's opacity comes from a curve, sampled by a one-second looping timer that
 * is offset per star, so a wave of brightness runs along the row.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleDrawStars : MonoBehaviour {
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public Vector3 SrcPosition { set {
			// Both endpoints are forced to z = 1, so every star sits at the same local depth. The
			// value parameter is a copy, so the caller's vector is unchanged.
			value.z = 1f;
			_srcPosition = value;
		} }

		public Vector3 DstPosition { set {
			value.z = 1f;
			_dstPosition = value;
		} }

		public Vector3 Scale { set { _scale = value; } }

		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			// The stars are created once. Update indexes _stars up to _count, so the list and
			// _count must stay the same size.
			for (int i = 0; i < _count; ++i) {
				GameObject star = Instantiate(_starPrefab) as GameObject;
				_stars.Add(star.GetComponent<BattleDrawStar>());
				
				// Parented so that the localPosition set in Update is relative to this object. The
				// star also takes this object's layer so the same camera renders it.
				star.transform.parent = transform;
				star.gameObject.layer = gameObject.layer;
			}
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			_timer += Director.DeltaTime;
			// Wraps the timer into [0, 1), so the pulse loops every second.
			_timer = Mathf.Repeat(_timer, 1f);
			
			for (int i = 0; i < _count; ++i) {
				BattleDrawStar star = _stars[i];
				// The fraction is (1 + i) / (_count + 2). With 6 stars this gives 1/8 for i = 0 up
				// to 6/8 for i = 5. Neither endpoint gets a star, and the gap before dst is twice
				// the others.
				Vector3 pos = Vector3.Lerp(_srcPosition, _dstPosition, (1f + i) / ((1f + _count) + 1f));
				// Each star is 0.1 ahead of the previous one in phase. For example, with timer
				// 0.95, star 1 samples 0.05.
				float x = Mathf.Repeat(0.1f * i + _timer, 1f);
				float opacity = _opacityCurve.Evaluate(x);
				
				star.gameObject.transform.localPosition = pos;
				star.gameObject.transform.localScale = _scale;
				star.Opacity = _opacityCurve.Evaluate(x);
			}
		}

		public void SetPosition(Vector3 src, Vector3 dst) {
			SrcPosition = src;
			DstPosition = dst;
		}
		
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private GameObject _starPrefab = null;
		
		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private float _timer = 0;
		/// <summary>
		/// Sampled over [0, 1), so define the curve over that range.
		/// </summary>
		[SerializeField]
		private AnimationCurve _opacityCurve = new AnimationCurve();
		private List<BattleDrawStar> _stars = new List<BattleDrawStar>();
		/// <summary>
		/// Not serialized, so the star count is fixed at 6.
		/// </summary>
		private int _count = 6;
		private Vector3 _srcPosition = Vector3.zero;
		private Vector3 _dstPosition = Vector3.zero;
		private Vector3 _scale = Vector3.one;

	}
}
