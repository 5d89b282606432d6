/*
 * Activates the serialized base object and starts its CompLightSSA with the bingo bundle's
 * resource cache, local position (27, 4, 0) and draw offset 45. Generate skips everything when no
 * base object is assigned. It needs Awake to have found the BingoGetData object first.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateCompLightSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;
		
	   	private Vector3 _ssaIconPos = new Vector3 ( 27, 4, 0 );
		
		private int _ssaIconDrawOfs = 45;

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
				CompLightSSA switcher = _ssaBase.GetComponent<CompLightSSA>();
				switcher.SetCompLightStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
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
