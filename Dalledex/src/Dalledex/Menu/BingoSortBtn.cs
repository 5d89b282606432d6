/*
 * Sort button that cycles BingoMenuData.SortFlag through 0, 1 and 2 after the click bounce. It
 * swaps the button's label sprite to match the new filter, resizes the label to that sprite, then
 * calls SortBingo to refilter and rebuild the list.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class BingoSortBtn : MonoBehaviour {

		/// <summary>
		/// メニューに表示するバインゴ状態
		/// </summary>
		private BingoMenuData _bingomenuData;

		[SerializeField]
		private string _seName;

		UISprite BtnLabel;

		void Awake()
		{
			_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();

			GameObject obj = this.gameObject;
			// Requires a child named SortBtnTitle carrying a UISprite.
			BtnLabel = obj.transform.FindChild("SortBtnTitle").GetComponent<UISprite>();
		}

		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		/// ボタンのクリックアニメ再生
		public void BtnClickAnim()
		{
			TweenScale anime = _bingomenuData.SetBtnClickAnime(gameObject);
			anime.ResetToBeginning();
			anime.Play();

			EventDelegate.Add( anime.onFinished , SortBtnClick );
		}

		public void SortBtnClick()
		{
			//再生するSE
			_bingomenuData.SetMaskDisp(false);
			_bingomenuData.SePlay (_seName);

			//テキスト変化
			if ( _bingomenuData.SortFlag == 0) 
			{
				BtnLabel.spriteName = "btn_basic_bingo";
				_bingomenuData.SortFlag = 1;
			}
			else if (_bingomenuData.SortFlag == 1)
			{
				BtnLabel.spriteName = "btn_event_bingo";
				_bingomenuData.SortFlag = 2;
			} 
			else
			{
				BtnLabel.spriteName = "btn_all_bingo";
				_bingomenuData.SortFlag = 0;
			}

			// The label is resized to the new sprite's atlas size. localPosition is saved and
			// restored around SetRect so the resize does not move the label.
			UISpriteData sd = BtnLabel.GetAtlasSprite ();
			 
			UIRect ui = BtnLabel.GetComponent<UIRect>();


			Vector3 pos = ui.transform.localPosition;


			ui.SetRect(0.0f, 0.0f, sd.width, sd.height);

			ui.transform.localPosition = pos;

			_bingomenuData.SortBingo ();
		}
	}
}
