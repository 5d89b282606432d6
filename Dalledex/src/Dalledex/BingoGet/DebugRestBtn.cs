using UnityEngine;

namespace Dalledex.BingoGet {
	public class DebugRestBtn : MonoBehaviour {

		private BingoGetData _bingoGetData;

		// Use this for initialization
		void Awake () {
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

		/// <summary>
		/// Debug only. It asks BingoGetData to rewind the bingo state.
		/// </summary>
		public void ResetBingo () {
			_bingoGetData.RewindRequest();
		}
	}
}
