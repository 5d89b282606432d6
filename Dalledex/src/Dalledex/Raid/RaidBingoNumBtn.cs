/*
 * Handles one numbered bingo button. A tap plays the shared click scale tween from RaidMenuData,
 * and when the tween finishes, OnSelectBtn clears the mask, plays the configured sound and passes
 * this button's id to the RaidBingoBtnControl on BingoInfoWindow/BingoPlate.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidBingoNumBtn : MonoBehaviour
	{
		//各番手数
		public int id;
		private RaidMenuData _raidmenuData;

		[SerializeField]
		private string _seName;

		// Use this for initialization
		void Start ()
		{
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}

		public void OnSelectBtnAnim(){
			TweenScale animation = _raidmenuData.SetBtnClickAnime( this.gameObject );
			animation.ResetToBeginning();
			animation.Play();
			// OnSelectBtn runs only after the tween finishes, not on the tap itself.
			EventDelegate.Add( animation.onFinished, OnSelectBtn );
		}

		public void OnSelectBtn(){

			_raidmenuData.SetMaskDisp(false);

			_raidmenuData.SePlay( _seName );

			//ビンゴボタン群＞コントロールからの参照
			GameObject BingoWindow = GameObject.Find("BingoInfoWindow").gameObject;
			GameObject bpl = BingoWindow.transform.Find("BingoPlate").gameObject;
			RaidBingoBtnControl script =((GameObject) bpl).GetComponent< RaidBingoBtnControl >();
			// The inspector-set id is the only value TouchControl receives from this button.
			script.TouchControl(this.id);
		}
	}
}
