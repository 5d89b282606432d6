/*
 * Lays out the navigator message box for one of several styles and holds the labels, picture and
 * buttons the dialog fills in. A Page bundles a style, a text key and localized button captions,
 * which NaviDialog applies through Style, Text, Picture and the caption setters. The Style setter
 * runs SetStyle_, which moves and sizes the frame and label, sets the mask alpha, and shows only
 * the picture, name input, cancel and decide buttons that style uses. onInputStart and onInputEnd
 * then keep the decide button hidden while a name is being typed or left empty.
 */
using UnityEngine;

public class NaviMessageBox : MonoBehaviour
{
	public class Page
	{
		public Styles Style
		{
			get;
			set;
		}

		public string PictureId
		{
			get;
			set;
		}

		public string TextId
		{
			get;
			set;
		}

		public string DecideText
		{
			get;
			set;
		}

		public string CancelText
		{
			get;
			set;
		}

		/// <summary>
		/// Text-only styles: no picture, and both captions go through GameData.GetLocalizedText
		/// with string.Empty as the second argument.
		/// </summary>
		public Page(Styles style, string textId, string decideId = "UI_OK", string cancelId = "UI_CANCEL")
		{
			Style = style;
			PictureId = string.Empty;
			TextId = textId;
			DecideText = GameData.GetLocalizedText(decideId, string.Empty);
			CancelText = GameData.GetLocalizedText(cancelId, string.Empty);
		}

		public Page(string pictureId, string textId, bool opaque = true, string decideId = "UI_OK", string cancelId = "UI_CANCEL")
		{
			// opaque picks Type06, whose mask alpha is 0.5; false picks Type07, which leaves the
			// mask fully transparent.
			Style = (opaque ? Styles.Type06 : Styles.Type07);
			PictureId = pictureId;
			TextId = textId;
			DecideText = GameData.GetLocalizedText(decideId, string.Empty);
			CancelText = GameData.GetLocalizedText(cancelId, string.Empty);
		}
	}

	/// <summary>
	/// Type04 is the only style with the name input and Type05 the only one with both buttons; None
	/// and Max match no layout branch in SetStyle_.
	/// </summary>
	public enum Styles
	{
		None,
		Type01,
		Type02,
		Type04,
		Type05,
		Type06,
		Type07,
		Max
	}

	[SerializeField]
	private UISprite _uiMaskSprite;

	[SerializeField]
	private UIWidget _frame;

	[SerializeField]
	private UI2DSprite _picture;

	[SerializeField]
	private UILabel _label;

	[SerializeField]
	private UIButton _cancelButton;

	[SerializeField]
	private UILabel _cancelLabel;

	[SerializeField]
	private UIButton _decideButton;

	[SerializeField]
	private UILabel _decideLabel;

	[SerializeField]
	private UIInput _inputName;

	[SerializeField]
	private GameObject _noNameWord;

	[SerializeField]
	private string _cancelSE = "se_button_cancel";

	[SerializeField]
	private string _decideSE = "se_button_select";

	/// <summary>
	/// Starts as None, so the first assignment of any other style always runs the layout.
	/// </summary>
	private Styles _style;

	public Styles Style
	{
		get
		{
			return _style;
		}
		set
		{
			SetStyle_(value);
		}
	}

	public string Picture
	{
		set
		{
			// value is a tutorial resource name; the widget takes that sprite's rect size,
			// truncated to whole units.
			Sprite resource = Director.TutorialResource.GetResource<Sprite>(value);
			_picture.sprite2D = resource;
			_picture.width = (int)resource.rect.size.x;
			_picture.height = (int)resource.rect.size.y;
		}
	}

	public string Text
	{
		set
		{
			_label.text = value;
		}
	}

	public string CancelText
	{
		set
		{
			_cancelLabel.text = value;
		}
	}

	public string DecideText
	{
		set
		{
			_decideLabel.text = value;
		}
	}

	public string InputName => _inputName.value;

	/// <summary>
	/// An empty name shows the placeholder and hides decide, so a name must be entered before
	/// deciding; otherwise the typed label and decide button show.
	/// </summary>
	public void onInputEnd()
	{
		if (_inputName.value != string.Empty)
		{
			_noNameWord.SetActive(false);
			((Component)_inputName.label).gameObject.SetActive(true);
			((Component)_decideButton).gameObject.SetActive(true);
		}
		else
		{
			((Component)_inputName.label).gameObject.SetActive(false);
			_noNameWord.SetActive(true);
			((Component)_decideButton).gameObject.SetActive(false);
		}
	}

