/*
 * Activates the serialized base object and starts its LineSSA with the bingo bundle's resource
 * cache at the origin, draw offset 18 and a -90 degree Z rotation. LineSSA plays its own sound,
 * and on exit it shows the three marks picked by its axisID and lineID.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateLineHSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;
		
	   	private Vector3 _ssaIconPos = new Vector3 ( 0, 0, 0 );
	   	private int _ssaIconDrawOfs = 18;
	   	/// <summary>
	   	/// Euler angles, which LineSSA applies only when it first builds its animation.
	   	/// </summary>
	   	private Vector3 _ssaIconRot = new Vector3 ( 0, 0,-90 );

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
