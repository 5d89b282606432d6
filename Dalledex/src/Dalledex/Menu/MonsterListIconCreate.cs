/*
 * Builds a scrolling grid of monster icons from the sorted monster list held by the shared
 * MonsterBoxData object, then pads the grid with filler hit objects and a short column of lower
 * hit objects. Icons are laid out six per row, with monsters outside the main party first and
 * party members after them. Every created object is kept in one list so the whole grid can be
 * destroyed and rebuilt. Update polls two flags on MonsterBoxData: both set triggers a full
 * rebuild, while the party flag alone only refreshes each icon's locked sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Dalledex;
using Dalledex.Menu;
using Dalledex.Model;

namespace Dalledex.Menu{
public class MonsterListIconCreate : MonoBehaviour {

	private MonsterBoxData _MonsterData;

	/// <summary>
	/// Local position of the first grid cell; later cells step right and down from here.
	/// </summary>
	private	Vector3	_monsterIconPos		= new Vector3( -300.0f, 186.0f, 0.0f );		//座標
	
	/// <summary>
	/// Cells per row before wrapping. The padding step in IconCreate uses a literal 6, so it does
	/// not follow this field.
	/// </summary>
	private	int		_monsterIconLineNum	= 6;		//アイコン並び

	/// <summary>
	/// Horizontal distance between neighbouring cells.
	/// </summary>
	private	float	_monsterIconXOfs	= 120.0f;	//確保エリアサイズ
	/// <summary>
	/// Vertical distance between rows.
	/// </summary>
	private	float	_monsterIconYOfs	= 128.0f;	//確保エリアサイズ
	/// <summary>
	/// Vertical distance between the lower hit objects, which stack in one column.
	/// </summary>
	private	float	_monsterIconYSoOfs	=  16.0f;	//確保エリアサイズ

	/// <summary>
	/// Every object IconCreate adds (monster icons and both kinds of hit objects), so
	/// DelMonsterIcon can remove them all.
	/// </summary>
	List<GameObject>	_MonsterIconList	= new List<GameObject>();

	public GameObject	_iconObject;					//アイコンオブジェ
	public GameObject	_hitObject;						//当たりオブジェ
	public GameObject	_hitSoObject;					//当たりオブジェ

	void Start () {

		_MonsterData = GameObject.Find( "MonsterBoxData" ).GetComponent< MonsterBoxData >();

	}


	/// <summary>
	/// Places icons in two passes over SortMonsterList, then adds filler cells and lower buttons.
	/// The running iconNum, iconOfsX and iconOfsY carry over between all four loops, so each loop
	/// continues the layout where the previous one stopped.
	/// </summary>
	void IconCreate() {

		MonsterBoxCommon	boxCompo 	  = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

		GameObject			pObject		 = gameObject;
		long				iocnAllNum	 = _MonsterData.SortMonsterList.Count;
		
		// 原点位置を変更
		pObject.transform.parent.localPosition = new Vector3( -74.0f, -84.0f, 0.0f );
		
		// クリッピングエリアを設定
		UIPanel	panel				 = pObject.transform.parent.gameObject.GetComponent<UIPanel>();
		panel.clipOffset			 = new Vector2( 0.0f, -42.0f );

		int		iconNum				 = 0;
		float	iconOfsX			 = _monsterIconPos.x;
		float	iconOfsY			 = _monsterIconPos.y;
		GameObject	LevelFont;
		GameObject	LevelNumFont;

		// 編成中以外
		GameObject			iocnObject	 = _iconObject;
		// Counts the monster icons placed by both passes. The filler loop later starts from this
		// value.
		_MonsterData.MonsterListNum		 = 0L;
		for( long i = 0L; i < iocnAllNum; i++ ) {


			Monster				BaseMonster     		= _MonsterData.SortMonsterList[(int)i];

			// Party members are skipped here and placed by the second pass, so they follow every
			// other monster in the grid.
			if (_MonsterData.UseMonsterMainParty(BaseMonster.Id)){			// 編成出ないか
				continue;
			}

			GameObject			MonsterObj				= NGUITools.AddChild( pObject, iocnObject );	// 使用するモンスターアイコン
			MonsterObj.name 							= "MonsterListIcon" + BaseMonster.Id;
			MonsterObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster							= BaseMonster;
			// Stores the monster's index in SortMonsterList, not its position in the grid.
			MonsterObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId							= (int)i;

			LevelFont				 = MonsterObj.transform.FindChild("Icon/LevelFont").gameObject;
			LevelNumFont			 = MonsterObj.transform.FindChild("Icon/LevelNumFont").gameObject;

			boxCompo.MonsterIconLevelSet(					//レベル
				_MonsterData,								//ボックスデータ
				LevelFont,									//上の数字オブジェ
				LevelNumFont,								//下の数字オブジェ
				BaseMonster,								//モンスターデータ
				0,											//表示形式
				0,											//数字間オフセット
				403);										//Depth


			GameObject			iconIconObject			 = MonsterObj.transform.FindChild("Icon").gameObject;

			boxCompo.MonsterIconSetSprite(					//本体
				iconIconObject,								//アイコンオブジェクト
				BaseMonster,										//モンスターデータ
				iconOfsX,								//座標X
				iconOfsY,								//座標Y
				400);										//Depth

			GameObject			MonsterLeftIconObj				= MonsterObj.transform.FindChild("Icon/LeftIcon").gameObject;

			boxCompo.MonsterIconLeftSetSprite(				//左上付属データ
				_MonsterData,								//ボックスデータ
				MonsterLeftIconObj,							//左アイコンオブジェクト
				BaseMonster,										//モンスターデータ
				0,											//表示位置Ｘ
				0,											//表示位置Ｙ
				401);										//Depth

			GameObject	MonsterRightIconObj	= MonsterObj.transform.FindChild("Icon/RightIcon").gameObject;

			boxCompo.MonsterIconRightSetSprite(				//右上付属データ
				MonsterRightIconObj,						//右アイコンオブジェクト
				BaseMonster										//モンスターデータ
				);

			GameObject	MonsterLockedIconObj	= MonsterObj.transform.FindChild("Icon/LockedIcon").gameObject;

			boxCompo.MonsterIconLockedSetSprite(			//ベリーアイコンデータ
				MonsterLockedIconObj,						//ベリーアイコンオブジェクト
				BaseMonster										//モンスターデータ
				);

			_MonsterIconList.Add(MonsterObj);

			// 座標更新
			iconOfsX							+= _monsterIconXOfs;
			iconNum++;
			// Wraps after six cells. For example, the seventh icon goes back to x = -300 on a new
			// row at y = 186 - 128 = 58.
			if( iconNum >= _monsterIconLineNum ) {
				iconNum				 = 0;
				iconOfsX			 = _monsterIconPos.x;
				iconOfsY			-= _monsterIconYOfs;
			}

			_MonsterData.MonsterListNum++;
		}

		// 編成中
		for( long i = 0L; i < iocnAllNum; i++ ) {


			Monster				BaseMonster     		= _MonsterData.SortMonsterList[(int)i];

			// Mirror of the first pass: only party members are placed here.
			if (!_MonsterData.UseMonsterMainParty(BaseMonster.Id)){			// 編成不在か
				continue;
			}

			GameObject			MonsterObj				= NGUITools.AddChild( pObject, iocnObject );	// 使用するモンスターアイコン
			MonsterObj.name 							= "MonsterListIcon" + BaseMonster.Id;
			MonsterObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster							= BaseMonster;
			MonsterObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId							= (int)i;

			LevelFont				 = MonsterObj.transform.FindChild("Icon/LevelFont").gameObject;
			LevelNumFont			 = MonsterObj.transform.FindChild("Icon/LevelNumFont").gameObject;

			boxCompo.MonsterIconLevelSet(					//レベル
				_MonsterData,								//ボックスデータ
				LevelFont,									//上の数字オブジェ
				LevelNumFont,								//下の数字オブジェ
				BaseMonster,										//モンスターデータ
				0,											//表示形式
				0,											//数字間オフセット
				403);										//Depth


			GameObject			iconIconObject			 = MonsterObj.transform.FindChild("Icon").gameObject;

			boxCompo.MonsterIconSetSprite(					//本体
				iconIconObject,								//アイコンオブジェクト
				BaseMonster,										//モンスターデータ
				iconOfsX,								//座標X
				iconOfsY,								//座標Y
				400);										//Depth

			GameObject			MonsterLeftIconObj				= MonsterObj.transform.FindChild("Icon/LeftIcon").gameObject;

			boxCompo.MonsterIconLeftSetSprite(				//左上付属データ
				_MonsterData,								//ボックスデータ
				MonsterLeftIconObj,							//左アイコンオブジェクト
				BaseMonster,										//モンスターデータ
				0,											//表示位置Ｘ
				0,											//表示位置Ｙ
				401);										//Depth

			GameObject	MonsterRightIconObj	= MonsterObj.transform.FindChild("Icon/RightIcon").gameObject;

			boxCompo.MonsterIconRightSetSprite(				//右上付属データ
				MonsterRightIconObj,						//右アイコンオブジェクト
				BaseMonster										//モンスターデータ
				);

			GameObject	MonsterLockedIconObj	= MonsterObj.transform.FindChild("Icon/LockedIcon").gameObject;

			boxCompo.MonsterIconLockedSetSprite(			//ベリーアイコンデータ
				MonsterLockedIconObj,						//ベリーアイコンオブジェクト
				BaseMonster										//モンスターデータ
				);

			_MonsterIconList.Add(MonsterObj);

			// 座標更新
			iconOfsX							+= _monsterIconXOfs;
			iconNum++;
			if( iconNum >= _monsterIconLineNum ) {
				iconNum				 = 0;
				iconOfsX			 = _monsterIconPos.x;
				iconOfsY			-= _monsterIconYOfs;
			}
			
			_MonsterData.MonsterListNum++;
		}


		// 当たりボタン
		iocnAllNum 								 = _MonsterData.MonsterListNum;

		iocnObject								 = _hitObject;
		// Rounds the monster count up to a whole row, e.g. 14 becomes 14 + (6 - 2) = 18.
		if( ( iocnAllNum % 6L ) != 0 ) {
			iocnAllNum += 6L - iocnAllNum % 6L;
		}

		bool	_hitMoFlag						 = false;
		// At least four rows (24 cells) are always laid out, even for an empty list. The flag
		// records that this minimum applied.
		if( iocnAllNum < 24L ) {
			iocnAllNum							 = 24L;
			_hitMoFlag							 = true;
		}
		
		// Fills the remaining cells with hit objects on the same grid. For example, 14 icons
		// padded to 24 give 10 fillers.
		for( long i = _MonsterData.MonsterListNum; i < iocnAllNum ; i++ ) {
			GameObject	hitObj					 = NGUITools.AddChild( pObject, iocnObject );

			_MonsterIconList.Add(hitObj);

			Vector3 hitPos 							 = hitObj.transform.localPosition;
			hitPos.x								 = iconOfsX;
			hitPos.y								 = iconOfsY;
			hitObj.transform.localPosition			 = hitPos;
			
			// 座標更新
			iconOfsX							+= _monsterIconXOfs;
			iconNum++;
			if( iconNum >= _monsterIconLineNum ) {
				iconNum				 = 0;
				iconOfsX			 = _monsterIconPos.x;
				iconOfsY			-= _monsterIconYOfs;
			}
		}

		//下あたりボタン
		iocnObject								 = _hitSoObject;
		// The total cell count is now a multiple of six, so iconNum is 0 and iconOfsY is one row
		// below the last row. Adding 64 and then subtracting 8 puts the first lower button 72
		// below the last row's y.
		iconOfsY								+= _monsterIconYOfs / 2;
		iconOfsY								-= _monsterIconYSoOfs / 2;

		long	hitSoStart						 = iocnAllNum;
		// Four lower buttons follow when the grid was raised to the 24-cell minimum, and six
		// otherwise.
		if( _hitMoFlag ) {
			iocnAllNum							+= 4L;
		}
		else {
			iocnAllNum							+= 6L;
		}

		for( long i = hitSoStart; i < iocnAllNum ; i++ ) {
			GameObject	hitObj					 = NGUITools.AddChild( pObject, iocnObject );

			_MonsterIconList.Add(hitObj);

			Vector3 hitPos 							 = hitObj.transform.localPosition;
			hitPos.x								 = 0.0f;
			hitPos.y								 = iconOfsY;
			hitObj.transform.localPosition			 = hitPos;
			
			// 座標更新
			iconOfsY							-= _monsterIconYSoOfs;
		}
	}


	/// <summary>
	/// Re-applies only the locked sprite on existing icons, using the monster stored in each icon's
	/// MonsterIconData. The grid is not rebuilt.
	/// </summary>
	void MakeMonsterIconUpdate() {

		MonsterBoxCommon	boxCompo 	  = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
	
		foreach (GameObject ComObj in _MonsterIconList) {
			// Entries with no Icon/LockedIcon child are skipped, such as hit objects whose prefab
			// lacks that path.
			if( ComObj.transform.FindChild("Icon/LockedIcon") != null ) {

				GameObject			IconObj = ComObj.transform.FindChild("Icon").gameObject;
				MonsterIconData		iconData = IconObj.GetComponent<MonsterIconData>();

				GameObject	MonsterLockedIconObj	= IconObj.transform.FindChild("LockedIcon").gameObject;

				boxCompo.MonsterIconLockedSetSprite(			//ベリーアイコンデータ
					MonsterLockedIconObj,						//ベリーアイコンオブジェクト
					iconData.BaseMonster									//モンスターデータ
					);
			}
		}
	}


	/// <summary>
	/// Destroys every tracked object immediately, passing true so asset destruction is allowed, and
	/// then empties the list so IconCreate starts from nothing.
	/// </summary>
	void DelMonsterIcon() {
		foreach (GameObject ComObj in _MonsterIconList) {
			DestroyImmediate(ComObj, true);
		}

		_MonsterIconList.Clear();
	}



	/************************************************************/
	// -> Update : WebAPI通信結果をまつ
	/************************************************************/
	void Update () {

		// A full rebuild needs both flags set and clears both. With only the party flag set, the
		// else branch just refreshes locked sprites.
		if( ( _MonsterData != null )&&( _MonsterData.PartyMemberUpdateFlag == true )&&( _MonsterData.MonsterBaseIconResetFlag == true ) ) {

			_MonsterData.MonsterBaseIconResetFlag	 = false;
			_MonsterData.PartyMemberUpdateFlag		 = false;

			DelMonsterIcon();

			IconCreate();

		}
		else if( ( _MonsterData != null )&&( _MonsterData.PartyMemberUpdateFlag == true ) ) {
			
			// The flag is cleared before refreshing, so each request is handled once.
			_MonsterData.PartyMemberUpdateFlag		 = false;
			
			MakeMonsterIconUpdate();
		}

	}

}

}//namespace Menu
