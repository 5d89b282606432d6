/*
 * Activates a serialized base object and starts its BingoLineFontSSA with the bingo bundle's
 * resource cache and draw offset 100. The local position is one of two, picked by _posMode.
 * Destroy removes that animation again. BingoGetData is located by name in Awake, before either
 * call can run.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateBingoLineFontSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;

	    [SerializeField]
		private int _posMode;

	    /// <summary>
	    /// This is the position for _posMode 0; any other value uses _ssaIconPos1, 50 units higher.
	    /// </summary>
	    private Vector3 _ssaIconPos0 = new Vector3 ( 0, 180, 0 );
	    private Vector3 _ssaIconPos1 = new Vector3 ( 0, 230, 0 );

	    private int _ssaIconDrawOfs = 100;

		// Use this for initialization
		void Awake ()
		{
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}

		public void Generate() {
			if( _ssaBase != null ) {
				
				//SSAを表示にする。
				_ssaBase.SetActive(true);

				//SSAに表示するスプライトを生成。
				BingoLineFontSSA switcher = _ssaBase.GetComponent<BingoLineFontSSA>();
				// Only 0 selects y 180; 1, 2 or -1 all choose y 230.
				if( _posMode == 0 ) {
					switcher.SetBingoLineFontSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos0, _ssaIconDrawOfs);
				}
				else {
					switcher.SetBingoLineFontSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos1, _ssaIconDrawOfs);
				}
			}
        }

		public void Destroy() {
			// Does nothing when no base object is assigned.
			if( _ssaBase != null ) {
				BingoLineFontSSA switcher = _ssaBase.GetComponent<BingoLineFontSSA>();
				switcher.DestroyNaviIcon();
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
