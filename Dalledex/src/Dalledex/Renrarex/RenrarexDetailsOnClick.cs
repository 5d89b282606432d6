/*
 * Handles the back button on the monster details popup. A click plays a scale tween and a sound
 * effect. When the tween finishes, the handler sets the scene's root id to DETAILS, destroys the
 * 3D monster clone held in the shared RenrarexData, and flags the icons for refresh. _btnOn blocks
 * repeat clicks from the click until the animation ends. Start must run first, because it resolves
 * RenrarexData by object name.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Renrarex
{
	public class RenrarexDetailsOnClick : MonoBehaviour
	{
		/// <summary>
		/// 表示に必要なデータ
		/// </summary>
		private RenrarexData _renrarexData;

		/// <summary>
		/// 効果音名
		/// </summary>
		[SerializeField]
		string _seName;

		//各ボタンが連続でクリックされないように
		bool _btnOn;

		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
		{
			// _renrarexDataのインスタンスを生成
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		/// <summary>
		/// ボタンが押された時の処理
		/// </summary>
		public void OnBackBtnClick()
		{
			// While a click is still animating, later clicks are ignored until OnBackBtnClickEnd
			// clears the flag.
			if (_btnOn)
				return;
			//ボタンのアニメーション
			TweenScale _tween = _renrarexData.SetBtnClickAnime(gameObject);
			//アニメーション終了時の処理を登録
			_tween.ResetToBeginning();
			_tween.Play();
			EventDelegate.Add(_tween.onFinished, OnBackBtnClickEnd);

			_renrarexData.SePlay(_seName);
			_btnOn = true;
		}

		
		/// <summary>
		/// ボタンのアニメーション終了時の処理
		/// </summary>
		void OnBackBtnClickEnd()
		{
			//ボタンのアニメーションが２重に呼び出されないように
			if (_btnOn == false)
				return;

			//画面遷移
			SceneRenrarex sceneCore = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			sceneCore.root_id = SceneRenrarex.RENRAREX_ROOT_ID.DETAILS;

			//モンスターオブジェクトを削除
			if (_renrarexData.DetaileMonsterObj != null) {
				Object.DestroyImmediate(_renrarexData.DetaileMonsterObj, true);
				// The reference is cleared so that later null checks on DetaileMonsterObj see that
				// no model is shown.
				_renrarexData.DetaileMonsterObj = null;
			}

			//Select画面に戻る際にIcon等を更新させる
			_renrarexData.IconUpdateFlag = true;
			//ボタン連続押下防止
			_btnOn = false;
		}
	}
}
