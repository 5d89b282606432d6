/*
 * Builds and maintains the grid of monster icons from which the base monster for a skill-up is
 * picked. Update watches flags on the shared MonsterBoxData. When both the party-update flag and
 * the base-icon-reset flag are set, it destroys the grid with IconDel and rebuilds it with
 * IconCreate. When only the party flag is set, it just refreshes each icon's lock sprite.
 * IconCreate filters SortMonsterList, lays the icons out six to a row, then pads the grid with hit
 * objects and adds a strip of SO hit objects below it. Start must have found MonsterBoxData before
 * any rebuild, since every step reads it.
 */
using UnityEngine;
using Monster = Dalledex.Model.Monster;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex
{
namespace Menu
{
public class SkillUpBaseSelCreate : MonoBehaviour {

	/// <summary>
	/// Shared MonsterBoxData found in Start; it holds the sorted list, the flags, SelectMonsters
	/// and the counts that this class reads and writes.
	/// </summary>
	private MonsterBoxData _monsterData;
	/// <summary>
	/// Position of the top-left grid slot in the parent's local space; x returns here at each new
	/// row, and y is the height of the first row.
	/// </summary>
	private	Vector3 _monsterIconPos = new Vector3(-300.0f, 186.0f, 0.0f);	//UI上のセンター位置
	/// <summary>
	/// Count of icons built by the last IconCreate, not counting padding; in the tutorial it also
	/// caps the list at five and picks the fifth icon for the arrow.
	/// </summary>
	private	int _monsterIconNum;														//モンスターの数
	private	Vector3	_tutorialArrowPos = new Vector3(20.0f, -100.0f, 0.0f);				//チュートリアル矢印オフセット
	/// <summary>
	/// Tutorial mode only lists monsters whose MonsterModelId equals this string.
	/// </summary>
	private string	_skillUpTuMonsterID = "M0010_5_r2";									//スキル上げ用モンスターID
	/// <summary>
	/// With these values, column c of row r sits at x = -300 + 120c and y = 186 - 128r; the eighth
	/// icon (r=1, c=1) lands at (-180, 58).
	/// </summary>
	private	int		_monsterIconLineNum = 6;									//1ラインのモンスター数
	private	float	_monsterIconXOfs = 120.0f;									//アイコン表示座標Xオフセット
	private	float	_monsterIconYOfs = 128.0f;									//アイコン表示座標Yオフセット
	/// <summary>
	/// Vertical step of the SO strip placed under the grid; half of it is also used to shift where
	/// the strip starts.
	/// </summary>
	private	float	_monsterIconYSoOfs = 16.0f;									//アイコン表示座標Yオフセット SO用

	/// <summary>
	/// Prefabs: a monster icon, an empty filler cell, the tutorial arrow and a strip row.
	/// </summary>
	public GameObject _iconObject;												//アイコンオブジェクト
	public GameObject _hitObject;													//ヒットオブジェクト
	public GameObject _arrowObject;												//矢印オブジェクト
	public GameObject _hitSoObject;												//ヒットオブジェクト

	/// <summary>
	/// Every object IconCreate adds (icons, fillers and strip rows), so IconDel can destroy them
	/// all and MakeMonsterIconUpdate can revisit them.
	/// </summary>
	private List<GameObject> _monsterIconList = new List<GameObject>();			//アイコンリスト

	// Use this for initialization

	void Start () {
		// Cached once; Update checks this for null before touching any flag.
		_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
	}

	/// <summary>
	/// Adds one icon per qualifying monster under SkillUpBaseSelIconCreate, then fillers and strip
	/// rows. It only empties the list, not the scene, so IconDel has to run first, as Update does.
	/// </summary>
	void IconCreate()
	{
		MonsterBoxCommon boxCommon = GameObject.Find ( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
		GameObject	monsterIconParent = GameObject.Find ("SkillUpBaseSelIconCreate");		//アイコンの親オブジェク
		long	count = _monsterData.SortMonsterList.Count;						//モンスターの数
		// Puts the scroll parent and its UIPanel clip offset back to fixed values, so each rebuilt
		// grid starts at the same scroll position.
		monsterIconParent.transform.parent.localPosition = new Vector3(-78.0f, -80.0f, 0.0f);

		UIPanel panel = monsterIconParent.transform.parent.gameObject.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -46.0f);

		_monsterIconList.Clear();											//リストの消去
		_monsterIconNum = 0;												//モンスター数を0にする
		int			lineNum = 0;											//アイコンライン数のクリア
		long idx;
		float x = _monsterIconPos.x;
		float y = _monsterIconPos.y;

		// Tutorial: at most five copies of the tutorial monster that have no skill-up yet and a
		// Type of at most 4.
		if (_monsterData.TutorialFlag)										//チュートリアル
		{
			for (idx=0; idx<count; idx++)								//モンスター数分繰り返し
			{
				if (_monsterIconNum >= 5)									//5列を超えていたら
					break;													//ループを抜ける

				Monster monster = _monsterData.SortMonsterList[(int)idx];	//モンスター情報
				if (_skillUpTuMonsterID != monster.MonsterModelId)			//チュートリアルで出るモンスター
					continue;												//違うモンスターの時は次へ
				if (monster.SkillUpCount > 0)								//スキル上限突破済み
					continue;												//次へ
				if ((int)monster.Type > 4)										//属性制限
					continue;												//次へ

				GameObject	iconObj = NGUITools.AddChild(monsterIconParent, _iconObject);		//オブジェクトの追加
				iconObj.name = "SkillUpBaseSelIcon" + monster.Id;
				// BaseMonsterId records the index in SortMonsterList, not the grid slot.
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)idx;

				// レベル
				GameObject	levelFontObj = iconObj.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject	levelNumFontObj = iconObj.transform.FindChild("Icon/LevelNumFont").gameObject;
				boxCommon.MonsterIconLevelSet ( _monsterData, levelFontObj, levelNumFontObj, monster, 0.0f, 0.0f, 403 );

				// アイコン
				GameObject	iconSprteObj = iconObj.transform.FindChild("Icon").gameObject;
				// x and y place this icon in its grid slot; the child sprites are set with zero
				// offsets.
				boxCommon.MonsterIconSetSprite(iconSprteObj, monster, x, y, 400);

				// 矢印
				if (_monsterIconNum == 4)
				{
					iconSprteObj = NGUITools.AddChild(iconSprteObj, _arrowObject);	//オブジェクトの追加
					iconSprteObj.transform.localPosition = _tutorialArrowPos;
					_monsterData.ArrowTuObj = iconSprteObj;
					_monsterData.ArrowTuObj.SetActive(false);
				}
				else
				{
					TapReaction	 tapReaction = iconSprteObj.GetComponent<TapReaction>();
					tapReaction.NoTapSignalObj = iconSprteObj;					//通常タップ
					_monsterData.SelectMonsters.Add(monster);
				}

				// 左アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LeftIcon").gameObject;
				boxCommon.MonsterIconLeftSetSprite(_monsterData, iconSprteObj, monster, 0.0f, 0.0f, 401);

				// 右アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconSprteObj, monster);

				// ロックアイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconSprteObj, monster);

				_monsterIconList.Add(iconObj);

				x += _monsterIconXOfs;							// X座標更新
				lineNum++;														// 次のライン
				// After six icons the layout wraps: x goes back to the left edge and y moves down
				// one row.
				if (lineNum >= _monsterIconLineNum)								// 1列(6個)表示した
				{
					lineNum = 0;												// 横の移動を0にする
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;						// Y座標変更

				}
				_monsterIconNum++;												// モンスターIconの数更新
			}
		}
		else //通常状態
		{
			// Normal mode walks the list twice, so monsters not in the main party come first and
			// main-party monsters follow, each group in SortMonsterList order. Each monster must
			// have a Type of at most 4 and pass SkillUpBaseMonsterCheck.
			for (idx=0; idx<count; idx++)									// 配合可モンスターから表示する
			{
				Monster monster = _monsterData.SortMonsterList[(int)idx];		// モンスター情報
				if(_monsterData.UseMonsterMainParty(monster.Id))					// 非表示出ない
					continue;
				if((int)monster.Type > 4) 											// 属性制限
					continue;													// 次へ
				if(!(_monsterData.SkillUpBaseMonsterCheck(monster)))
					continue;												//次へ

				GameObject	iconObj = NGUITools.AddChild(monsterIconParent, _iconObject);	//オブジェクトの追加
				iconObj.name = "SkillUpBaseSelIcon" + monster.Id;
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)idx;

				// レベル
				GameObject	levelFontObj = iconObj.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject	levelNumFontObj = iconObj.transform.FindChild("Icon/LevelNumFont").gameObject;
				boxCommon.MonsterIconLevelSet ( _monsterData, levelFontObj, levelNumFontObj, monster, 0.0f, 0.0f, 403 );

				// アイコン
				GameObject	iconSprteObj = iconObj.transform.FindChild("Icon").gameObject;
				boxCommon.MonsterIconSetSprite(iconSprteObj, monster, x, y, 400);

				// 左アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LeftIcon").gameObject;
				boxCommon.MonsterIconLeftSetSprite(_monsterData, iconSprteObj, monster, 0.0f, 0.0f, 401);

				// 右アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconSprteObj, monster);

				// ロックアイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconSprteObj, monster);

				_monsterIconList.Add(iconObj);

				x += _monsterIconXOfs;							// X座標更新
				lineNum++;														// 次のライン
				if (lineNum >= _monsterIconLineNum)								// 1列(6個)表示した
				{
					lineNum = 0;												// 横の移動を0にする
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;						// Y座標変更

				}
				_monsterIconNum++;												// モンスターIconの数更新
			}

			// Second pass, main-party monsters only; x, y and lineNum carry on from the first
			// pass, so these continue the same grid.
			for (idx=0; idx<count; idx++)						// 次に配合不可モンスターから表示する
			{
				Monster monster = _monsterData.SortMonsterList[(int)idx];		// モンスター情報
				if(!(_monsterData.UseMonsterMainParty(monster.Id)))					// 非表示出ない
					continue;
				if((int)monster.Type > 4) 											// 属性制限
					continue;													// 次へ
				if(!(_monsterData.SkillUpBaseMonsterCheck(monster)))
					continue;												//次へ

				GameObject	iconObj = NGUITools.AddChild(monsterIconParent, _iconObject);	//オブジェクトの追加
				iconObj.name = "SkillUpBaseSelIcon" + monster.Id;
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;
				iconObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)idx;

				// レベル
				GameObject	levelFontObj = iconObj.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject	levelNumFontObj = iconObj.transform.FindChild("Icon/LevelNumFont").gameObject;
				boxCommon.MonsterIconLevelSet ( _monsterData, levelFontObj, levelNumFontObj, monster, 0.0f, 0.0f, 403 );

				// アイコン
				GameObject	iconSprteObj = iconObj.transform.FindChild("Icon").gameObject;
				boxCommon.MonsterIconSetSprite(iconSprteObj, monster, x, y, 400);

				// 左アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LeftIcon").gameObject;
				boxCommon.MonsterIconLeftSetSprite(_monsterData, iconSprteObj, monster, 0.0f, 0.0f, 401);

				// 右アイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconSprteObj, monster);

				// ロックアイコン
				iconSprteObj = iconObj.transform.FindChild("Icon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconSprteObj, monster);

				_monsterIconList.Add(iconObj);

				x += _monsterIconXOfs;							// X座標更新
				lineNum++;														// 次のライン
				if (lineNum >= _monsterIconLineNum)								// 1列(6個)表示した
				{
					lineNum = 0;												// 横の移動を0にする
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;						// Y座標変更

				}
				_monsterIconNum++;												// モンスターIconの数更新
			}
		}

		// Stored so other code can read how many real icons this grid has.
		_monsterData.SkillUpBaseMonsterConut = _monsterIconNum;					// モンスターアイコン数を保存しておく

		// Pads the grid with hit objects up to whole rows, with at least four rows (24 cells). For
		// example, 7 icons round up to 12 and then rise to 24, giving 17 fillers and longb true;
		// 26 icons round up to 30, giving 4 fillers.
		count = _monsterIconNum;
		idx = _monsterIconNum;

		if ((count % 6) != 0)
		{
			count = count + 6 - (count % 6);
		}
		bool longb = false;
		// longb marks the minimum-size case, which later gets four strip rows instead of six.
		if (count < 24)
		{
			count = 24;
			longb = true;
		}
		// Fillers continue from the last icon's slot, and idx counts on from the icon count.
		for ( ; idx<count; idx++)
		{
			GameObject	iconSprteObj = NGUITools.AddChild(monsterIconParent, _hitObject);	// オブジェクトの追加
			_monsterIconList.Add(iconSprteObj);

			Vector3 vec = iconSprteObj.transform.localPosition;
			vec.x = x;
			vec.y = y;
			iconSprteObj.transform.localPosition = vec;

			x += _monsterIconXOfs;							// X座標更新
			lineNum++;														// 次のライン
			if (lineNum >= _monsterIconLineNum)								// 1列(6個)表示した
			{
				lineNum = 0;												// 横の移動を0にする
				x = _monsterIconPos.x;
				y -= _monsterIconYOfs;						// Y座標変更

			}
		}
		// The total is a multiple of six, so lineNum is back to 0 and y sits on the row below the
		// grid. Moving up half a row and down half a strip step sets the strip start. With 24
		// cells, y goes from -326 to -262 to -270.
		y += _monsterIconYOfs / 2.0f;
		y -= _monsterIconYSoOfs / 2.0f;

		// idx now equals the grid size, so count adds 4 or 6 strip rows after it.
		if (longb)
		{
			count = idx + 4;
		}
		else
		{
			count = idx + 6;
		}
		// Strip rows sit at x = 0 and step down 16 each time: -270, -286, -302 and -318 in the
		// 24-cell example.
		for ( ; idx<count; idx++)
		{
			GameObject	iconSprteObj = NGUITools.AddChild(monsterIconParent, _hitSoObject);	// オブジェクトの追加
			_monsterIconList.Add(iconSprteObj);

			Vector3 vec = iconSprteObj.transform.localPosition;
			vec.x = 0;
			vec.y = y;
			iconSprteObj.transform.localPosition = vec;

			y -= _monsterIconYSoOfs;
		}
	}

	/// <summary>
	/// Refreshes only the lock sprite of each entry that has an Icon/LockedIcon child, using the
	/// monster stored on its MonsterIconData; entries without that child are skipped.
	/// </summary>
	void MakeMonsterIconUpdate()
	{
		MonsterBoxCommon boxCommon = GameObject.Find ( "MonsterBoxData" ).GetComponent<MonsterBoxCommon>();
		foreach( GameObject iconObj in _monsterIconList )
		{
			if (iconObj.transform.FindChild("Icon/LockedIcon") != null)
			{
				GameObject	iconSprteObj = iconObj.transform.FindChild("Icon").gameObject;
				GameObject	lockObj = iconSprteObj.transform.FindChild("LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(lockObj, iconSprteObj.GetComponent<MonsterIconData>().BaseMonster);
			}
		}
	}

	/// <summary>
	/// DestroyImmediate removes the objects at once rather than at the end of the frame, so the
	/// IconCreate called right after it in Update builds without the old icons still present.
	/// </summary>
	void IconDel()
	{
		foreach( GameObject iconObj in _monsterIconList )
		{
			Object.DestroyImmediate(iconObj, true);
		}
		_monsterIconList.Clear();
	}

	// Update is called once per frame
	void Update () {
		// A full rebuild needs both flags; both are cleared first so the rebuild runs once per
		// request.
		if (_monsterData != null &&
			_monsterData.PartyMemberUpdateFlag &&
			_monsterData.MonsterBaseIconResetFlag)
		{
			_monsterData.MonsterBaseIconResetFlag = _monsterData.PartyMemberUpdateFlag = false;
			IconDel();
			IconCreate();
		}
		else if (_monsterData != null &&
			_monsterData.PartyMemberUpdateFlag)
		{
			// The party changed without a reset request, so the icons are kept and only their lock
			// sprites are updated.
			_monsterData.PartyMemberUpdateFlag = false;
			MakeMonsterIconUpdate();
		}
	}
}
}
}
