/*
 * Each instance is one row of the message list. MessageBoxMain calls SetData on the row, which
 * fills the title, a two-line preview, the elapsed time and the icons, and keeps the numeric
 * message ID. A click on the row sends that ID back through OnClickMessageData, so SetData must
 * run before any click. SetMessage wraps the text by measured label width and carries an open
 * colour tag across the wrap. SetSpan turns the message date into a count with a unit label.
 */
using UnityEngine;

//*******************************************************************
//データ受け渡し用クラス
//*******************************************************************
public class MessageData : MonoBehaviour {
    
    /// <summary>
    /// Tag tracker states. A '[' moves None to SetMaster, and the closing ']' moves it to
    /// SetMasterMain. A '-' then moves it to MasterEnd, and the next ']' returns it to None. A '-'
    /// that does not lead to a ']' leaves the state at MasterEnd.
    /// </summary>
    enum BBSTATE {
        None,
        SetDefault,
        SetMaster,
        SetMasterMain,
        MasterEnd,
    }
    const float MASSAGE_MAX_WIDTH1 = 490;
    const float MASSAGE_MAX_WIDTH2 = 460;
    const string NEXT_LINE_CODE = "\n";
    const string BBCODE_START = "[";
    const string BBCODE_END = "]";
    const string MASTER_BB_START = "[";
    const string MASTER_BB_SETEND = "]";
    const string MASTER_BB_END = "-]";

    BBSTATE _bbState = BBSTATE.None;
    string _bbMaster = string.Empty;
    /// <summary>
    /// True from a '[' through the matching ']'. Wrapping is held off while it is set, so a tag is
    /// never split across the two lines.
    /// </summary>
    bool _isBBCodeNow = false;

    
    public UISprite icon_name;
    public UISprite icon_leter;
    
    public UILabel label_name;              /// タイトル表示場所
    public UILabel label_datenum;           /// 書く内容
    public UILabel label_datetext;          /// 書く内容
    public UILabel[] label_description;     /// 書く内容
    
    MessageBoxMain _messageBoxMain;
	int m_messageID;
	
	void Awake()
	{
	}
	
	void Update()
	{
	}

	void OnClick()
	{
		// _messageBoxMain is null until SetData has run.
		_messageBoxMain.OnClickMessageData(m_messageID);
	}

    /// <summary>
    /// _data.MessageId must parse as int. It is the key OnClick sends back to MessageBoxMain.
    /// </summary>
    public void SetData(MessageBoxMain _box, Dalledex.Model.MessageBox _data)
    {
		_messageBoxMain = _box;
		
        SetMessage(_data.Message);
        SetSpan(_data.Date,label_datenum,label_datetext);
		
		label_name.text = _data.Name;
        
        SetIsOpenIcon(_data.IsOpen);

        // アイコン
        GameObject atlas = GameHelper.GetItemIconAtlas(_data.IconModel);
        // If no atlas is found, or no sprite name comes back, the icon keeps whatever sprite it
        // had before.
        if(atlas != null) {

			icon_name.atlas = atlas.GetComponent<UIAtlas>();
			string str = GameHelper.GenerateItemIconName(_data.IconModel, true);
			if (str != null)
			{
				icon_name.spriteName = str;
			}
        }
		
		
		
		// Throws if MessageId is not numeric, but only after the labels have already been filled.
		m_messageID = int.Parse(_data.MessageId);
    }
    
    public int GetPresentID()
    {
        return m_messageID;
    }

    public void SetIsOpenIcon(bool _flag)
    {
        if(_flag) {
            icon_leter.spriteName = "icon_message_read";
        } else {
            icon_leter.spriteName = "icon_message_unread";
        }
    }


