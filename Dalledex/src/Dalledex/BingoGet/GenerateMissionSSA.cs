using UnityEngine;

namespace Dalledex.BingoGet {
	/// <summary>
	/// Turns on the mission panel for one square with draw offset 18.
	/// </summary>
	public class GenerateMissionSSA : MonoBehaviour {

		private BingoGetData _bingoGetData;

		[SerializeField]
		private GameObject _ssaBase;

	    private Vector3 _ssaIconPos = new Vector3 ( 1, -1, 0 );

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
				MissionSSA switcher = _ssaBase.GetComponent<MissionSSA>();
				switcher.SetMissionSSAStart(_bingoGetData.BingoBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
			}
		}

		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
	}
}
