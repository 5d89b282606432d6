/*
 * Toggles one monster icon in the material selection, which is limited to five entries. Selecting
 * adds the monster to SelectMonsters and its icon to SelectNumObj, adds its experience and
 * HP/attack additions to the shared totals, stores its 1-based position, shows a numbered badge
 * and dims the icon. Selecting it again, or calling ResetIcon, subtracts the same amounts and
 * removes both entries. After either change the leader's HP and attack parameters and the coin
 * cost are recomputed, and PowerUpMatUpdateFlag is raised for the info panel.
 */
using UnityEngine;
using Dalledex.Model;
using System;				// C#.NETのSystem.Math.Celingを使用するのに必要

namespace Dalledex.Menu
{
	public class PowerUpMatSelSetIcon : MonoBehaviour
	{
		// モンスターIDリスト
		int				_monsterListId				= -1;					// 選択状態を保存しておく配列番号、-1は選択されていない状態
		
		// モンスターデータ
		Monster			_monsterData;
		
		[SerializeField] string	_seName;			// セレクトした時の効果音
		
		
		// 選択したときの番号のリストを取得
		public int MonsterListId
		{
			get { return _monsterListId; }
			set { _monsterListId = value; }
		}
		// モンスターデータ取得
		public Monster MonsterData
		{
			get { return _monsterData; }
			set { _monsterData = value; }
		}
		
		
		// モンスターアイコン押した時の処理
		public void OnClickIcon()
		{
			MonsterBoxData			monsterData	= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
			
			// 強化に使えないモンスター、またはロック中なら終了
			if( !monsterData.PowerUpUseMonster( GetComponent<MonsterIconData>().BaseMonster.Id ) || GetComponent<MonsterIconData>().BaseMonster.Locked ){
				// Unusable or locked monsters return before any state change or sound.
				return;
			}
			
			// 配列に保存されてなく5未満のとき
			if(_monsterListId == -1 &&( monsterData.SelectMonsters.Count < 5))
			{
				// モンスターデータ取得
				_monsterData	= GetComponent<MonsterIconData>().BaseMonster;
				// 素材リストに追加
				monsterData.SelectMonsters.Add( _monsterData );
				// 番号の選択したオブジェクトリストに追加
				monsterData.SelectNumObj.Add( gameObject );
				
				// 情報表示用パラメータの計算
				if( _monsterData.Element == monsterData.SelectMonster.Element )
				{
					// When the element matches the leader's, material experience is multiplied by
					// MonsterAsElementExp and rounded up: 105 * 1.5 = 157.5 adds 158. Removal
					// subtracts the same rounded figure, so select then deselect leaves GetExpNum
					// unchanged.
					monsterData.GetExpNum	+= (long)Math.Ceiling(_monsterData.MaterialExperience * monsterData.MonsterAsElementExp);		// 属性一致時の判定
				}
				else
				{
					monsterData.GetExpNum		+= _monsterData.MaterialExperience;
				}
				monsterData.GetHpAdd		+= _monsterData.HpAddition;
				monsterData.GetAtkAdd		+= _monsterData.AttackAddition;
				
				// リストにIDを保存(リスト番号は0から始まらない)
				_monsterListId = monsterData.SelectMonsters.Count;
				// モンスターアイコンの表示更新
				monsterData.MonsterMatUpdateFlag	= true;
				
				// 選択番号を表示する処理
				GameObject numBg				= transform.FindChild( "SelectBg" ).gameObject;
				numBg.SetActive( true );
				GameObject numObj				= transform.FindChild( "SelectNum" ).gameObject;
				numObj.SetActive( true );
				UISprite	numSprite			= numObj.GetComponent<UISprite>();
				// The badge sprite is named from that position, e.g. icon_select_3 for the third
				// pick.
				numSprite.spriteName			= "icon_select_" + monsterData.SelectMonsters.Count;			// スプライトの変更
				UIWidget numComp				= numSprite.GetComponent<UIWidget>();
				if( numComp != null )
				{
					// アトラスのスプライト情報を取得
					UISpriteData	atlasSprite		= numSprite.atlas.GetSprite( numSprite.spriteName );
					// The badge is sized to 80 percent of its atlas sprite, so a 50 x 40 sprite
					// becomes 40 x 32.
					numComp.width					= (int) ( atlasSprite.width * 0.8f );
					numComp.height					= (int) ( atlasSprite.height * 0.8f );
				}
				
				// アイコンは暗くする
				TweenColor buttonColor				= GetComponent<TweenColor>();
				UIButtonColor btnColor				= GetComponent<UIButtonColor>();
				// Every button colour state and both tween endpoints get the same grey, so hover
				// or press cannot bring back the normal brightness.
				btnColor.defaultColor = btnColor.hover = btnColor.pressed = buttonColor.to = buttonColor.from	= new Color( 0.3f, 0.3f, 0.3f );
				// ボタン
				numSprite							= GetComponent<UISprite>();
				UIWidget widget						= numSprite.GetComponent<UIWidget>();
				widget.color						= new Color( 0.3f, 0.3f, 0.3f );

				
				
				
			// もし使われていたら配列にモンスターの番号を保存しない
			}else if( _monsterListId != -1 )
			{
				// 情報表示用パラメータの減算
				if( _monsterData.Element == monsterData.SelectMonster.Element )
				{
					monsterData.GetExpNum	-= (long)Math.Ceiling(_monsterData.MaterialExperience * monsterData.MonsterAsElementExp);		// 属性一致時の判定
				}
				else
				{
					monsterData.GetExpNum		-= _monsterData.MaterialExperience;
				}
				
				// パラメータはマイナスにならない
				if( monsterData.GetExpNum < 0 )
				{
					monsterData.GetExpNum		= 0;
				}
				// その他
				monsterData.GetHpAdd		-= _monsterData.HpAddition;
				monsterData.GetAtkAdd		-= _monsterData.AttackAddition;
				
				// 元のアイコン情報戻す
				MonsterBoxCommon common				= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
				// The icon is restored first and then removed from both lists.
				// PowerUpSelectNumObjSort receives the old 1-based position before that position
				// is reset to -1.
				common.MonsterIconSetDefault( gameObject );
				
				// モンスターの配列から削除
				monsterData.SelectMonsters.Remove( _monsterData );
				// オブジェクトを削除
				monsterData.SelectNumObj.Remove( gameObject );
				// オブジェクト配列をソート
				monsterData.PowerUpSelectNumObjSort( _monsterListId );
				
				// リストにモンスターの番号を保存しない
				_monsterListId = -1;
				// モンスターアイコンの表示更新
				monsterData.MonsterMatUpdateFlag	= true;
			}
			
			
			// HP最大値、最小値の算出、合成したモンスターの値を加算して元のリーダーモンスターの値を増資
			// 基本の値
			monsterData.SetMonsterHpAddParam( monsterData.SelectMonster );
			// パートの値
			monsterData.SetMonsterAtkAddParam( monsterData.SelectMonster );
			
			// 素材のEXPからコストを算出
			// 数値初期化
			long totalMaterialExp						= 0;
			// 選択素材からEXP算出
			foreach( Monster tmpMonster in monsterData.SelectMonsters )
			{
				// Cost uses raw MaterialExperience without the element bonus: materials of 150 and
				// 75 total 225, and ceil(225 / 2) = 113 coin.
				totalMaterialExp					+= tmpMonster.MaterialExperience;
			}
			// コストの計算(素材が0だったら0になる)
			monsterData.NeedCoinNum						= System.Convert.ToInt64( System.Math.Ceiling( totalMaterialExp / 2.0 ) );	// 余り切り上げ
			
			// 情報表示更新
			monsterData.PowerUpMatUpdateFlag	= true;
			
			// 効果音再生
			monsterData.SePlay( _seName );
		}
		
