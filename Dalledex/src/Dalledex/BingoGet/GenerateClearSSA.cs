/*
 * Activates the serialized base object and starts its ClearSSA with the bingo bundle's resource
 * cache at local position (-100, 53, 0) and draw offset 30. Generate does nothing if no base
 * object is assigned. BingoGetData is found by name in Awake.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateClearSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;
		
		[SerializeField]
		private GameObject _ssaBase;

	   	private Vector3 _ssaIconPos = new Vector3 ( -100, 53, 0 );

		private int _ssaIconDrawOfs = 30;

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
				ClearSSA switcher = _ssaBase.GetComponent<ClearSSA>();
				switcher.SetClearSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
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
