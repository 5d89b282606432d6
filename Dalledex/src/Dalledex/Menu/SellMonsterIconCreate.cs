/*
 * Builds the sell screen's grid of owned monsters and keeps its dimming, lock marks and selection
 * numbers in step with the shared MonsterBoxData. Update reads two flags. When both are set, it
 * destroys and rebuilds the whole grid; when only PartyMemberUpdateFlag is set, it refreshes lock
 * and dim state. In both cases MonsterIconUpdate then redraws the selection numbers, recomputes
 * the sale totals and raises SellInfoUpdateFlag. Icons are named by monster Id so later lookups
 * can find them, and every created object goes into _monsterIconList for later deletion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class SellMonsterIconCreate : MonoBehaviour
	{
		private MonsterBoxData _monsterData;
		public GameObject _iconObject;					// アイコン部分
		public GameObject _hitObject;					// 空白部分
		public GameObject _hitSoObject;					// 空白部分2

		// アイコン生成座標
		private Vector3 _monsterIconPos = new Vector3(-300, 194, 0);
		/// <summary>
		/// Six icons per row; the padding count further down is also rounded to multiples of six.
		/// </summary>
		private int _monsterIconLineNum = 6;
		private float _monsterIconXOfs = 120;
		private float _monsterIconYOfs = 128;
		
		// 補正用
		private float _monsterIconYSoOfs = 16;
		
		/// <summary>
		/// Every object IconCreate adds, including padding cells and strips, so DelMonsterIcon can
		/// destroy all of them.
		/// </summary>
		private List<GameObject> _monsterIconList = new List<GameObject>();

		/////////////////////////////////////////////////////////
		/// 開始
		private void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		/////////////////////////////////////////////////////////
		/// アイコン生成
		private void IconCreate()
		{
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			
			GameObject baseObj = GameObject.Find("SellMonsterIconCreate");
			// モンスターの数を取得しておく
			long monsterNum = _monsterData.SortMonsterList.Count;

			// アイコン生成座標をもとに戻す
			baseObj.transform.parent.localPosition = new Vector3( -61, -80, 0);
			
			
			
			//ClipOffset
			UIPanel panel = baseObj.transform.parent.gameObject.GetComponent<UIPanel>();
			// The parent's position and its panel's clip offset are set back to fixed values, so
			// each rebuilt grid starts from the same scroll state.
			panel.clipOffset = new Vector2(0,-45);
			
			
			// リスト内容をクリアしておく
			_monsterIconList.Clear();
			
			// 生成表示開始
			int listCnt = 0;
			long i;
			float xPos = _monsterIconPos.x;
			float yPos = _monsterIconPos.y;
			GameObject iconObj;
			GameObject icon = _iconObject;
			
			// outGame有りの場合先に生成
			_monsterData.MonsterListNum = 0;
			// The first pass places monsters not in the main party, and the second pass places
			// party members after them. Both passes share xPos, yPos and listCnt, so the grid
			// continues without a gap.
			for (i = 0; i < monsterNum; ++i)
			{
				// 精鋭削除
				if(_monsterData.UseMonsterMainParty(_monsterData.SortMonsterList[(int)i].Id) == true){continue;}
				
				// 基盤モンスター情報生成
				Monster monsterData = _monsterData.SortMonsterList[(int)i];
				GameObject monsterClone = NGUITools.AddChild(baseObj, icon);
				// MonsterIconUpdate relies on this exact name to find the icon again.
				monsterClone.name = "SellMonsterIcon" + monsterData.Id;	// 固有名設定
			
				iconObj = monsterClone.transform.FindChild("Icon").gameObject;
				monsterBoxCommon.MonsterIconSetSprite(iconObj, monsterData, xPos, yPos, 400);
				// 基データ設定
				monsterClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monsterData;
				// Stores the index into SortMonsterList, not the grid position; party members are
				// placed later, so the two can differ.
				monsterClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;
				
				
				// outGame黒く塗りつぶす
				if(_monsterData.PowerUpUseMonster(monsterData.Id) == false || monsterData.Locked == true){
					// Darkened to 0.3 grey when PowerUpUseMonster returns false or the monster is
					// locked; MakeMonsterIconUpdate applies the same rule on refresh.
					monsterBoxCommon.IconSetColor(monsterClone.transform.FindChild("Icon").gameObject, new Color(0.3f,0.3f,0.3f));
				}

				// レベル表示
				iconObj = monsterClone.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject levelNumFont = monsterClone.transform.FindChild("Icon/LevelNumFont").gameObject;
				monsterBoxCommon.MonsterIconLevelSet(_monsterData, iconObj, levelNumFont, monsterData, 0, 0, 403);

				// 属性表示
				iconObj = monsterClone.transform.FindChild("Icon/LeftIcon").gameObject;
				monsterBoxCommon.MonsterIconLeftSetSprite(_monsterData, iconObj, monsterData, 0, 0, 401);

				// レア度表示
				iconObj = monsterClone.transform.FindChild("Icon/RightIcon").gameObject;
				monsterBoxCommon.MonsterIconRightSetSprite(iconObj, monsterData);
				
				// ロック
				iconObj = monsterClone.transform.FindChild("Icon/LockedIcon").gameObject;
				monsterBoxCommon.MonsterIconLockedSetSprite(iconObj, monsterData);
				

				_monsterIconList.Add(monsterClone);
				// 更新用座標更新
				xPos += _monsterIconXOfs;
				listCnt++;
				if (listCnt >= _monsterIconLineNum)
				{
					listCnt = 0;
					xPos = _monsterIconPos.x;
					yPos -= _monsterIconYOfs;
				}
				
				// カウント開始
				_monsterData.MonsterListNum++;
			}
			// outGame有りの場合後に生成
			for (i = 0; i < monsterNum; ++i)
			{
				// 精鋭
				if(_monsterData.UseMonsterMainParty(_monsterData.SortMonsterList[(int)i].Id) == false){continue;}
				
				// 基盤モンスター情報生成
				Monster monsterData = _monsterData.SortMonsterList[(int)i];
				GameObject monsterClone = NGUITools.AddChild(baseObj, icon);
				monsterClone.name = "SellMonsterIcon" + monsterData.Id;	// 固有名設定
			
				iconObj = monsterClone.transform.FindChild("Icon").gameObject;
				monsterBoxCommon.MonsterIconSetSprite(iconObj, monsterData, xPos, yPos, 400);
				// 基データ設定
				monsterClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monsterData;
				monsterClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;
				
				// outGame黒く塗りつぶす
				if(_monsterData.PowerUpUseMonster(monsterData.Id) == false || monsterData.Locked == true){
					monsterBoxCommon.IconSetColor(monsterClone.transform.FindChild("Icon").gameObject, new Color(0.3f,0.3f,0.3f));
				}

				// レベル表示
				iconObj = monsterClone.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject levelNumFont = monsterClone.transform.FindChild("Icon/LevelNumFont").gameObject;
				monsterBoxCommon.MonsterIconLevelSet(_monsterData, iconObj, levelNumFont, monsterData, 0, 0, 403);

				// 属性表示
				iconObj = monsterClone.transform.FindChild("Icon/LeftIcon").gameObject;
				monsterBoxCommon.MonsterIconLeftSetSprite(_monsterData, iconObj, monsterData, 0, 0, 401);

				// レア度表示
				iconObj = monsterClone.transform.FindChild("Icon/RightIcon").gameObject;
				monsterBoxCommon.MonsterIconRightSetSprite(iconObj, monsterData);
				
				// ロック
				iconObj = monsterClone.transform.FindChild("Icon/LockedIcon").gameObject;
				monsterBoxCommon.MonsterIconLockedSetSprite(iconObj, monsterData);
				

				_monsterIconList.Add(monsterClone);
				// 更新用座標更新
				xPos += _monsterIconXOfs;
				listCnt++;
				if (listCnt >= _monsterIconLineNum)
				{
					listCnt = 0;
					xPos = _monsterIconPos.x;
					yPos -= _monsterIconYOfs;
				}
				
				// カウント開始
				_monsterData.MonsterListNum++;
			}
			// MonsterListNum now counts the icons placed by both passes. The loop variable i has
			// stopped at the SortMonsterList count, and the padding loops continue from there.
			monsterNum = _monsterData.MonsterListNum;
			
			// 綺麗に並べるように数調整
			GameObject icons = _hitObject;
			if(monsterNum%6 != 0){
				// Rounds up to a full row; for example, 8 icons become 12.
				monsterNum = monsterNum + ( 6-(monsterNum%6) );
			}

			bool flg = false;
			// The grid is padded to at least 24 cells, and flg records that this minimum was
			// applied.
			if(monsterNum < 24){ 
				monsterNum = 24;
				flg = true;
			}
			
			// Adds two more rows. With 8 monsters, 12 becomes 24, then 36, so 28 _hitObject cells
			// fill grid positions 8 to 35.
			monsterNum = monsterNum + 12;
			for(;i < monsterNum; i++){
				iconObj = NGUITools.AddChild(baseObj, icons);
				_monsterIconList.Add(iconObj);
				
				Vector3 pos = iconObj.transform.localPosition;
				pos.x = xPos;
				pos.y = yPos;
				iconObj.transform.localPosition = pos;
				
				xPos += _monsterIconXOfs;
				listCnt++;
				if (listCnt >= _monsterIconLineNum)
				{
					listCnt = 0;
					xPos = _monsterIconPos.x;
					yPos -= _monsterIconYOfs;
				}
				
			}

			// The padded total is always a multiple of six, so yPos has already dropped one row
			// below the last row. Adding 64 and subtracting 8 places the first strip 72 below that
			// last row.
			icons = _hitSoObject;
			yPos += _monsterIconYOfs/2;
			yPos -= _monsterIconYSoOfs/2;
			// Adds four strips when the 24 minimum was applied and six otherwise. Each strip sits
			// at x = 0, 16 lower than the one before it.
			if(flg == true){
				monsterNum = monsterNum+4;
			}else{
				monsterNum = monsterNum+6;
			}
			for(;i < monsterNum; i++){
				iconObj = NGUITools.AddChild(baseObj, icons);
				_monsterIconList.Add(iconObj);
				
				Vector3 pos = iconObj.transform.localPosition;
				pos.x = 0;
				pos.y = yPos;
				iconObj.transform.localPosition = pos;
				
				yPos -= _monsterIconYSoOfs;
			}
		}

		/////////////////////////////////////////////////////////
		/// ロック表示のアップデート
		private void MakeMonsterIconUpdate()
		{
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();	
			
			foreach( var baseMonsterObj in _monsterIconList )
			{
				// Only entries with an Icon/LockedIcon child are refreshed; entries without that
				// child are skipped.
				if(baseMonsterObj.transform.FindChild("Icon/LockedIcon") != null) 
				{
					var baseObj = baseMonsterObj.transform.FindChild("Icon").gameObject;
					Monster monsterData = baseObj.GetComponent<MonsterIconData>().BaseMonster;
					var iconLocked = baseObj.transform.FindChild("LockedIcon").gameObject;
					monsterBoxCommon.MonsterIconLockedSetSprite(iconLocked, monsterData);
					
					// outGameカラー変換
					if(_monsterData.PowerUpUseMonster(monsterData.Id) == false || monsterData.Locked == true){
						// For an unusable or locked monster, ResetIcon runs before the icon is
						// darkened; usable ones are set back to full white.
						baseObj.GetComponent<SellMonsterSetIcon>().ResetIcon();
						monsterBoxCommon.IconSetColor(baseObj, new Color(0.3f,0.3f,0.3f));
					}else{
						monsterBoxCommon.IconSetColor(baseObj, new Color(1,1,1));
					}
				}
			}
		}
		
		/////////////////////////////////////////////////////////
		/// モンスターアイコンの現在溜まっているアイテムの表示
		private void MonsterIconUpdate()
		{
			// 表示番号
			int listId = 0;
			
			// SelectNumObj and both totals are rebuilt from SelectMonsters on every call, so
			// repeated calls do not add up.
			_monsterData.SelectNumObj.Clear();
			
			// 売却予定表示を消去
			_monsterData.SellGeaNum = _monsterData.SellCoinNum = 0;
			// Coins per monster are SellPrice scaled by Level/MaxLevel, rounded up: SellPrice
			// 1000, MaxLevel 30 and Level 7 give 233.33, counted as 234.
			foreach(Monster monsterData in _monsterData.SelectMonsters){
				// Looks up the icon by the name IconCreate gave it, as a direct child of this
				// object's transform.
				GameObject SellMonsterIcon = transform.FindChild("SellMonsterIcon" + monsterData.Id).gameObject;
				
				// 売却券表示
				var icon = SellMonsterIcon.transform.FindChild("Icon").gameObject;
				
				// 獲得ゼニー(小数点切り上げ)
				_monsterData.SellCoinNum += (long)Math.Ceiling(((double)monsterData.SellPrice / (double)monsterData.MaxLevel) * monsterData.Level);
				// 獲得豪華印
				_monsterData.SellGeaNum += monsterData.Gear;

				// 売却リストの番号を判別用に使う
				icon.GetComponent<SellMonsterSetIcon>().MonsterListId = listId+1;
				// 選定モンスター情報を渡す
				icon.GetComponent<SellMonsterSetIcon>().MonsterData = monsterData;
				
				// モンスター選択アニメ
				GameObject selectBgObj = icon.transform.FindChild("SelectBg").gameObject;
				selectBgObj.SetActive(true);
				
				// 選択番号表示
				GameObject selectObj = icon.transform.FindChild("SelectNum").gameObject;
				selectObj.SetActive(true);
				UISprite sprite = selectObj.GetComponent<UISprite>();
				// Selection order is shown 1-based, so the first selected monster uses
				// icon_select_1. The widget then takes that sprite's width and height from the
				// atlas.
				sprite.spriteName = "icon_select_"+(listId+1);
				UIWidget uiWidget = sprite.GetComponent<UIWidget>();
				
				if(uiWidget != null)
				{
					var spriteData = sprite.atlas.GetSprite(sprite.spriteName);
					uiWidget.width = spriteData.width;
					uiWidget.height = spriteData.height;
				}

				// アイコン全体の明るさを暗くする
				UIButtonColor button = icon.GetComponent<UIButtonColor>();
				// Default, hover and pressed colours and both tween endpoints are all set to 0.3
				// grey, so each of these states keeps a selected icon dark.
				button.defaultColor = button.hover = button.pressed = new Color(0.3f, 0.3f, 0.3f);

				TweenColor tweenColor = icon.GetComponent<TweenColor>();
				tweenColor.to = tweenColor.from = new Color(0.3f, 0.3f, 0.3f);

				sprite = icon.GetComponent<UISprite>();
				UIWidget iconUiWidget = sprite.GetComponent<UIWidget>();
				iconUiWidget.color = new Color(0.3f, 0.3f, 0.3f);
				
				// Kept so that SellMonsterInfoBtn's reset can restore these icons later.
				_monsterData.SelectNumObj.Add(icon);
				
				listId++;
			}
			
			// 売却情報更新
			_monsterData.SellInfoUpdateFlag = true;
		}
		
		/////////////////////////////////////////////////////////
		/// アイコン削除
		private void DelMonsterIcon()
		{
			foreach( var baseMonsterObj in _monsterIconList )
			{
				DestroyImmediate(baseMonsterObj, true);
			}
			_monsterIconList.Clear();
		}
		
		/////////////////////////////////////////////////////////
		/// 更新
		private void Update()
		{
			// モンスターアイコン再表示確認
			if (_monsterData != null && _monsterData.PartyMemberUpdateFlag && _monsterData.MonsterBaseIconResetFlag) 
			{
				// Both flags are cleared before rebuilding, so the rebuild runs once per request.
				_monsterData.MonsterBaseIconResetFlag = _monsterData.PartyMemberUpdateFlag = false;
				DelMonsterIcon();
				IconCreate();
				// MonsterIconUpdate has to follow IconCreate because it finds icons by the names
				// IconCreate assigns.
				MonsterIconUpdate();
			}
			// モンスターアイコンロック表示変換
			else if (_monsterData != null && _monsterData.PartyMemberUpdateFlag) 
			{
				_monsterData.PartyMemberUpdateFlag = false;
				MakeMonsterIconUpdate();
				MonsterIconUpdate();
			}
		}
	}
}
