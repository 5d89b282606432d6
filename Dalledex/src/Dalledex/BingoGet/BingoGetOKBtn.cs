/*
 * OK button handler for the bingo detail window. If BingoBtnActiveFlag is set, it turns the mask
 * display on, plays the configured sound and replays the BingoPlate's TweenScale from the start.
 * When the tween finishes, it turns the mask off and asks BingoGetData to check for the next
 * bingo.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class BingoGetOKBtn : MonoBehaviour {

		private BingoGetData _bingoGetData;

        [SerializeField]
        private string _seName;

		// Use this for initialization
		private void Awake () {
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}
		
		// Use this for initialization
		private void Start ()
		{
			
		}
		
		// Update is called once per frame
		private void Update ()
		{
		
		}

		public void OKBingo() {
			if( _bingoGetData.BingoBtnActiveFlag ) {
				CloseDetail();
			}
		}

		public void CloseDetail() {
			_bingoGetData.SetMaskDisp(true);
			
			_bingoGetData.SePlay(_seName);
			TweenScale ts = GameObject.Find("BingoPlate").GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.Play();
			// EventDelegate.Set replaces earlier onFinished handlers, so HideDlogWindow is the
			// only finish action.
			EventDelegate.Set(ts.onFinished,HideDlogWindow);
		}


		public void HideDlogWindow () {
			_bingoGetData.SetMaskDisp(false);
			_bingoGetData.BingoNextCheck();
		}
	}
}
