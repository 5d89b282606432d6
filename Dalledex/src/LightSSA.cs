/*
 * Plays the SEF_bingo_line_light one-shot animation under this object with a given position, Euler
 * rotation and draw offset. On exit it advances the BingoPlate's anim controller: PlaySeq goes up
 * by one, then BingoSequencer runs. The controller is found in Awake, so BingoPlate must exist
 * first.
 */
using UnityEngine;

public class LightSSA : MonoBehaviour {

	private OneShotSSA _lightSSA;
	private Script_SpriteStudio_DrawManagerView _lightDMV;


	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	void Awake() {
		_bingoController = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController>();
	}

	private void Update() {
	}

	public void	SetLightSSAStart(ResourceCache cache, Vector3 pos, Vector3 rot, int drawOfs) {
		if( _lightSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_line_light", typeof(GameObject)) as GameObject;

			if( obj != null ) {
				_lightSSA = OneShotSSA.Factory(obj);
				if( _lightSSA != null ) {
					_lightSSA.transform.parent = transform;
					_lightSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_lightSSA.transform.localPosition = pos;
					_lightSSA.transform.localScale = gameObject.transform.localScale;
					_lightSSA.transform.localRotation = Quaternion.Euler( rot );

					_lightDMV = _lightSSA.SSView;
					_lightDMV.OffsetDrawQueue = drawOfs;

					_lightSSA.ExitCallback = delegate() {
						SetLightSSAEnd();
						return false;
					};
				}
			}
		}
		else {
			// The rotation argument is ignored once the animation exists; only position and draw
			// offset change.
			_lightSSA.transform.localPosition = pos;
			_lightDMV.OffsetDrawQueue = drawOfs;
		}
	}

	private void	SetLightSSAEnd() {
		
		// Incremented before the sequencer call, so the sequencer sees the next step.
		_bingoController.PlaySeq += 1;
		_bingoController.BingoSequencer ();

	}

}
