/*
 * Keeps a sell pick list in the shared MonsterBoxData object. A tap either adds the icon's
 * monster, numbers it and darkens it, or removes it again; ResetIcon removes it without a tap.
 * Each change updates SelectMonsters and SelectNumObj together, moves the coin and gear totals by
 * the same amount, and sets SellInfoUpdateFlag so SellMonsterInfo redraws the totals.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dalledex.Model;

namespace Dalledex.Menu
{
	/// <summary>
	/// Handles a tap on a sell grid icon, adding or removing the monster from a pick list of at
	/// most ten.
	/// </summary>
	public class SellMonsterSetIcon : MonoBehaviour
	{
		/// <summary>
		/// Removal subtracts this monster's price and gear, so it must still be the monster
		/// recorded when the icon was picked.
		/// </summary>
		private Dalledex.Model.Monster _monsterData;
		/// <summary>
		/// -1 means not picked; otherwise the 1-based badge number. The reset button in
		/// SellMonsterInfoBtn writes -1 here directly.
		/// </summary>
		private int _monsterListId = -1;
		
		// SE設定
		[SerializeField]
		private string _seName;
		
		///////////////////////////////////////
		// プロパティ
		//////////////////////
		// リストの番号を割り出す
		public int MonsterListId
		{
			get { return _monsterListId; }
			set { _monsterListId = value; }
		}
		//////////////////////
		// モンスター情報
		public Dalledex.Model.Monster MonsterData
		{
			get { return _monsterData; }
			set { _monsterData = value; }
		}

		//////////////////////
		// クリック
		public void OnClickIcon()
		{
			MonsterBoxData monsterBoxData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			
			// Locked monsters and those PowerUpUseMonster rejects cannot be picked or unpicked.
			if(monsterBoxData.PowerUpUseMonster(this.GetComponent<MonsterIconData>().BaseMonster.Id) == false 
				|| this.GetComponent<MonsterIconData>().BaseMonster.Locked == true
				){
				// A tap on an unpicked icon when ten are already picked matches neither branch
				// below, but still sets the update flag and plays the sound.
				return;
			}
			
			
			
			// 売却リストに入れる
			if (_monsterListId == -1 && monsterBoxData.SelectMonsters.Count < 10)
			{
				// Coin gain is SellPrice / MaxLevel * Level, rounded up. For example, price 1000,
				// max level 30 and level 7 give 233.33, so 234 is added. The same formula
				// subtracts it on removal.
				_monsterData = this.GetComponent<MonsterIconData>().BaseMonster;
				monsterBoxData.SelectMonsters.Add(_monsterData);
				monsterBoxData.SelectNumObj.Add(this.gameObject);
				// The badge number is the pick count after adding, so it starts at 1.
				_monsterListId = monsterBoxData.SelectMonsters.Count;

				// 獲得ゼニー(小数点切り上げ)
				monsterBoxData.SellCoinNum += (long)Math.Ceiling(((double)_monsterData.SellPrice / (double)_monsterData.MaxLevel) * _monsterData.Level);
				// 獲得豪華印
				monsterBoxData.SellGeaNum += _monsterData.Gear;
				
				
				// モンスター選択アニメ
				GameObject selectBgObj = this.transform.FindChild("SelectBg").gameObject;
				selectBgObj.SetActive(true);
				
				// 選択番号表示
				GameObject selectObj = this.transform.FindChild("SelectNum").gameObject;
				selectObj.SetActive(true);
				UISprite sprite = selectObj.GetComponent<UISprite>();
				if(monsterBoxData.SelectMonsters.Count > 10)
				{
					sprite.spriteName = "icon_select_"+1;
				}
				else
				{
					// The third pick shows sprite icon_select_3.
					sprite.spriteName = "icon_select_"+monsterBoxData.SelectMonsters.Count;
				}
				UIWidget uiWidget = sprite.GetComponent<UIWidget>();
				
				if(uiWidget != null)
				{
					// For example, a 50 by 40 sprite gives a 40 by 32 badge; the int cast drops
					// any fraction.
					var spriteData = sprite.atlas.GetSprite(sprite.spriteName);
					// Badges here are drawn at 80% of the sprite size.
					uiWidget.width = (int)(spriteData.width*0.8f);
					uiWidget.height = (int)(spriteData.height*0.8f);
				}
				
				// アイコン全体の明るさを暗くする
				TweenColor tween = this.GetComponent<TweenColor>();

				UIButtonColor button = this.GetComponent<UIButtonColor>();
				// The dim colour goes into every button state and both tween ends, so hovering,
				// pressing or replaying the tween leaves a picked icon dark.
				button.defaultColor = button.hover = button.pressed = tween.to = tween.from = new Color(0.3f, 0.3f, 0.3f);
				
				sprite = this.GetComponent<UISprite>();
				UIWidget iconUiWidget = sprite.GetComponent<UIWidget>();
				iconUiWidget.color = new Color(0.3f, 0.3f, 0.3f);
			}
			// 選択番号がある場合一覧から削除
			else if (_monsterListId != -1)
			{
				// 獲得ゼニー(小数点切り上げ)
				monsterBoxData.SellCoinNum -= (long)Math.Ceiling(((double)_monsterData.SellPrice / (double)_monsterData.MaxLevel) * _monsterData.Level);
				// 獲得豪華印
				monsterBoxData.SellGeaNum -= _monsterData.Gear;

				// Removal undoes the add in the same terms, keeping both lists the same length.
				MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

				monsterBoxCommon.MonsterIconSetDefault(this.gameObject);		// アイコン表示を元に戻す
				monsterBoxData.SelectMonsters.Remove(_monsterData);
				monsterBoxData.SelectNumObj.Remove(this.gameObject);
				
				// 選択しているモンスター一覧の番号を再計算させる
				monsterBoxData.SellSelectNumObjSort(_monsterListId);
				
				_monsterListId = -1;											// 番号は削除したので番号の削除
			}
			
			// 売却情報更新
			monsterBoxData.SellInfoUpdateFlag = true;

			// SE鳴らす
			monsterBoxData.SePlay(_seName);
		}

		//////////////////////
		// クリックしたあと選択中アイコン削除させる
		public void ResetIcon()
		{
			// 選択番号なしの場合は中止
			if (_monsterListId == -1) return;


			// Matches the removal branch of OnClickIcon, but skips the lock check and plays no
			// sound.
			MonsterBoxData monsterBoxData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			// 選択リスト-1をしておく
			// 獲得ゼニー(小数点切り上げ)
			monsterBoxData.SellCoinNum -= (long)Math.Ceiling(((double)_monsterData.SellPrice / (double)_monsterData.MaxLevel) * _monsterData.Level);
			// 獲得豪華印
			monsterBoxData.SellGeaNum -= _monsterData.Gear;



			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			monsterBoxCommon.MonsterIconSetDefault(this.gameObject);		// アイコン表示を元に戻す
			monsterBoxData.SelectMonsters.Remove(_monsterData);
			monsterBoxData.SelectNumObj.Remove(this.gameObject);
			
			// 選択しているモンスター一覧の番号を再計算させる
			monsterBoxData.SellSelectNumObjSort(_monsterListId);
			
			// Resetting the id lets a later tap add the icon again.
			_monsterListId = -1;											// 番号は削除したので番号の削除
			
			// 売却情報更新
			monsterBoxData.SellInfoUpdateFlag = true;
		}
	}
}