	public void onInputStart()
	{
		// While typing, the placeholder and decide button stay hidden until onInputEnd checks the
		// result.
		_noNameWord.SetActive(false);
		((Component)_inputName.label).gameObject.SetActive(true);
		((Component)_decideButton).gameObject.SetActive(false);
	}

	private void SetStyle_(Styles value)
	{
		// Repeating the current style returns early, so visibility changed since by the input
		// handlers is not redone.
		if (_style == value)
		{
			return;
		}
		_style = value;
		// num is the mask alpha, flag shows the cancel button and flag2 the decide button; all
		// start off and each branch turns on what its style needs.
		float num = 0f;
		bool flag = false;
		bool flag2 = false;
		if (_style == Styles.Type01)
		{
			((Component)_frame).transform.localPosition = new Vector3(-184f, -26f, 0f);
			_frame.SetDimensions(528, 296);
			((Component)_label).transform.localPosition = new Vector3(-188f, -26f, 0f);
			_label.SetDimensions(408, 168);
		}
		else if (_style == Styles.Type02)
		{
			((Component)_frame).transform.localPosition = new Vector3(-184f, -26f, 0f);
			_frame.SetDimensions(528, 296);
			((Component)_label).transform.localPosition = new Vector3(-188f, -26f, 0f);
			_label.SetDimensions(408, 168);
			num = 0.5f;
		}
		else if (_style == Styles.Type04)
		{
			((Component)_frame).transform.localPosition = new Vector3(-184f, -26f, 0f);
			_frame.SetDimensions(528, 296);
			((Component)_label).transform.localPosition = new Vector3(-184f, 24f, 0f);
			_label.SetDimensions(408, 64);
			// A name typed earlier is kept: the decide button shows only when the input is
			// non-empty.
			if (_inputName.value == string.Empty)
			{
				_noNameWord.SetActive(true);
				((Component)_inputName.label).gameObject.SetActive(false);
				flag2 = false;
			}
			else
			{
				((Component)_inputName.label).gameObject.SetActive(true);
				_noNameWord.SetActive(false);
				flag2 = true;
			}
			num = 0.5f;
		}
		else if (_style == Styles.Type05)
		{
			((Component)_frame).transform.localPosition = new Vector3(-184f, -26f, 0f);
			_frame.SetDimensions(528, 296);
			((Component)_label).transform.localPosition = new Vector3(-184f, -24f, 0f);
			_label.SetDimensions(408, 168);
			num = 0.5f;
			flag = true;
			flag2 = true;
		}
		else if (_style == Styles.Type06)
		{
			((Component)_frame).transform.localPosition = new Vector3(-182f, -28f, 0f);
			_frame.SetDimensions(525, 393);
			((Component)_picture).transform.localPosition = new Vector3(-184f, 41f, 0f);
			((Component)_label).transform.localPosition = new Vector3(-182f, -148f, 0f);
			_label.SetDimensions(471, 96);
			num = 0.5f;
		}
		else if (_style == Styles.Type07)
		{
			((Component)_frame).transform.localPosition = new Vector3(-182f, -28f, 0f);
			_frame.SetDimensions(525, 393);
			((Component)_picture).transform.localPosition = new Vector3(-184f, 41f, 0f);
			((Component)_label).transform.localPosition = new Vector3(-182f, -148f, 0f);
			_label.SetDimensions(471, 96);
		}
		// Alpha ends 0.5 for Type02, Type04, Type05 and Type06 and 0 otherwise; None and Max also
		// skip every layout branch, leaving frame and label where they were.
		_uiMaskSprite.color = new Color(0f, 0f, 0f, num);
		((Component)_picture).gameObject.SetActive(_style == Styles.Type06 || _style == Styles.Type07);
		((Component)_inputName).gameObject.SetActive(_style == Styles.Type04);
		((Component)_cancelButton).gameObject.SetActive(flag);
		((Component)_decideButton).gameObject.SetActive(flag2);
		// Decide sits at x -76 beside cancel and moves to -180 for Type04 or when shown alone;
		// only Type05 shows both, so it keeps -76.
		Vector3 localPosition = ((Component)_decideButton).transform.localPosition;
		localPosition.x = -76f;
		if (_style == Styles.Type04 || (!flag && flag2))
		{
			localPosition.x = -180f;
		}
		((Component)_decideButton).transform.localPosition = localPosition;
	}
}
