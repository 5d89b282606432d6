/*
 * Activates the serialized base object and starts its LineSSA with the bingo bundle's resource
 * cache, draw offset 18 and no rotation. Generate does nothing when no base object is assigned.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateLineWSSA : MonoBehaviour {
		
		private BingoGetData _bingoGetData;
		
		[SerializeField]
		private GameObject _ssaBase;
		
	    /// <summary>
	    /// Offset one unit in +x and one in -y, where GenerateLineHSSA uses (0, 0, 0).
	    /// </summary>
	    private Vector3 _ssaIconPos = new Vector3 ( 1, -1, 0 );
		private int _ssaIconDrawOfs = 18;
		private Vector3 _ssaIconRot = new Vector3 ( 0, 0, 0 );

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
				LineSSA switcher = _ssaBase.GetComponent<LineSSA>();
				switcher.SetLineSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconRot, _ssaIconDrawOfs);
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
