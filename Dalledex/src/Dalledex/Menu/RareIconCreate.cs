/*
 * Fills a dialog with icons for the monsters in MonsterBoxData.SelectMonsters whose Rarity is 3 or
 * more, five to a row. It then sizes and opens the dialog and moves its message label. Update runs
 * this delete-and-rebuild whenever RareIconUpdateFlag is set, then calls SetMaskDisp(false).
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Model;

namespace Dalledex.Menu {
public class RareIconCreate : MonoBehaviour
{
	private MonsterBoxData _monsterData = null;
	private Vector3 _monsterIconPos = new Vector3(-220f, 50f, 0f);
	private int _monsterIconLineNum = 5;
	private float _monsterIconXOfs = 110f;
	private float _monsterIconY = 100f;

	///5以下の場合の位置
	private float _monsterMojiStartY = -20f;
	
	///6以上の場合の位置
	private float _monsterMojiStartY2 = -80f;

	///最大の場合
	private int _dialogWSize = 600;
	/// <summary>
	/// Dialog height for six or more icons; _dialogHSize2 is used otherwise.
	/// </summary>
	private int _dialogHSize = 420;
	private int _dialogHSize2 = 320;

	private List<GameObject> _monsterIconList = new List<GameObject>();
	public GameObject _iconObject;
	public GameObject _dialogObject;

	void Start()
	{
		_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
	}

	private void IconCreate()
	{
		///モンスターアイコンを作る
		
		MonsterBoxCommon mBoxCmn = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
		
		GameObject parentObj;
		GameObject cObj;
		
		parentObj = ((GameObject)_dialogObject.transform.FindChild("Base").gameObject);
		
		///レアリティ3以上のモンスターを表示する
		List<Monster> rarityList = new List<Monster>();
		long num;
		long sNum;
		foreach (Monster data in _monsterData.SelectMonsters)
		{
			if (data.Rarity >= 3)
			{
				rarityList.Add(data);
			}
		}
		num = rarityList.Count;

		int wCnt = 0;
		float x;
		float y;
		// Five or more icons start at -220. Two to four are centred: for example, 3 icons start at
		// -110, giving -110, 0 and 110. One icon sits at 0, and with none the loop does nothing.
		if (num >= 5) {x = _monsterIconPos.x;} else if (num > 1) {x = (float)(num-1)*-55f;} else {x = 0;}
		// Six or more icons start at y 100 to make room for a second row; fewer use 50.
		if (num >= 6) {y = _monsterIconY;} else {y = _monsterIconPos.y;}

		///複製元
		GameObject orgObj;
		GameObject cObjClone;
		orgObj = _iconObject;
		
		for (sNum=0;sNum<num;sNum++)
		{
			Monster monster = (Monster)rarityList[(int)sNum];
			
			///アイコンを追加
			cObjClone = NGUITools.AddChild(parentObj, orgObj);
			cObj = cObjClone.transform.FindChild("Icon").gameObject;
			mBoxCmn.MonsterIconSetSprite(cObj, monster, x, y, 400);

			///アイコンの格納
			_monsterIconList.Add(cObjClone);
			
			((GameObject)cObjClone.transform.FindChild("Icon").gameObject).GetComponent<MonsterIconData>().BaseMonster = monster;

			///次の表示
			x+=_monsterIconXOfs;

			wCnt++;
			if (wCnt >= _monsterIconLineNum)
			{
				wCnt = 0;
				x = _monsterIconPos.x;
				// The row drop reuses the horizontal step of 110.
				y -= _monsterIconXOfs;
			}
		}

		DialogCommon dialogCom = _dialogObject.GetComponent<DialogCommon>();
		dialogCom.Width = _dialogWSize;
		// Width is always 600. Height is 420 for six or more icons and 320 otherwise, so the
		// dialog opens even when no rare monsters are found.
		if (num >= 6)
		{
			dialogCom.Height = _dialogHSize;
		}
		else
		{
			dialogCom.Height = _dialogHSize2;
		}
		dialogCom.Open();
		
		cObj = ((GameObject)_dialogObject.transform.FindChild("Base/Message").gameObject);
		Vector3 cPos = cObj.transform.localPosition;
		// The message moves lower when there is a second row of icons.
		if (num <= 5)
		{
			y = _monsterMojiStartY;
		}
		else
		{
			y = _monsterMojiStartY2;
		}
		cPos.y = y;
		cObj.transform.localPosition = cPos;
	}

	///生成したアイコンを削除
	private void DelIcon()
	{
		foreach (GameObject obj in _monsterIconList)
		{
			UnityEngine.Object.DestroyImmediate(obj, true);
		}
		_monsterIconList.Clear();
	}

	void Update()
	{
		if (_monsterData != null && _monsterData.RareIconUpdateFlag == true)
		{
			_monsterData.RareIconUpdateFlag = false;

			///生成済みのアイコンを削除
			DelIcon();

			///アイコンを生成
			IconCreate();

			///マスク解除処理
			_monsterData.SetMaskDisp(false);
		}
	}

}
}
