/*
 * Activates the serialized base object and starts its LightSSA with the bingo bundle's resource
 * cache at the origin, draw offset 35 and a rotation of -90 degrees about Z. It differs from
 * GenerateLightWSSA only in that rotation.
 */
using UnityEngine;

namespace Dalledex.BingoGet {
	public class GenerateLightHSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;
		
	   	private Vector3 _ssaIconPos = new Vector3 ( 0, 0, 0 );
	   	private int _ssaIconDrawOfs = 35;
	   	/// <summary>
	   	/// Euler angles, which LightSSA turns into a quaternion on first creation.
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
				LightSSA switcher = _ssaBase.GetComponent<LightSSA>();
				switcher.SetLightSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconRot, _ssaIconDrawOfs);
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
