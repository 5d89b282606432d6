/*
 * Fills one row of the present list from a Gift. SetData sets the name, the icon and either an
 * item count or a monster level, and stores the gift id. A click reports that id to the owning
 * PresentBox unless the check mark is already shown, and SetCheck turns that mark on. SetMessage
 * wraps the message into at most two labels, and SetDeadLine converts the deadline into a
 * remaining-day count.
 */
using Dalledex.Model;
using UnityEngine;

public class PresentData : MonoBehaviour
{
	/// <summary>
	/// Pixel width beyond which a description line counts as full.
	/// </summary>
	private const float MASSAGE_MAX_WIDTH1 = 490f; // メッセージ幅

	private const char NEXT_LINE_CODE = '\n';
	
	public UILabel[] label_description;
	public UILabel label_timeLeft;
	public UILabel label_presentName;
	public UILabel label_presentCnt;

	public UISprite icon_present;
	public NumberSprite icon_Lv;
	public NumberSprite name_Lv;
	public UILabel name_Count;

	public GameObject icon_check;

	private PresentBox _presentBox;
	private int m_presentID;

	
	void Awake ()
	{

	}
	

	void Update ()
	{

	}

	void OnClick ()
	{
		// Once the received check is visible, clicks are ignored.
		if ( icon_check.activeSelf == false )
		{
			_presentBox.OnClickPresentData( m_presentID );
		}
	}

	public void SetData( PresentBox _box , Gift _data )
	{
		_presentBox = _box;

		//--プレゼントの個数が１だったら
		if( _data.Count <= 1 )
		{
			label_presentCnt.gameObject.SetActive( false );
		}

		//--有効期限が０日だったら
		if( _data.Deadline == "0" )
		{
			// A deadline of "0" hides the time-left label and also skips SetDeadLine below.
			label_timeLeft.gameObject.SetActive( false );
		}

		//--受け取りチェックをはずす。
		icon_check.SetActive( false );

		//--メッセージをしめす。
		SetMessage( _data.Message );

		//--取得期限をしめす。
		if( _data.Deadline != "0" )
		{
			label_timeLeft.text = SetDeadLine( _data.Deadline );
		}
		string _name = GameData.GetLocalizedText( _data.Name , string.Empty );

		//--モンスターじゃなかったら
		if( _data.GiftKind != gv.GiftType.Monster )
		{
			//--アイテムの名前をしめす
			label_presentName.text = _name;

			//--アイテムの数をしめす
			name_Count.text = ( _data.Count > 1 ) ? "x " + _data.Count : string.Empty;
			label_presentCnt.text = ( _data.Count > 1 ) ? "x " + _data.Count : string.Empty;

			//--オブジェクトの位置調整
			Vector3 lPosition = Vector3.zero;
					
			// Puts the count 15 units right of the name label's current width, so the name text
			// must be set before this line.
			lPosition.x += label_presentName.localSize.x + 15;
			name_Count.transform.localPosition = lPosition;

			icon_present.atlas = GameHelper.GetItemIconAtlas( _data.GiftModelId ).GetComponent<UIAtlas>();
			icon_present.spriteName = GameHelper.GenerateItemIconName( _data.GiftModelId , true );

			name_Lv.gameObject.SetActive( false );
			icon_Lv.gameObject.SetActive( false );
		}
		//--もんすたーだったら。
		else
		{
			//--モンスターの名前をしめす
			label_presentName.text = _name;

			//--モンスターのレベルをしめす
			name_Lv.text = "L" + _data.GiftMonsterLevel;
			icon_Lv.text = "L" + _data.GiftMonsterLevel;

			//--オブジェクトの位置調整
			Vector3 pos = Vector3.zero;
					
			// The level sprite uses the same placement as the count, 2 units lower.
			pos.x += label_presentName.localSize.x + 15;
			pos.y -= 2;
			name_Lv.transform.localPosition = pos;

			//--モンスターのアイコンを描画。
			icon_present.atlas = GameHelper.GetMonsetrIconAtlas( _data.GiftModelId ).GetComponent<UIAtlas>();
			icon_present.spriteName = GameHelper.GenerateMonsterIconName( _data.GiftModelId , true);

			name_Count.gameObject.SetActive( false );
			label_presentCnt.gameObject.SetActive( false );

		}
		//--自身のプレゼントボックスIDを取得
		m_presentID = int.Parse( _data.Id );
	}

	public int GetPresentID()
	{
		return m_presentID;
	}

	/*
	 * 受け取り済みならチェック表示を付ける
	 */
	public void SetCheck()
	{
		icon_check.SetActive( true );
	}

	/*
	 * プレゼントデータの説明を生成
	 */
	private void SetMessage( string _message )
	{
		//--テキストのカラを入れておかないと、2行目を取得することができない。
		label_description[0].text = string.Empty;
		label_description[1].text = string.Empty;

		int _lineCnt = 0;

		foreach( char _c in _message )
		{
			if( _lineCnt == 0 )
			{
				// Width is checked before the current character is added, so a line can run past
				// the limit by one character before the switch; a newline also moves to line two
				// and is not drawn itself.
				if( label_description[_lineCnt].drawingDimensions.z > MASSAGE_MAX_WIDTH1 || _c == NEXT_LINE_CODE )
				{
					_lineCnt = 1;
				}
			}

			else if( _lineCnt == 1 )
			{
				if( label_description[_lineCnt].drawingDimensions.z > MASSAGE_MAX_WIDTH1 || _c == NEXT_LINE_CODE )
				{
					// When line two fills or a second newline arrives, "..." is appended and the
					// rest of the message is dropped.
					label_description[_lineCnt].text += "...";
					break;
				}
			}

			if( _c != NEXT_LINE_CODE )
			{
				label_description[_lineCnt].text += _c;
			}
		}
	}

	/*
	 * プレゼントの受取期限が何日あるかを計算
	 */
	public string SetDeadLine( string _deadline )
	{
		string _timeLeft = string.Empty;

		//--現在の時刻を取得
		System.DateTime JST = System.DateTime.UtcNow;
		// Takes the current UTC time shifted by nine hours, and the parsed deadline is compared
		// against that.
		JST = JST.AddHours( 9 );

		// TimeSpan.Days truncates toward zero, so +1 turns 2 days 5 hours into "3" and anything
		// under a day into "1".
		System.TimeSpan AST = System.DateTime.Parse( _deadline ) - JST;

		//--残り日数をスッリンに代入
		_timeLeft = ( AST.Days + 1 ).ToString();

		return _timeLeft;
	}
}