    // 説明文章のセット 
    void SetMessage(string _message)
    {
        label_description[0].text = string.Empty;
        label_description[1].text = string.Empty;
        int pos = 0;                // データをどこまで入っているか
        _isBBCodeNow = false;
        _bbState = BBSTATE.None;

        foreach (char chr in _message) {
            if (chr == BBCODE_START[0]) {
                _isBBCodeNow = true;
            }
            if (pos == 0) {
                // Width is measured before this character is added, so a line can end one
                // character past the limit.
                if (label_description[pos].drawingDimensions.z > MASSAGE_MAX_WIDTH1 && !_isBBCodeNow) {
                    pos = 1;
                    // If a colour tag is still open at the wrap, its opening tag is repeated on
                    // line 1 so the colour continues there.
                    if(_bbState == BBSTATE.SetMasterMain) {
                        label_description[pos].text += _bbMaster;
                    } else {
                        _bbState = BBSTATE.None;
                    }
                }
                if (chr == NEXT_LINE_CODE[0]) {
                    pos = 1;
                    _isBBCodeNow = false;
                }
            } else if (pos == 1) {
                if (label_description[pos].drawingDimensions.z > MASSAGE_MAX_WIDTH2 && !_isBBCodeNow) {
                    // Any characters left after the ellipsis are dropped.
                    label_description[pos].text += "...";
                    break;
                }
                if (chr == NEXT_LINE_CODE[0]) {
                    // A second newline also ends the preview with an ellipsis.
                    label_description[pos].text += "...";
                    break;
                }
            }
            #region　BB予約システム
            // Tracks the colour tags: it stores the opening "[xxx]" tag and clears it once "[-]"
            // is seen.
            if (_bbState == BBSTATE.None) {
                if (chr == BBCODE_START[0]) {
                    _bbState = BBSTATE.SetMaster;
                    // Starts a new capture from just the '[', dropping any earlier tag.
                    _bbMaster = string.Empty + chr;
                }
            } else if (_bbState == BBSTATE.SetMaster) {
                _bbMaster += chr;
                if (chr == MASTER_BB_SETEND[0]) {
                    _bbState = BBSTATE.SetMasterMain;
                }
            } else if (_bbState == BBSTATE.SetMasterMain) {
                if (chr == MASTER_BB_END[0]) {
                    _bbState = BBSTATE.MasterEnd;
                }
            } else if (_bbState == BBSTATE.MasterEnd) {
                if (chr == MASTER_BB_END[1]) {
                    _bbState = BBSTATE.None;
                    _bbMaster = string.Empty;
                }
            }
            #endregion
            if (chr != NEXT_LINE_CODE[0]) {
                label_description[pos].text += chr;
            }
            if (chr == BBCODE_END[0]) {
                // This runs after the append, so the ']' itself still counts as part of the tag.
                _isBBCodeNow = false;
            }
        }
    }
    // 経過時間の表示
    public bool SetSpan(string _getdate, UILabel _num, UILabel _text)
    {

        // The date is parsed with the current culture and compared with UTC plus 9 hours. So
        // _getdate is read as a time in that offset.
        System.DateTime SysTime = System.DateTime.UtcNow;
        SysTime = SysTime.AddHours(9);

        System.DateTime _gamedate = System.DateTime.Parse(_getdate);
        System.TimeSpan diff = SysTime - _gamedate;

        // Only the largest nonzero unit is shown, truncated. For example, 1 day 3 hours shows "1"
        // with ME_04, 5 hours 20 minutes shows "5" with FR_41, and 42 minutes shows "42" with
        // FR_42. A date in the future falls through to minutes.
        if ( diff.Days > 0)
        {
            _num.text = diff.Days.ToString();
            _text.text = GameData.GetLocalizedText("ME_04", string.Empty);
        }
        else if (diff.Hours > 0 )
        {
            _num.text = diff.Hours.ToString();
            _text.text = GameData.GetLocalizedText("FR_41", string.Empty);
        }
        else
        {
            _num.text = diff.Minutes.ToString();
            _text.text = GameData.GetLocalizedText("FR_42", string.Empty);
        }

        // Always returns true. A bad date throws instead of returning false.
        return true;
    }
}
