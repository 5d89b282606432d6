/*
 * Plays the SEF_bingo_mission_panel one-shot animation under this object. When it exits, a
 * coroutine waits 0.3 seconds, then increments the BingoPlate anim controller's PlaySeq and runs
 * BingoSequencer, the same step LightSSA takes after its own animation. The controller is found by
 * name in Awake.
 */
using UnityEngine;
using System.Collections;

public class MissionSSA : MonoBehaviour {

	private OneShotSSA _missionSSA;
	private Script_SpriteStudio_DrawManagerView _missionDMV;

	[SerializeField]
	public int achieveID;
	
	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	void Awake(){
		_bingoController = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController>();
	}

	private void Update() {
	}

	public void	SetMissionSSAStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		if( _missionSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_mission_panel", typeof(GameObject)) as GameObject;
            
			if( obj != null ) {
				_missionSSA = OneShotSSA.Factory(obj);
				if( _missionSSA != null ) {
					_missionSSA.transform.parent = transform;
					_missionSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_missionSSA.transform.localPosition = pos;
					_missionSSA.transform.localScale = gameObject.transform.localScale;
					
					_missionDMV = _missionSSA.SSView;
					_missionDMV.OffsetDrawQueue = drawOfs;
					
					_missionSSA.ExitCallback = delegate() {
						// The coroutine runs on this component, so disabling or destroying this
						// object within 0.3 seconds stops it and the sequencer is not advanced.
						StartCoroutine(Wait(0.3f));
						return false;
					};
				}
			}
		}
		else {
			_missionSSA.transform.localPosition = pos;
			_missionDMV.OffsetDrawQueue = drawOfs;
		}
	}

	IEnumerator Wait(float time){
		yield return new WaitForSeconds (time);
		SetMissionSSAEnd ();
	}

	private void	SetMissionSSAEnd() {
		
			// Incremented before BingoSequencer runs, so the sequencer sees the new step.
			_bingoController.PlaySeq += 1;
			_bingoController.BingoSequencer ();

	}

}
