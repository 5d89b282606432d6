/*
 * Shows a dialog with one icon for each monster currently picked for sale, laid out in rows of
 * five, and passes the pending coin and gear totals to the dialog as message arguments. Update
 * watches RareIconUpdateFlag on the shared MonsterBoxData. When the flag is set, it clears the
 * flag, destroys the previous icons, rebuilds the icons and the dialog layout, then hides the
 * mask. Nothing happens until Start has found MonsterBoxData, because Update skips while it is
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class SellIconCreate : MonoBehaviour
	{
		private MonsterBoxData _monsterData;
		public GameObject _iconObject;
		public GameObject _dialogObject;

		// アイコン生成座標
		private Vector3 _monsterIconPos = new Vector3(-220, 50, 0);
		/// <summary>
		/// Icons per row. After this many, the next icon wraps back to x = -220 and moves one step
		/// of 110 lower.
		/// </summary>
		private int _monsterIconLineNum = 5;
		private float _monsterIconXOfs = 110;
		private float _monsterIconY = 100;
		
		/// <summary>
		/// Message y used when at most five icons (one row) are shown; the second value is used
		/// from six icons up.
		/// </summary>
		private float _monsterMojiStartY = -20;
		private float _monsterMojiStartY2 = -80;

		// ダイアログポップアップサイズ
		private int _dialogWSize = 600;
		private int _dialogHSize = 460;
		/// <summary>
		/// Dialog height for five or fewer icons; 460 is used from six icons up, when a second row
		/// appears.
		/// </summary>
		private int _dialogHSize2 = 360;
		
		/// <summary>
		/// Holds every icon clone made by IconCreate so DelIcon can destroy them before the next
		/// rebuild.
		/// </summary>
		private List<GameObject> _monsterIconList = new List<GameObject>();

		/////////////////////////////////////////////////////////
		/// 開始
		private void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		///////////////////////////////////////////////////////
		/// アイコン表示
		private void IconCreate()
		{
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			
			// サイズ、座標設定用
			GameObject baseObj = _dialogObject.transform.FindChild("Base").gameObject;
			
			// 表示に必要なデータ
			List<Monster> monsterList = new List<Monster>();

			// 必要データの作成
			long monsterNum = 0;
			// Copies SelectMonsters into a local list, so the loop below can index it and use its
			// count.
			foreach(Monster sellMonster in _monsterData.SelectMonsters)
			{
				monsterList.Add(sellMonster);
			}
			monsterNum = monsterList.Count;
			// 表示
			int listCnt = 0;

			float xPos;
			if(monsterNum >= 5){
				xPos = _monsterIconPos.x;
			}else if(monsterNum > 1){
				// Two to four icons are centred on x = 0. With 3 icons the start is (3-1)*-55 =
				// -110, giving -110, 0 and 110 at the 110 step.
				xPos = (monsterNum-1)*-55;
			}else{
				xPos = 0;
			}

			float yPos;
			// Six or more icons need two rows, so the first row starts higher at 100 instead of
			// 50; the second row then lands at 100 - 110 = -10.
			if(monsterNum >= 6){
				yPos = _monsterIconY;
			}else{
				yPos = _monsterIconPos.y;
			}
			
			GameObject iconObj;
			GameObject icon = _iconObject;
			for (long i = 0; i < monsterNum; ++i)
			{
				// 基盤モンスターの生成
				Monster monsterData = monsterList[(int)i];
				GameObject monsterClone = NGUITools.AddChild(baseObj, icon);
				
				iconObj = monsterClone.transform.FindChild("Icon").gameObject;
				monsterBoxCommon.MonsterIconSetSprite(iconObj, monsterData, xPos, yPos, 400);
				
				_monsterIconList.Add(monsterClone);
				
				// 他データ設定
				monsterClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monsterData;
				
				// 更新用座標更新
				xPos += _monsterIconXOfs;
				listCnt++;
				if (listCnt >= _monsterIconLineNum)
				{
					listCnt = 0;
					xPos = _monsterIconPos.x;
					yPos -= _monsterIconXOfs;
				}
			}
			
			// ウインドウサイズ変更
			DialogCommon dialogCommon = _dialogObject.GetComponent<DialogCommon>();
			// Width is fixed, while height below depends on the same six-icon threshold as the
			// icon rows.
			dialogCommon.Width = _dialogWSize;
			
			// 売却プラス部分文章挿入
			dialogCommon.MessageArgs.Clear();
			
			// ゼニー表示
			dialogCommon.MessageArgs.Add(_monsterData.SellCoinNum.ToString());
			
			// 豪華いん
			dialogCommon.MessageArgs.Add(_monsterData.SellGeaNum.ToString());
			
			if(monsterNum >= 6){
				dialogCommon.Height = _dialogHSize;
			}else{
				dialogCommon.Height = _dialogHSize2;
			}

			dialogCommon.Open();


			// 文章の座高改修
			iconObj = _dialogObject.transform.FindChild("Base/Message").gameObject;
			Vector3 pos = iconObj.transform.localPosition;
			// The message is moved only after Open, using the five-icon threshold: a single row
			// keeps it at -20, and two rows push it down to -80.
			if(monsterNum <= 5){
				yPos = _monsterMojiStartY;
			}else{
				yPos = _monsterMojiStartY2;
			}
			pos.y = yPos;
			iconObj.transform.localPosition = pos;
		}
		
		
		////////////////////////////////////////////////////////
		/// 表示削除
		private void DelIcon()
		{
			foreach (var baseMonsterObj in _monsterIconList)
			{
				// Destroys each icon from the previous build, then empties the list so the next
				// IconCreate starts from nothing.
				DestroyImmediate(baseMonsterObj, true);
			}
			_monsterIconList.Clear();
		}
		
		/////////////////////////////////////////////////////////
		/// 更新
		private void Update()
		{
			// 再表示
			if (_monsterData != null && _monsterData.RareIconUpdateFlag) 
			{
				// Cleared first, so the rebuild runs once per request rather than on every frame.
				_monsterData.RareIconUpdateFlag = false;
				DelIcon();
				IconCreate();
				
				_monsterData.SetMaskDisp(false);
			}
		}
	}
}
