/*
 * Handles a finished animation. Only while BingoStageEffectsFlg is set, it clears the flag,
 * finishes the BingoBoxSSA object's animation and runs the BingoPlate detail control's completion
 * check.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class CompleteFinished : MonoBehaviour {

		private BingoGetData _bingoGetData;

		// Use this for initialization
		void Awake () {
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		public void SSAFinished() {
			if(_bingoGetData.BingoStageEffectsFlg) {
				// Clearing the flag first turns repeat calls into no-ops.
				_bingoGetData.BingoStageEffectsFlg = false;

				BingoBoxSSA _bb = GameObject.Find("BingoBoxSSA").GetComponent<BingoBoxSSA>();
				_bb.FinishAnimation();

				BingoGetDetailControl bgc = GameObject.Find("BingoPlate").GetComponent<BingoGetDetailControl>();
				bgc.ShowCompleteCheck();
			}
		}


	}
}
