/*
 * Shows one message in a popup. SetData fills the title and elapsed-time labels, splits the body
 * into row objects in a grid, and restarts the scale-in. Update runs an In/Main/Out state machine:
 * it re-lays the grid every frame during the tweens, and on finishing the scale-in enables
 * scrolling only when there are more rows than fit. SetSentence wraps text by measuring the label
 * as characters are added, while tracking NGUI bracket colour tags. A wrapped line therefore
 * reopens the current colour, and untagged text gets a default colour. EndDialog starts the
 * scale-out, after which the object deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class MessageDialog : MonoBehaviour
{
    enum BBSTATE
    {
        None,
        SetDefault,
        SetMaster,
        SetMasterMain,
        MasterEnd,
    }

        enum STATE
        {
            In,
            Main,
            Out,
        }
        enum SUBSTATE
        {
            Start,
            Main,
            End,
        }
        // 枠数
        const int OVER_FREAME_COUNT = 9;

    // テキスト最大横
    const float MESSAGE_MAX_WIDTH = 580;
    const string NEXT_LINE_CODE = "\n";
    
    const string DEFAULT_BB_S = "[432000]";
    const string DEFAULT_BB_E = "[-]";
    const string MASTER_BB_START = "[";
    const string MASTER_BB_SETEND = "]";
    const string MASTER_BB_END = "-]";
    const string BBCODE_START = "[";
    const string BBCODE_END = "]";
    
    // 今の行数
    int _lineCount = 0;

    [SerializeField]
    private GameObject _dialogFrame;

    /// <summary>
    /// Position within a colour tag while scanning; _bbMaster holds the opening tag of the current
    /// coloured span.
    /// </summary>
    BBSTATE _bbState = BBSTATE.None;
    string _bbMaster = string.Empty;
    bool _isBBCodeNow = false;

    
    public UILabel label_title;
    public UILabel label_datenum;
    public UILabel label_datetext;
    public UILabel label_sentence;


    public GameObject prefab_message;
    public GameObject prefab_line;
    public GameObject messageScrolView;
    public GameObject messageGrid;
    
    STATE _state = STATE.In;
    SUBSTATE _subState = SUBSTATE.Start;
    
    // Update is called once per frame
    void Update()
    {
        switch (_state)
        {

            case STATE.In:
                switch (_subState)
                {
                    case SUBSTATE.Start:
                        TweenScale tscase = TweenScale.Begin(_dialogFrame,0.2f, Vector3.one);
                        tscase.from = Vector3.zero;
                        tscase.method = UITweener.Method.EaseIn;
                        // Set replaces any earlier finish handler, so reopening the dialog does
                        // not stack callbacks.
                        EventDelegate.Set(tscase.onFinished,WindowScaleInEnd);

                        _subState = SUBSTATE.Main;
                        break;
                    case SUBSTATE.Main:
                        messageGrid.transform.GetComponent<UIGrid>().Reposition();
                        messageScrolView.transform.GetComponent<UIScrollView>().ResetPosition();
                        break;
                    case SUBSTATE.End:
                        messageGrid.transform.GetComponent<UIGrid>().Reposition();
                        messageScrolView.transform.GetComponent<UIScrollView>().ResetPosition();
                        // With 12 text rows scrolling is enabled; with 9 or fewer it is disabled.
                        if (_lineCount > OVER_FREAME_COUNT)
                        {
							messageScrolView.transform.GetComponent<UIScrollView>().enabled = true;
                        }
                        else
                        {
                            messageScrolView.transform.GetComponent<UIScrollView>().enabled = false;
                        }
                        _state = STATE.Main;
                        break;
                }
                break;
            case STATE.Main:
                break;
            case STATE.Out:
                switch (_subState)
                {
                    case SUBSTATE.Start:
                        TweenScale tsout = TweenScale.Begin(_dialogFrame,0.2f, Vector3.zero);
                        tsout.from = Vector3.one;
                        tsout.method = UITweener.Method.EaseOut;
                        EventDelegate.Set(tsout.onFinished,WindowScaleOutEnd);
                        _subState = SUBSTATE.Main;
                        break;
                    case SUBSTATE.Main:
                        messageGrid.transform.GetComponent<UIGrid>().Reposition();
                        messageScrolView.transform.GetComponent<UIScrollView>().ResetPosition();
                        break;
                }
                break;
        }
    }

    void WindowScaleInEnd()
    {
        _subState = SUBSTATE.End;
    }
    void WindowScaleOutEnd()
    {
        gameObject.SetActive(false);
    }


    // プレゼントデータのセット
    public void SetData(Dalledex.Model.MessageBox _mbox)
    {

        gameObject.SetActive(true);
        // Starting at zero scale keeps the frame hidden until Update begins the scale-in tween.
        _dialogFrame.transform.localScale = Vector3.zero;
        label_title.text = _mbox.Name;
        SetSpan(_mbox.Date,label_datenum,label_datetext);
        SetSentence(_mbox.Message);
         

        _state = STATE.In;
        _subState = SUBSTATE.Start;
    }

    /// フレームに入るように文章を減らす
    public void SetSentence(string _message)
    {
        List<string> _contentsList = new List<string>();

        label_sentence.text = string.Empty;
        _isBBCodeNow = false;
        _bbState = BBSTATE.None;

        foreach( char chr in _message ) {
			// Marked before the width check so that a line is never split while a tag is only
			// partly written.
			if (chr == BBCODE_START[0]) {
				_isBBCodeNow = true;
			}
			// The width measured here is that of the text before this character, so a stored line
			// can run one character past the limit.
			if (label_sentence.drawingDimensions.z > MESSAGE_MAX_WIDTH) {
				if (_isBBCodeNow == false) {
					_contentsList.Add(label_sentence.text);
					label_sentence.text = string.Empty;
                    // Inside a coloured span, the new line reopens it with the saved tag.
                    // Otherwise the state returns to None, so the next character re-adds the
                    // default tag.
                    if(_bbState == BBSTATE.SetMasterMain) {
                        label_sentence.text += _bbMaster;
                    } else {
						_bbState = BBSTATE.None;
					}
                }
			}
			else if( chr == NEXT_LINE_CODE[0] ) {
                _contentsList.Add(label_sentence.text);
                label_sentence.text = string.Empty;
                _bbState = BBSTATE.None;
                continue;
			}
            if (chr == BBCODE_END[0]) {
                _isBBCodeNow = false;
            }

            #region　BB予約システム?
            // With no open tag, '[' begins capturing a tag into _bbMaster, and any other character
            // first opens the default colour. In SetDefault, '[' closes the default colour before
            // capturing. SetMaster collects characters until ']' and then enters SetMasterMain.
            // There, '-' moves to MasterEnd, and a following ']' returns to None and clears the
            // saved tag.
            if(_bbState == BBSTATE.None) {
                if(chr == BBCODE_START[0]) {
                    _bbState = BBSTATE.SetMaster;
                    _bbMaster = string.Empty + chr;
                } else {
                    label_sentence.text += DEFAULT_BB_S;
                    _bbState = BBSTATE.SetDefault;
                }
            } else if (_bbState == BBSTATE.SetDefault) {
                if(chr == BBCODE_START[0]) {
                    label_sentence.text += DEFAULT_BB_E;
                    _bbState = BBSTATE.SetMaster;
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
                if(chr == MASTER_BB_END[1]) {
                    _bbState = BBSTATE.None;
                    _bbMaster = string.Empty;
                }
            }
            #endregion
            label_sentence.text += chr;
        }
        // Keeps the final unterminated line.
        if (!label_sentence.text.Equals(string.Empty)) {
			_contentsList.Add(label_sentence.text);
        }
        _lineCount = _contentsList.Count;

        // プレハブを複製
        for (int i = 0; i < _contentsList.Count; i++)
        {
            GameObject box = Instantiate(prefab_message) as GameObject;
            box.transform.parent = messageGrid.transform;
            box.name += i;

            //スケールを調整
            box.transform.localScale = Vector3.one;
            // Every row is shifted 315 units left after being parented to the grid.
            box.transform.localPosition += Vector3.left * 315;

            box.transform.Find("Message").GetComponent<UILabel>().text = _contentsList[i];
        }


        // 残りの枠は空行のプレハブを作成
        int nullLine = OVER_FREAME_COUNT - (_contentsList.Count-1);
        if (nullLine <= 0)
        {
            nullLine = 0;
        }
        nullLine += 1;
        for(int i = 0; i < nullLine; i++)
        {
            GameObject box = Instantiate(prefab_line) as GameObject;
            box.transform.parent = messageGrid.transform;
            box.name += i;

            
            //スケールを調整
            box.transform.localScale = Vector3.one;
            box.transform.localPosition += Vector3.left * 315;
        }
        messageGrid.transform.GetComponent<UIGrid>().Reposition();
        messageScrolView.transform.GetComponent<UIScrollView>().ResetPosition();
    }

    // 経過時間の表示
    public bool SetSpan(string _getdate, UILabel _num, UILabel _text)
    {

        // The current time is UTC plus nine hours, and the message date is parsed as a time in
        // that same offset; DateTime.Parse throws on an unparsable string.
        System.DateTime SysTime = System.DateTime.UtcNow;
        SysTime = SysTime.AddHours(9);

        System.DateTime _gamedate = System.DateTime.Parse(_getdate);
        System.TimeSpan diff = SysTime - _gamedate;

        // Shows only the largest whole unit: 1 day 5 hours shows 1 day, 3 hours 20 minutes shows 3
        // hours, and 45 minutes shows 45 minutes. A future date falls through to a zero or
        // negative minute count.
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
        // The result is always true.
        return true;
    }

	#region EndSignal
	//**********************************************************************
    //終了時のFUNC
	//**********************************************************************
	// 大のダイヤログのOKボタン
	public void EndDialog()
	{
		// Restarting at SUBSTATE.Start makes the next Update begin the scale-out tween.
		_state = STATE.Out;
        _subState = SUBSTATE.Start;
	}
	#endregion
}
