/*
 * Plays the SEF_bingo_complete_light animation under this object and, when it exits, tears it down
 * and continues the completion sequence. The exit callback calls SetCompBingoFontSSAEnd, which
 * destroys the instance and calls BingoBox on the plate's anim controller. It then starts a
 * one-second wait, after which the BingoPlate's detail control shows the completion reward icon.
 * The controller is looked up in Awake, so a BingoPlate object must exist by then.
 */
using UnityEngine;
using System.Collections;

public class CompLightSSA : MonoBehaviour {

	private OneShotSSA _complightSSA;
	private Script_SpriteStudio_DrawManagerView _complightDMV;

	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	void Awake() {
		_bingoController = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController>();
	}

	public void	SetCompLightStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		if( _complightSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_complete_light", typeof(GameObject)) as GameObject;
            
			if( obj != null ) {
				_complightSSA = SojournSSA.Factory(obj);
				if( _complightSSA != null ) {
					_complightSSA.transform.parent = transform;
					_complightSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_complightSSA.transform.localPosition = pos;
					_complightSSA.transform.localScale = gameObject.transform.localScale;
					
					_complightDMV = _complightSSA.SSView;
					_complightDMV.OffsetDrawQueue = drawOfs;
					
					_complightSSA.ExitCallback = delegate() {
						SetCompBingoFontSSAEnd();
						return false;
					};
				}
			}
		}
		else {
			_complightSSA.transform.localPosition = pos;
			_complightDMV.OffsetDrawQueue = drawOfs;
		}
	}

	public void	SetCompBingoFontSSAEnd() {

		GameObject.DestroyImmediate(_complightSSA.gameObject, true);
		// Clearing the field lets a later start call rebuild the animation.
		_complightSSA = null;

		_bingoController.BingoBox();

		// The coroutine runs on this component, so disabling this object before one second passes
		// stops it.
		StartCoroutine(SleepWait(1.0f));

	}

	IEnumerator SleepWait(float time) {
		yield return new WaitForSeconds(time);

		Dalledex.BingoGet.BingoGetDetailControl _bgc = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetDetailControl>();
		_bgc.ShowCompRewardIcon();
	}


}
