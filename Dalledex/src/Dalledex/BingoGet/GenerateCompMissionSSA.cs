/*
 * Activates the serialized base object and starts its CompMissionSSA with the bingo bundle's
 * resource cache, local position (27, 4, 0) and draw offset 18. Generate does nothing without a
 * base object, and BingoGetData is found by name in Awake.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateCompMissionSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;

	   	private Vector3 _ssaIconPos = new Vector3 ( 27, 4, 0 );

		/// <summary>
		/// Lower than the 45 that GenerateCompLightSSA uses at the same position.
		/// </summary>
		private int _ssaIconDrawOfs = 18;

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
				CompMissionSSA switcher = _ssaBase.GetComponent<CompMissionSSA>();
				switcher.SetCompMissionStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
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
