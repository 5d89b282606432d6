/*
 * Home and my-page buttons play the shared click bounce. When it finishes, they play a sound, hide
 * the mask and set root_id on the BingoMenu scene object to 4 for home or 3 for my page.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class BingoMenuHomeBtn : MonoBehaviour {

		/// BINGOメニュー系の挙動を管理するスクリプト
		BingoMenuData _bingomenuData;

		/// クリック時に処理を行った際に再生するSE
		[SerializeField]
		private string	_seName;

		// Use this for initialization
		void Start () {
			// Looked up by object name in Start, so the BingoMenuData object must already be in
			// the scene.
			_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
		}

		/// 画面遷移ボタンのクリック時に再生するアニメ
		public void BtnClickAnim()
		{
			TweenScale anime = _bingomenuData.SetBtnClickAnime(gameObject);
			anime.ResetToBeginning();
			anime.Play();

			// The navigation runs only from the tween's onFinished, so the scene changes after the
			// bounce has ended.
			EventDelegate.Add( anime.onFinished , HomeBtnClick );
		}

		/// ホーム（メイン画面）ボタンのクリック時の挙動
		public void HomeBtnClick()
		{
			_bingomenuData.SePlay( _seName );
			_bingomenuData.SetMaskDisp(false);


			SceneBingoMenu scene = GameObject.Find ("BingoMenu").GetComponent<Dalledex.Menu.SceneBingoMenu> ();
			scene.root_id = 4;
	
		}

		/// マイページボタンのクリック時に再生するアニメーション
		public void MyPageBtnClickAnim()
		{
			TweenScale anime = _bingomenuData.SetBtnClickAnime(gameObject);
			anime.ResetToBeginning();
			anime.Play();

			EventDelegate.Add( anime.onFinished , MyPageBtnClick );
		}

		/// マイページボタンのクリック時の挙動
		public void MyPageBtnClick()
		{
			_bingomenuData.SePlay( _seName );
			_bingomenuData.SetMaskDisp(false);

			SceneBingoMenu scene = GameObject.Find ("BingoMenu").GetComponent<Dalledex.Menu.SceneBingoMenu> ();
			scene.root_id = 3;
		}
	}
}
