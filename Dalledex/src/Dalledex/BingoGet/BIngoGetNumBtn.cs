/*
 * Handles one numbered button on the bingo plate. A press is accepted only while the shared bingo
 * data enables buttons; it plays a click scale tween and, when that finishes, hides the mask,
 * plays the SE and passes the button's id to the plate's touch handler.
 */
namespace Dalledex.BingoGet{
	using UnityEngine;
	using Dalledex;

	/// <summary>
	/// ビンゴガチャ　ビンゴ選択ボタン
	/// </summary>
	public class BIngoGetNumBtn : MonoBehaviour {
		/// <summary>
		/// ビンゴ
		/// </summary>
		public int id = 0;
		/// <summary>
		/// データ
		/// </summary>
		private BingoGetData _bingoGetData = null;
		/// <summary>
		/// 再生するSE名
		/// </summary>
		[SerializeField]
		private string 		_seName;
		/// <summary>
		/// 初期化
		/// </summary>
		void Awake () {
			this._bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}
		/// <summary>
		/// 開始処理
		/// </summary>
		void Start () {
		
		}
		/// <summary>
		/// 更新処理
		/// </summary>
		void Update () {
		
		}

		/// <summary>
		/// Rewinds and replays the tween given by the shared data, and adds OnSelectBtn to its
		/// finish list.
		/// </summary>
		public void OnSelectBtnAnim()
		{
			if(_bingoGetData.BingoBtnActiveFlag)
			{
				TweenScale tween = _bingoGetData.SetBtnClickAnime(this.gameObject);
				tween.ResetToBeginning();
				tween.Play();
				EventDelegate.Add(tween.onFinished, OnSelectBtn);
			}
		}

		public void OnSelectBtn()
		{
			this._bingoGetData.SetMaskDisp(false);
			this._bingoGetData.SePlay(this._seName);
			GameObject obj =  GameObject.Find("BingoGetWindow").gameObject;
			BingoGetBtnControl bingoWindow = obj.transform.Find("BingoPlate").GetComponent<BingoGetBtnControl>();
			bingoWindow.TouchControl(id);
		}

	}
}