		// アイコン初期化
		public void ResetIcon()
		{
			// リストに保存してなかったら何もしない
			if( _monsterListId == -1 )
			{
				// An unselected icon has nothing to undo.
				return;
			}
			
			MonsterBoxData		monsterData	= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
			
			// 情報表示用パラメータの減算
			if( _monsterData.Element == monsterData.SelectMonster.Element )
			{
				// Same subtraction and cleanup as the deselect path of OnClickIcon, but without
				// its usability and lock checks and without the sound.
				monsterData.GetExpNum	-= (long)Math.Ceiling(_monsterData.MaterialExperience * monsterData.MonsterAsElementExp);		// 属性一致時の判定
			}
			else
			{
				monsterData.GetExpNum		-= _monsterData.MaterialExperience;
			}
			// パラメータはマイナスにならない
			if( monsterData.GetExpNum < 0 )
			{
				monsterData.GetExpNum		= 0;
			}
			// その他
			monsterData.GetHpAdd		-= _monsterData.HpAddition;
			monsterData.GetAtkAdd		-= _monsterData.AttackAddition;
			
			// 元のアイコン情報戻す
			MonsterBoxCommon	common					= GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
			common.MonsterIconSetDefault( gameObject );
			// モンスターの配列から削除
			monsterData.SelectMonsters.Remove( _monsterData );
			// オブジェクトを削除
			monsterData.SelectNumObj.Remove( gameObject );
			// オブジェクト配列をソート
			monsterData.PowerUpSelectNumObjSort( _monsterListId );
			
			// リストから外す
			_monsterListId = -1;
			// モンスターアイコンの表示更新
			monsterData.MonsterMatUpdateFlag	= true;
			
			// HP最大値、最小値の算出、合成したモンスターの値を加算して元のリーダーモンスターの値を増資
			// 基本の値
			monsterData.SetMonsterHpAddParam( monsterData.SelectMonster );
			// パートの値
			monsterData.SetMonsterAtkAddParam( monsterData.SelectMonster );
			
			// 素材のEXPからコストを算出
			// 数値初期化
			long totalMaterialExp	= 0;
			// 選択素材からEXP算出
			foreach( Dalledex.Model.Monster tmpMonster in monsterData.SelectMonsters )
			{
				totalMaterialExp	+= tmpMonster.MaterialExperience;
			}
			// コストの計算(素材が0だったら0になる)
			monsterData.NeedCoinNum	= System.Convert.ToInt64( System.Math.Ceiling( totalMaterialExp / 2.0 ) );	// 余り切り上げ
			
			// 情報表示更新
			monsterData.PowerUpMatUpdateFlag	= true;
		}
	}
}
