/*
 * Handles a click on the power-up result screen. While the base's level-up presentation is still
 * running, a click calls SetLevelUpEnd and plays the select sound. Once it has ended, or when no
 * base was linked, the click switches MonsterBox to the POWERUP_CONFIRM root. It then clears the
 * material selection, the info totals, any open detail object and related flags, and plays the
 * decide sound.
 */
using UnityEngine;
using System.Collections.Generic;		// リスト型を使うため
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class PowerUpResultOnClick : MonoBehaviour
	{
		public			GameObject		_baseObj;		// 親オブジェクト
		
		PowerUpResultSetBase	_baseSet;				// 親オブジェクトのスクリプト
		
		string	_seButtonDecide		= "se_button_decide";
		string	_seButtonSelect		= "se_button_select";
		
		// 初期化
		void Start()
		{
			// _baseSet stays null without a linked _baseObj, and OnClick then always takes the
			// confirm-screen path.
			if( _baseObj != null )
			{
				_baseSet	= _baseObj.GetComponent<PowerUpResultSetBase>();
			}
			
		}
		
		// クリック時の処理
		void OnClick()
		{
			// 親オブジェクトが登録されていないとき
			// レベルアップ演出が終了したとき
			// 上記の2点を処理する
			if( _baseSet == null ||
				( ( _baseSet != null ) && _baseSet.GetLevelUpEndMode() ) )
			{
				// コンファーム画面に切り替える
				SceneMonsterBox		monsterBox	= GameObject.Find( "MonsterBox" ).GetComponent<SceneMonsterBox>();
				monsterBox.root_id				= SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;
				// サイド素材リスト、オブジェクトは初期化
				MonsterBoxData		monsterData	= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
				MonsterBoxCommon	common		= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
				monsterData.SelectMonstersDummy.Clear();
				// モンスターのリストを戻す
				foreach( GameObject num in monsterData.SelectNumObj )
				{
					common.MonsterIconSetDefault( num );
					// Icons are restored and unmarked before SelectNumObj is cleared below, since
					// this loop reaches them through that list.
					num.GetComponent<PowerUpMatSelSetIcon>().MonsterListId = -1;
				}
				// 情報パネルは初期化
				monsterData.NeedCoinNum		= 0;
				monsterData.GetAtkUp			= monsterData.GetHpUp	= monsterData.GetExpNum	= 0;
				// リストと番号オブジェクトをクリアにする
				monsterData.SelectMonsters.Clear();
				monsterData.SelectNumObj.Clear();
				// 表示を更新
				monsterData.MonsterMatUpdateFlag	= true;
				monsterData.IconUpdateFlag			= true;
				monsterData.EnterBtnUpdateFlag		= true;
				// 素材変更のアニメーションを切る
				monsterData.MonsterBaseIconResetFlag	= true;
				
				// もし表示されていたら詳細を閉じる
				if( monsterData.DetaileMonsterObj != null )
				{
					// The detail object is destroyed and its reference set to null, so later
					// checks see it as closed.
					Object.DestroyImmediate ( monsterData.DetaileMonsterObj, true );
					monsterData.DetaileMonsterObj				= null;
				}
				
				// 強化ボタンを押下した効果音再生
				Director.SoundManager.Play( _seButtonDecide, 1.0f );
			}
			// それ以外はモンスター情報の表示切り替え処理のNextやPrevを押した時と同じ処理を行う
			else
			{
				// セットの中に収めている
				_baseSet.SetLevelUpEnd();
				// 効果音再生
				Director.SoundManager.Play( _seButtonSelect, 1.0f );
			}
		}
	}
}
