/*
 * Shows a modal dialog with one or two buttons. Its title and message come from a DialogDataList
 * keyed by Id, and it sizes its frame from the message text. Property setters raise a rebuild
 * flag, and DialogUpdate, which runs each frame from Update and also from Open, recomputes layout
 * and labels only while that flag is set. Open plays the "OnOpen" scale tween with the buttons
 * disabled until OnTweenOpenFinished. A button click records the choice and plays "OnClose", then
 * OnTweenCloseFinished hides the dialog, notifies SignalObject by SendMessage and publishes the
 * choice through Result.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class DialogCommon : MonoBehaviour
{
	/// <summary>
	/// None means no choice yet; Result stays None from Open until the close tween finishes.
	/// </summary>
	public enum Results
	{
		None,
		Yes,
		No
	}

	[SerializeField]
	private string _id = string.Empty;

	[SerializeField]
	private DialogDataList _dialogItems;

	[SerializeField]
	private string _yesBtnLabel = "UI_YES";

	[SerializeField]
	private string _noBtnLabel = "UI_NO";

	/// <summary>
	/// The MaskColor setter pushes this colour to the MonsterFadeBg on _collider, and Start calls
	/// that setter once.
	/// </summary>
	[SerializeField]
	private Color _maskColor = new Color(0f, 0f, 0f, 0.7f);

	[SerializeField]
	private bool _noBtnDisp;

	/// <summary>
	/// This is a minimum size: DialogUpdate enlarges it to fit the message and writes the new size
	/// back, so a later, shorter message keeps the larger frame.
	/// </summary>
	[SerializeField]
	[Range(256f, 8192f)]
	private int _width = 512;

	[SerializeField]
	[Range(256f, 8192f)]
	private int _height = 320;

	/// <summary>
	/// Receives OnYesClick or OnNoClick, with this dialog's GameObject as argument, after the close
	/// tween finishes.
	/// </summary>
	[SerializeField]
	private GameObject _signalObject;

	[SerializeField]
	private GameObject _goBase;

	[SerializeField]
	private GameObject _goTitle;

	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _message;

	[SerializeField]
	private GameObject _goYes;

	[SerializeField]
	private UILabel _yesLabel;

	[SerializeField]
	private GameObject _goNo;

	[SerializeField]
	private UILabel _noLabel;

	[SerializeField]
	private GameObject _collider;

	[SerializeField]
	private bool _yesBtnDisp = true;

	/// <summary>
	/// Substituted into {n} placeholders of the message by string.Format.
	/// </summary>
	[SerializeField]
	private List<string> _messageArgs = new List<string>();

	[SerializeField]
	private bool _exclamationDisp;

	[SerializeField]
	private GameObject _goExclamation;

	[SerializeField]
	private bool _titleDisp = true;

	[Range(0f, 30f)]
	[SerializeField]
	private int _spacingY = 10;

	[SerializeField]
	private string _decideSE = "se_button_select";

	[SerializeField]
	private string _cancelSE = "se_button_cancel";

	[SerializeField]
	private Font _okFont;

	[SerializeField]
	private Font _normalFont;

	/// <summary>
	/// Choice made by the last button click; it is copied into _result only once the close tween
	/// ends.
	/// </summary>
	private Results _select;

	private Results _result;

	private List<TweenScale> _tweens = new List<TweenScale>();

	/// <summary>
	/// Starts true so the first DialogUpdate builds the layout.
	/// </summary>
	private bool _invalidate = true;

	public string Id
	{
		get
		{
			return _id;
		}
		set
		{
			// The rebuild flag takes the result of the comparison, so assigning an unchanged value
			// sets it false; the other layout setters below behave the same way.
			_invalidate = _id != value;
			_id = value;
		}
	}

	public string YesBtnLabel
	{
		get
		{
			return _yesBtnLabel;
		}
		set
		{
			_invalidate = _yesBtnLabel != value;
			_yesBtnLabel = value;
		}
	}

	public string NoBtnLabel
	{
		get
		{
			return _noBtnLabel;
		}
		set
		{
			_invalidate = _noBtnLabel != value;
			_noBtnLabel = value;
		}
	}

	public Color MaskColor
	{
		get
		{
			return _maskColor;
		}
		set
		{
			_maskColor = value;
			// Requires _collider to be assigned; the MonsterFadeBg on it is optional.
			MonsterFadeBg component = _collider.GetComponent<MonsterFadeBg>();
			if (component != null)
			{
				component.BaseColor = value;
			}
		}
	}

	public int Width
	{
		get
		{
			return _width;
		}
		set
		{
			_invalidate = _width != value;
			_width = value;
		}
	}

	public int Height
	{
		get
		{
			return _height;
		}
		set
		{
			_invalidate = _height != value;
			_height = value;
		}
	}

	public bool YesBtnDisp
	{
		get
		{
			return _yesBtnDisp;
		}
		set
		{
			_invalidate = _yesBtnDisp != value;
			_yesBtnDisp = value;
		}
	}

	public bool NoBtnDisp
	{
		get
		{
			return _noBtnDisp;
		}
		set
		{
			_invalidate = _noBtnDisp != value;
			_noBtnDisp = value;
		}
	}

	public GameObject SignalObject
	{
		get
		{
			return _signalObject;
		}
		set
		{
			_signalObject = value;
		}
	}

	public List<string> MessageArgs
	{
		get
		{
			return _messageArgs;
		}
		set
		{
			_messageArgs = value;
		}
	}

	private List<TweenScale> Tweens
	{
		get
		{
			// Filled lazily on first use from the TweenScale components on _goBase; Open and Close
			// pick from it by tweenTagId.
			if (_tweens.Count <= 0)
			{
				TweenScale[] components = _goBase.GetComponents<TweenScale>();
				_tweens.AddRange(components);
			}
			return _tweens;
		}
	}

	public Results Result
	{
		get
		{
			return _result;
		}
	}

	public void SetMessageArgs(params string[] args)
	{
		// Replaces the list without raising the rebuild flag, so new arguments show only after
		// Invalidate or Open.
		MessageArgs = new List<string>(args);
	}

	private void Start()
	{
		if (_collider != null)
		{
			BoxCollider component = _collider.GetComponent<BoxCollider>();
			// Sizes the collider to 1.5 times the UI area, so it extends past the screen edges
			// around the dialog.
			component.size = new Vector3((float)Director.UIWidth * 1.5f, (float)Director.UIHeight * 1.5f, 1f);
		}
		// Reassigns through the setter to push the serialized colour into MonsterFadeBg.
		MaskColor = _maskColor;
	}

	private void Update()
	{
		DialogUpdate();
	}

	public void Invalidate()
	{
		_invalidate = true;
	}

	public void DialogUpdate()
	{
		_exclamationDisp = false;
		if (!_invalidate)
		{
			return;
		}
		// Uses the "DialogText" list from Director.TextResource when that cache exists and is not
		// empty, falling back to the serialized _dialogItems.
		ResourceCache textResource = Director.TextResource;
		DialogDataList dialogDataList = _dialogItems;
		if (textResource != null && !textResource.IsEmpty)
		{
			dialogDataList = textResource.GetResource<DialogDataList>("DialogText");
		}
		// Unknown ids yield an empty title and message, which skips the sizing block below.
		string title = dialogDataList.GetTitle(_id);
		string message = dialogDataList.GetMessage(_id);
		// Matches placeholders such as {0} or {1:D}. Format runs only if a placeholder exists and
		// arguments were given, and string.Format throws FormatException when a placeholder index
		// is not below the argument count.
		MatchCollection matchCollection = Regex.Matches(message, "\\{[0-9:D]+\\}");
		if (matchCollection.Count > 0 && _messageArgs.Count > 0)
		{
			message = string.Format(message, _messageArgs.ToArray());
		}
		GameObject gameObject = _goBase;
		UISprite sprite = gameObject.GetComponent<UISprite>();
		UIWidget widget = sprite.GetComponent<UIWidget>();
		// Sizing estimates 24 units per character plus 80 of horizontal and 128 of vertical
		// margin; the same margins are subtracted for the message widget further down.
		int exclamationOffsetX = 0;
		int lineCount = 1;
		int maxLineLength = 0;
		int newLineCount = 0;
		if (!string.IsNullOrEmpty(message))
		{
			int work = message.IndexOf("\n");
			if (work == -1)
			{
				// For a single line of 20 characters, 20*24+80 = 560, so a 512 width grows to 560;
				// here the size only ever grows.
				work = message.Length * 24 + 80;
				if (_width <= work)
				{
					_width = work;
				}
				newLineCount = 0;
				// exclamationOffsetX estimates minus half the first line's width, at 12 per
				// multi-byte character and 6 per other character; "Hi!" gives -18.
				int fullSizeCharNum = GetFullSizeCharNum(message);
				exclamationOffsetX = fullSizeCharNum * -12;
				exclamationOffsetX += (message.Length - fullSizeCharNum) * -6;
			}
			else
			{
				maxLineLength = (newLineCount = 0);
				int lineStart = 0;
				string str = message.Substring(0, work);
				int firstLineFullSizeCharNum = GetFullSizeCharNum(str);
				exclamationOffsetX = firstLineFullSizeCharNum * -12;
				exclamationOffsetX += (str.Length - firstLineFullSizeCharNum) * -6;
				// Trace for "ab\ncd\ne": the first pass measures 3 (up to and including the first
				// newline) and the second measures 4 (from the first newline through the second).
				// That gives maxLineLength 4, lineCount 3 and newLineCount 2. Text after the last
				// newline is not measured, and a trailing newline ends the loop without adding to
				// newLineCount.
				while (0 <= work)
				{
					int nextIndex = work + "\n".Length;
					lineCount++;
					if (maxLineLength < nextIndex - lineStart)
					{
						maxLineLength = nextIndex - lineStart;
					}
					if (nextIndex < message.Length)
					{
						lineStart = work;
						work = message.IndexOf("\n", nextIndex);
						newLineCount++;
					}
					else
					{
						break;
					}
				}
				// For that example, width is 4*24+80 = 176 and height is 2*24+128+2*10 = 196, both
				// below the defaults, so the 512 by 320 frame stays.
				work = maxLineLength * 24 + 80;
				if (_width <= work)
				{
					_width = work;
				}
				work = newLineCount * 24 + 128;
				if (lineCount > 1)
				{
					work += (lineCount - 1) * _spacingY;
				}
				if (_height <= work)
				{
					_height = work;
				}
			}
			if (_exclamationDisp)
			{
				_width += 64;
			}
			// Caps both sizes at 80% of the UI area; this cap and the growth above apply only to
			// non-empty messages.
			int maxWidth = (int)((float)Director.UIWidth * 0.8f);
			int maxHeight = (int)((float)Director.UIHeight * 0.8f);
			if (_width >= maxWidth)
			{
				_width = maxWidth;
			}
			if (_height >= maxHeight)
			{
				_height = maxHeight;
			}
		}
		widget.width = _width;
		widget.height = _height;
		Vector3 vector = Vector3.zero;
		if (_goExclamation != null)
		{
			_goExclamation.SetActive(_exclamationDisp);
			if (_exclamationDisp)
			{
				vector.x = (float)exclamationOffsetX - 28f;
				vector.y = -12.5f;
				_goExclamation.transform.localPosition = vector;
			}
		}
		vector = Vector3.zero;
		_goTitle.SetActive(_titleDisp);
		if (_titleDisp)
		{
			gameObject = _goTitle;
			vector = gameObject.transform.localPosition;
			// Places the title bar 20 units below the frame's top edge and makes it one unit
			// narrower than the frame.
			vector.y = (float)_height * 0.5f - 20f;
			gameObject.transform.localPosition = vector;
			sprite = gameObject.GetComponent<UISprite>();
			widget = sprite.GetComponent<UIWidget>();
			widget.width = _width - 1;
			_titleLabel.text = title;
		}
		_message.text = message;
		_message.spacingY = _spacingY;
		if (newLineCount > 0)
		{
			// Requires a child named "Message" under _goBase; otherwise FindChild returns null and
			// reading .gameObject throws.
			GameObject messageObject = _goBase.transform.FindChild("Message").gameObject;
			Vector3 messagePosition = messageObject.transform.localPosition;
			// Raises the message by 12 plus half the spacing (integer division) per newline: with
			// spacing 10 and two newlines, 21+17*2 = 55.
			messagePosition.y = 21f + (float)(12 + _spacingY / 2) * (float)newLineCount;
			messageObject.transform.localPosition = messagePosition;
		}
		else
		{
			GameObject messageObject = _goBase.transform.FindChild("Message").gameObject;
			Vector3 messagePosition = messageObject.transform.localPosition;
			messagePosition.y = 21f;
			messageObject.transform.localPosition = messagePosition;
		}
		widget = _message.GetComponent<UIWidget>();
		widget.width = _width - 80;
		widget.height = _height - 128;
		// With both buttons shown, Yes and No sit 105 units right and left of centre on the
		// frame's bottom edge; with one button, Yes is centred.
		_goYes.SetActive(_yesBtnDisp);
		_goNo.SetActive(_noBtnDisp);
		if (_noBtnDisp)
		{
			gameObject = _goYes;
			vector = gameObject.transform.localPosition;
			vector.x = 105f;
			vector.y = (float)_height * -0.5f;
			gameObject.transform.localPosition = vector;
			// Certain label keys switch the label to _okFont at size 32. Fonts are not reset
			// elsewhere, so an earlier switch persists for later labels.
			if (_okFont != null && _normalFont != null && (_yesBtnLabel == "UI_OK" || _yesBtnLabel == "UI_YES"))
			{
				_yesLabel.trueTypeFont = _okFont;
				_yesLabel.fontSize = 32;
			}
			_yesLabel.text = GameData.GetLocalizedText(_yesBtnLabel, "Y E S");
			gameObject = _goNo;
			vector = gameObject.transform.localPosition;
			vector.x = -105f;
			vector.y = (float)_height * -0.5f;
			gameObject.transform.localPosition = vector;
			if (_normalFont != null)
			{
				// "UI_CANCEL" uses the normal font, smaller and more tightly spaced, and squeezes
				// the label child to 90% width.
				if (_noBtnLabel == "UI_CANCEL")
				{
					_noLabel.trueTypeFont = _normalFont;
					_noLabel.fontSize = 28;
					_noLabel.spacingX = -4;
					if (gameObject.transform.FindChild("Label") != null)
					{
						gameObject = gameObject.transform.FindChild("Label").gameObject;
						Vector3 localScale = gameObject.transform.localScale;
						localScale.x = 0.9f;
						gameObject.transform.localScale = localScale;
					}
				}
				else if (_noBtnLabel == "UI_NO")
				{
					_noLabel.trueTypeFont = _okFont;
					_noLabel.fontSize = 32;
				}
			}
			_noLabel.text = GameData.GetLocalizedText(_noBtnLabel, "N O");
		}
		else
		{
			gameObject = _goYes;
			vector = gameObject.transform.localPosition;
			vector.x = 0f;
			vector.y = (float)_height * -0.5f;
			gameObject.transform.localPosition = vector;
			if (_okFont != null && _normalFont != null)
			{
				if (_yesBtnLabel == "UI_OK")
				{
					_yesLabel.trueTypeFont = _okFont;
					_yesLabel.fontSize = 32;
				}
				else if (_yesBtnLabel == "GA_16")
				{
					_yesLabel.trueTypeFont = _okFont;
					_yesLabel.fontSize = 32;
				}
			}
			_yesLabel.text = GameData.GetLocalizedText(_yesBtnLabel, "O K");
		}
		// Cleared last, so an exception earlier in the method leaves the flag set and Update
		// retries the rebuild next frame.
		_invalidate = false;
	}

	public void Open()
	{
		// Clears the previous choice, then rebuilds at once so the first shown frame already has
		// the right size.
		_select = Results.None;
		_result = Results.None;
		Invalidate();
		DialogUpdate();
		_goBase.transform.localScale = Vector3.one;
		base.gameObject.SetActive(true);
		// Requires a TweenScale tagged "OnOpen" on _goBase; otherwise Find returns null.
		TweenScale tweenScale = Tweens.Find((TweenScale item) => item.tweenTagId == "OnOpen");
		tweenScale.enabled = true;
		tweenScale.ResetToBeginning();
		// The buttons stay disabled until OnTweenOpenFinished.
		_goYes.GetComponent<UIButton>().enabled = false;
		_goNo.GetComponent<UIButton>().enabled = false;
	}

	public void Close()
	{
		TweenScale tweenScale = Tweens.Find((TweenScale item) => item.tweenTagId == "OnClose");
		tweenScale.enabled = true;
		tweenScale.ResetToBeginning();
		// Disabling both buttons keeps a second click from changing _select before
		// OnTweenCloseFinished reads it.
		_goYes.GetComponent<UIButton>().enabled = false;
		_goNo.GetComponent<UIButton>().enabled = false;
	}

	/// <summary>
	/// Returns defaultValue for any index outside the argument list.
	/// </summary>
	private string MessageArgAt_(int index, string defaultValue = "")
	{
		if (index >= 0 && index < _messageArgs.Count)
		{
			return _messageArgs[index];
		}
		return defaultValue;
	}

	/// <summary>
	/// Counts UTF-16 units whose UTF-8 form takes more than one byte, that is every non-ASCII
	/// character: "aé日" gives 2. Each half of a surrogate pair is tested separately.
	/// </summary>
	private int GetFullSizeCharNum(string str)
	{
		int num = 0;
		for (int i = 0; i < str.Length; i++)
		{
			string text = str.Substring(i, 1);
			if (Encoding.UTF8.GetByteCount(text) > 1)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Plays the decide sound if one is set; the choice shows in Result only after the close tween.
	/// </summary>
	public void OnYesBtnClick()
	{
		if (!string.IsNullOrEmpty(_decideSE))
		{
			Director.SoundManager.Play(_decideSE, 1f);
		}
		_select = Results.Yes;
		Close();
	}

	public void OnNoBtnClick()
	{
		if (!string.IsNullOrEmpty(_cancelSE))
		{
			Director.SoundManager.Play(_cancelSE, 1f);
		}
		_select = Results.No;
		Close();
	}

	public void OnTweenOpenFinished()
	{
		_goYes.GetComponent<UIButton>().enabled = true;
		_goNo.GetComponent<UIButton>().enabled = true;
	}

	public void OnTweenCloseFinished()
	{
		// Hides the dialog first, then notifies; when _select is None, no message is sent.
		base.gameObject.SetActive(false);
		if (_signalObject != null)
		{
			if (_select == Results.Yes)
			{
				_signalObject.SendMessage("OnYesClick", base.gameObject);
			}
			else if (_select == Results.No)
			{
				_signalObject.SendMessage("OnNoClick", base.gameObject);
			}
		}
		// Result is updated only here.
		_result = _select;
	}
}
