/*
 * Handles two buttons on the material selection panel. Each click plays the shared scale animation
 * and a sound and sets _btnOn, which blocks further clicks. The real work runs in the tween's
 * onFinished handler, which clears _btnOn. The slide button moves the parent panel between raised
 * and lowered positions, rotates this button and hides RecommendBtn while lowered. The reset
 * button returns every selected material icon to default and zeroes the shared selection totals.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class PowerUpMatSelInfoBtn : MonoBehaviour
	{
		MonsterBoxData	_monsterData;				// モンスターボックス共通データ
		bool			_btnOn;						// ボタン押下処理処理フラグ
		
		[SerializeField] string	_seName;
		
		/// <summary>
		/// True while the panel is raised, so the next slide lowers it.
		/// </summary>
		bool			_btnFlag		= true;		// ボタンON/OFF
		// IPad固有設定
		float			_ipadOfsY		= -64.0f;	// IPad時にオフセットするYの位置(デフォルトの値+)
		
		// 初期化
		void Start()
		{
			// オブジェクト検索
			_monsterData		=  GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
		}
		
	
		// 情報パネル表示スライドボタン
		#region SlidInfoBtnClick
		public void SlidInfoBtnClick()
		{
			// 処理中なら何もしない
			if( _btnOn )
			{
				return;
			}
			
			// ボタン演出
			TweenScale	tweenScale	= _monsterData.SetBtnClickAnime( gameObject );
			tweenScale.ResetToBeginning();				// リセット
			tweenScale.Play();							// 再生
			// Set replaces any earlier onFinished callbacks, so only this end handler runs when
			// the shared tween finishes.
			EventDelegate.Set( tweenScale.onFinished, SlidInfoBtnClickEnd );
			// 効果音再生
			_monsterData.SePlay( _seName );
			// 処理中ON
			_btnOn				= true;
		}
		void SlidInfoBtnClickEnd()
		{
			if( !_btnOn )
			{
				return;
			}
			
			// マスク表示を消す
			_monsterData.SetMaskDisp( false );
			// The parent panel moves while this button only rotates: 270 degrees when lowered and
			// 90 when raised.
			GameObject		root	= transform.parent.gameObject;
			Vector3			vec		= root.transform.localPosition;
			Vector3			rot		= transform.localEulerAngles;
			// ボタンOFF時
			if( _btnFlag ){
				// おすすめボタンを消す
				root.transform.FindChild( "RecommendBtn" ).gameObject.SetActive(false);
				// 背景持ち上げ
				vec.x					= 0.0f;
				vec.y					= ( Director.ScreenHeight == 768 ) ? _ipadOfsY : 0.0f;
				vec.z					= 0.0f;
				root.transform.localPosition	= vec;
				rot.z					= 270.0f;
				transform.localEulerAngles	= rot;
				// ポジション移動
				vec.y					= -146.0f + ( ( Director.ScreenHeight == 768 ) ? _ipadOfsY : 0.0f );
				TweenPosition tween			= TweenPosition.Begin( root, 0.2f, vec );
				// from is the position just written, so the slide starts from the snapped position
				// rather than wherever a previous tween left the panel.
				tween.from					= root.transform.localPosition;
				tween.method				= UITweener.Method.EaseIn;
				// ボタンON
				_btnFlag				= false;
			// ボタンON
			}else{
				// おすすめボタンを表示する
				root.transform.FindChild( "RecommendBtn" ).gameObject.SetActive(true);
				// 画面下にもっていく
				vec.x					= 0.0f;
				vec.y					= -146.0f + ( ( Director.ScreenHeight == 768 ) ? _ipadOfsY : 0.0f );
				vec.z					= 0.0f;
				root.transform.localPosition	= vec;
				rot.z					= 90.0f;
				transform.localEulerAngles	= rot;
				// ポジション移動
				vec.x					= 0.0f;
				vec.y					= ( Director.ScreenHeight == 768 ) ? _ipadOfsY : 0.0f;
				vec.z					= 0.0f;
				TweenPosition tween			= TweenPosition.Begin( root, 0.2f, vec );
				tween.from					= root.transform.localPosition;
				tween.method				= UITweener.Method.EaseIn;
				// ボタンOFF
				_btnFlag				= true;
			}
			// 処理中OFF
			_btnOn				= false;
		}
		#endregion //SlidInfoBtnClick
		
		
		// エクスペリエンスをOFFボタン
		#region ResetInfoBtnClick
		public void ResetInfoBtnClick()
		{
			// 処理中なら何もしない
			if( _btnOn )
			{
				return;
			}
			
			// ボタン演出
			TweenScale	tweenScale	= _monsterData.SetBtnClickAnime( gameObject );
			tweenScale.ResetToBeginning();				// リセット
			tweenScale.Play();							// 再生
			EventDelegate.Set( tweenScale.onFinished, ResetInfoBtnClickEnd );
			// 効果音再生
			_monsterData.SePlay( _seName );
			// 処理中ON
			_btnOn				= true;
		}
		void ResetInfoBtnClickEnd()
		{
			if( !_btnOn )
			{
				return;
			}
			
			// マスク表示を消す
			_monsterData.SetMaskDisp( false );
			
			// モンスターアイコン周り
			MonsterBoxCommon	common		= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
			// Icons are reset and their MonsterListId set to -1 before SelectNumObj is cleared,
			// since this loop reaches the icons through that list.
			foreach( GameObject num in _monsterData.SelectNumObj )
			{
				common.MonsterIconSetDefault( num );
				num.GetComponent<PowerUpMatSelSetIcon>().MonsterListId = -1;
			}
			_monsterData.MonsterMatUpdateFlag	= true;				// アイコン表示更新
			_monsterData.SelectMonsters.Clear();					// リストクリア
			_monsterData.SelectNumObj.Clear();						// オブジェクトリストクリア
			
			// 以下情報パネル表示
			_monsterData.NeedCoinNum			= 0;
			_monsterData.GetAtkUp				= _monsterData.GetHpUp	= _monsterData.GetExpNum	= 0;
			_monsterData.GetHpAdd				= _monsterData.GetAtkAdd	= 0;
			// Raises the flag that PowerUpMatSelInfo watches, so its panel shows the zeroed values
			// on its next Update.
			_monsterData.PowerUpMatUpdateFlag	= true;
			
			// 処理中OFF
			_btnOn				= false;
		}
		#endregion //ResetInfoBtnClick
	}
}
