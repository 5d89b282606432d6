/*
 * Detail button on a generated bingo plate. After the click bounce, it parses the plate's index
 * from its object name and stores that index and the difficulty name in BingoMenuData. It then
 * raises BingoDetailInfoUpdateFlag and asks SceneBingoMenu to show BingoMenuDetail.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class BingoMenuShowDetailBtn : MonoBehaviour {

	[SerializeField] private string _seName;
		
	// シーンの各部盤管理スクリプトを保持
	BingoMenuData _bingomenuData;

	//
	// ステータス詳細ボタンのプレハブをGenerateDetailBingoListから受け取る
	//
	public string BingoDifficultyName = null;
	GameObject obj = null;

	void Awake()
	{
		// シーン情報の取得
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
		obj = this.gameObject;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnShowDetailAnim()
	{
		TweenScale anime = _bingomenuData.SetBtnClickAnime(gameObject);
		anime.ResetToBeginning();
		anime.Play();

		EventDelegate.Add( anime.onFinished , OnShowDetail );
	}

	public void OnShowDetail()
	{
		_bingomenuData.SetMaskDisp(false);	// マスクを戻す
		_bingomenuData.SePlay( _seName );	//サウンド再生

		// GenerateDetailBingoList names plates "BingoPlateCell" plus an index, and that prefix is
		// 14 characters, so "BingoPlateCell3" yields "3". A name in any other form makes
		// long.Parse throw.
		string BingoDifficultyIdText = obj.name.Substring( 14 );
		long BingoDifficultyId = long.Parse( BingoDifficultyIdText );

		_bingomenuData.SelectCardDifficultyID = BingoDifficultyId;

		// The raw name key is copied, as set by GenerateDetailBingoList, not the localized text.
		_bingomenuData.BingoDifficultyName = BingoDifficultyName;

		_bingomenuData.BingoDetailInfoUpdateFlag = true;

		SceneBingoMenu scene = GameObject.Find ("BingoMenu").GetComponent<Dalledex.Menu.SceneBingoMenu> ();
		scene.WarningDisp( true , "BingoMenuDetail" );
	}
}
}
