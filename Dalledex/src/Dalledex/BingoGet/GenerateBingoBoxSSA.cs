using UnityEngine;

namespace Dalledex.BingoGet {
	/// <summary>
	/// Turns on the bingo box effect object and starts its animation at the plate origin.
	/// </summary>
	public class GenerateBingoBoxSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;

		private Vector3 _ssaIconPos = new Vector3 ( 0, 0, 0 );
		private int _ssaIconDrawOfs = 45;

		// Use this for initialization
		void Awake () {
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}

		public void Generate() {
			if( _ssaBase != null ) {
		
				//SSAを表示にする。
				_ssaBase.SetActive(true);
		
				//SSAに表示するスプライトを生成。
				BingoBoxSSA switcher = _ssaBase.GetComponent<BingoBoxSSA>();
				// Uses the bundle's cache, so the bundle must be loaded before Generate is called.
				switcher.SetBingoBoxSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
			}
		}

		// Use this for initialization
		private void Start ()
		{
		
		}
		
		// Update is called once per frame
		private void Update ()
		{

		}
	}
}
