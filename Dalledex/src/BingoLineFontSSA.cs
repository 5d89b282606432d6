/*
 * Spawns the SEF_bingo_line_font animation from a resource cache as a UI-layer child of this
 * object, copying this object's scale and setting a draw queue offset. Update watches the current
 * frame, and while it is at the loop frame or one past it, AnimationPlay is called again with the
 * end frame. SetNaviIconEnd makes the same call on demand. A repeat start call only moves the
 * existing instance and changes its draw offset, and DestroyNaviIcon removes it.
 */
using UnityEngine;

public class BingoLineFontSSA : MonoBehaviour {

	private SojournSSA _naviSSA;
	private Script_SpriteStudio_PartsRoot _naviSSPR;
	private Script_SpriteStudio_DrawManagerView _naviDMV;

	/// <summary>
	/// Both the loop trigger and the end frame passed to AnimationPlay are 59.
	/// </summary>
	private int _naviLoopFrame = 59;
	private int _naviEndFrame = 59;

	private bool isPlay = false;

	private void Update() {
		if( _naviDMV != null ) {
			// The window spans the loop frame and the next one, 59 and 60, so a jump from 58
			// straight to 60 still triggers the call.
			if(( _naviSSPR.FrameNoNow >= _naviLoopFrame )&&( _naviSSPR.FrameNoNow <= _naviLoopFrame+1 )) {
				_naviSSPR.AnimationPlay(0, 0, _naviEndFrame, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
			}
		}
	}

	public void	SetBingoLineFontSSAStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		// Only the first call builds the animation; later calls reuse it.
		if( _naviSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_line_font", typeof(GameObject)) as GameObject;
            
			if( obj != null ) {
				_naviSSA = SojournSSA.Factory(obj, null, true);
				if( _naviSSA != null ) {
					_naviSSA.transform.parent = transform;
					_naviSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_naviSSA.transform.localPosition = pos;
					_naviSSA.transform.localScale = gameObject.transform.localScale;

					_naviSSPR = _naviSSA.SSRoot;

					_naviDMV = _naviSSA.SSView;
					_naviDMV.OffsetDrawQueue = drawOfs;

					// PlayTimes is 1; any repetition comes from the AnimationPlay call in Update.
					_naviSSA.PlayTimes = 1;
				}
			}
		}
		else {
			_naviSSA.transform.localPosition = pos;
			_naviDMV.OffsetDrawQueue = drawOfs;
		}
	}

	public void	SetNaviIconEnd() {
		// Returns quietly if no animation was created.
		if( _naviSSA == null ) { return; }
		_naviSSPR.AnimationPlay(0, 0, _naviEndFrame, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
	}

	public void DestroyNaviIcon() {
		if( _naviSSA != null ) {
			// Clearing the field lets the next start call build a fresh instance.
			GameObject.DestroyImmediate(_naviSSA.gameObject, true);
			_naviSSA = null;
		}
	}

}
