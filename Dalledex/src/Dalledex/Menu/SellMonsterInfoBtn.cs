/*
 * Handles two buttons on the sale summary panel: one slides the panel between two positions, and
 * the other clears the current sale selection. Each click plays the scale animation from
 * MonsterBoxData and does its real work in the tween's finish callback. _btnOn ignores further
 * clicks on this component until that callback has run.
 */
using UnityEngine;

using Dalledex;

namespace Dalledex.Menu
{
	////////////////////////////////////////////////////////////
	/// モンスター売却情報の作成と表示
	public class SellMonsterInfoBtn : MonoBehaviour
	{
		private bool _btnOn;
		private MonsterBoxData _monsterData;

		/// <summary>
		/// True means the next slide moves the panel from the start position to the end position;
		/// false means the reverse.
		/// </summary>
		private bool _btnFlag = true;
		
		[SerializeField]
		private string _seName;
		
		// スライド座標調整用
		[SerializeField]
		private Vector3 _startSlidPos = new Vector3(0, 0, 0);
		[SerializeField]
		private Vector3 _endSlidPos = new Vector3(0, 0, 0);
		
		/// <summary>
		/// Added to both slide targets only when ScreenHeight is exactly 768.
		/// </summary>
		private float _ipadOfsY = -52;

		private void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}

		// ボタンタップ
		public void SlidInfoBtnClick()
		{
			if (_btnOn == true) return;
			
			// ボタンアクション
			TweenScale tween = _monsterData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			// EventDelegate.Set replaces earlier finish handlers on this tween, so only the slide
			// handler runs for this click.
			EventDelegate.Set(tween.onFinished, SlidInfoBtnClickEnd);
					
			_btnOn = true;
		}
		

		// ボタンタップ終了
		private void SlidInfoBtnClickEnd()
		{
			if (_btnOn == false) return;
		
			// マスク表示を止めておく
			_monsterData.SetMaskDisp(false);
			
			// 動かす窓
			GameObject infoObj = this.transform.parent.gameObject;
			Vector3 pos = infoObj.transform.localPosition;
			
			// オブジェクト
			Vector3 tmpRot = this.transform.localEulerAngles;
			
			// スライド方向
			if(_btnFlag == true){
				// The panel is first snapped to where the slide begins, so the tween's from value
				// is exact. The button is then turned to 270 degrees; the reverse slide turns it
				// to 90.
				pos = _startSlidPos;
				pos.y += ((Director.ScreenHeight == 768)? _ipadOfsY : 0);
				infoObj.transform.localPosition = pos;
				
				// 座標変換
				tmpRot.z = 270;
				this.transform.localEulerAngles = tmpRot;
				
				pos = _endSlidPos;
				pos.y += ((Director.ScreenHeight == 768)? _ipadOfsY : 0);
				TweenPosition tween = TweenPosition.Begin(infoObj, 0.2f, pos );
				tween.from = infoObj.transform.localPosition;
				tween.method = UITweener.Method.EaseIn;
				
				_btnFlag = false;
			}else{
				pos = _endSlidPos;
				pos.y += ((Director.ScreenHeight == 768)? _ipadOfsY : 0);
				infoObj.transform.localPosition = pos;
				
				// 座標変換
				tmpRot.z = 90;
				this.transform.localEulerAngles = tmpRot;
				
				pos = _startSlidPos;
				pos.y += ((Director.ScreenHeight == 768)? _ipadOfsY : 0);
				TweenPosition tween = TweenPosition.Begin(infoObj, 0.2f, pos );
				tween.from = infoObj.transform.localPosition;
				tween.method = UITweener.Method.EaseIn;
				
				_btnFlag = true;
			}
			
			_btnOn = false;
		}
		
		// リセットボタンクリック
		public void ResetInfoBtnClick()
		{
			if (_btnOn == true) return;
			
			// ボタンアクション
			TweenScale tween = _monsterData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			EventDelegate.Set(tween.onFinished, ResetInfoBtnClickEnd);
			
			// The sound is played at click time, while the reset itself waits for the animation to
			// finish.
			_monsterData.SePlay(_seName);
			
			_btnOn = true;
		}
		
		private void ResetInfoBtnClickEnd()
		{
			if (_btnOn == false) return;
			
			// マスク表示を止めておく
			_monsterData.SetMaskDisp(false);
			
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			// Each selected icon is restored and its MonsterListId set to -1 before the lists are
			// cleared, because SelectNumObj is how these icons are reached here.
			foreach( var selectFlg in _monsterData.SelectNumObj )
			{
				monsterBoxCommon.MonsterIconSetDefault(selectFlg);		// アイコン表示を元に戻す
				selectFlg.GetComponent<SellMonsterSetIcon>().MonsterListId = -1;
			}
			
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SellCoinNum = 0;
			_monsterData.SellGeaNum = 0;
			
			// Raising the flag makes SellMonsterInfo redraw the totals, which are now zero.
			_monsterData.SellInfoUpdateFlag = true;
						
			_btnOn = false;
		}
	}
}
