/*
 * Runs a navigator message dialog as a small state machine. Update ticks the StateStack every
 * frame, and ApplyEnter, ApplyModifyPage and ApplyLeave each replace the running state to show the
 * dialog, open a page, or hide it. A page fills the NaviMessageBox with localized text formatted
 * with MessageArgs, then waits until OnDecideClicked or OnCancelClicked records a choice in
 * _select. The close sequence copies that choice into Result only after its tween and waits
 * finish, so Result reads None until then.
 */
using UnityEngine;

public class NaviDialog : MonoBehaviour
{
	public enum Results
	{
		None,
		Cancel,
		Decide
	}

	[SerializeField]
	private Dalledex.Engine.AssetsController _assetsPool;

	[SerializeField]
	private NaviMessageBox _messageBox;

	[SerializeField]
	private UI2DSprite _naviSprite;

	[SerializeField]
	private UI2DSprite _inputSprite;

	[SerializeField]
	private UIButton _mask;

	[SerializeField]
	private string _decideSE = "se_button_select";

	[SerializeField]
	private string _cancelSE = "se_button_cancel";

	/// <summary>
	/// None (0) means no click yet; only ApplyModifyPage resets it, so every click after the first
	/// on a page is ignored.
	/// </summary>
	private Results _select;

	private Results _result;

	[SerializeField]
	private System.Collections.Generic.List<string> _messageArgs = new System.Collections.Generic.List<string>();

	private DialogDataList _dialogDataList;

	private UITweener[] _tweeners;

	private StateStack _stateStack = new StateStack();

	private NaviMessageBox.Page _currentPage;

	private NaviMessageBox.Page _requestPage;

	public Results Result => _result;

	public StateStack State => _stateStack;

	public string InputName => _messageBox.InputName;

	public System.Collections.Generic.List<string> MessageArgs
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

	/// <summary>
	/// Filled on first use; the default GetComponentsInChildren overload skips inactive children,
	/// and the array is not refreshed afterwards.
	/// </summary>
	private UITweener[] Tweeners
	{
		get
		{
			if (_tweeners == null)
			{
				_tweeners = ((Component)this).gameObject.GetComponentsInChildren<UITweener>();
			}
			return _tweeners;
		}
	}

	private void Start()
	{
		// Without a loaded text resource _dialogDataList stays null and every page shows empty
		// text.
		ResourceCache textResource = Director.TextResource;
		if (textResource != null && !textResource.IsEmpty)
		{
			_dialogDataList = textResource.GetResource<DialogDataList>("DialogText");
		}
		Sprite resource = Director.TutorialResource.GetResource<Sprite>("tutorial_navi");
		_naviSprite.sprite2D = resource;
		_naviSprite.width = (int)resource.rect.size.x;
		_naviSprite.height = (int)resource.rect.size.y;
		Sprite resource2 = Director.TutorialResource.GetResource<Sprite>("bg_input2");
		_inputSprite.sprite2D = resource2;
		_inputSprite.width = 408;
		_inputSprite.height = 64;
		_inputSprite.depth = 30;
	}

	private void Update()
	{
		State.Update();
	}

	public void SetActive(bool value)
	{
		((Component)this).gameObject.SetActive(value);
	}

	public void ApplyEnter()
	{
		SetActive(true);
		// Clearing first drops any open, close or leave sequence still running.
		State.Clear();
		State.Push(StateEnter_);
	}

	public void SetMessageArgs(params string[] args)
	{
		// The arguments fill the placeholders of every later page until replaced.
		MessageArgs = new System.Collections.Generic.List<string>(args);
	}

	public void ApplyModifyPage(NaviMessageBox.Page page)
	{
		_requestPage = page;
		_messageBox.Style = page.Style;
		string text = string.Empty;
		if (_dialogDataList != null)
		{
			text = _dialogDataList.GetMessage(page.TextId);
		}
		// Placeholders are braces around digits, colons or D, such as {0} or {0:D}; formatting
		// runs only when a placeholder and at least one argument both exist. "Got {0} items" with
		// args ["3"] reads "Got 3 items"; an index past the end of the list makes string.Format
		// throw FormatException.
		System.Text.RegularExpressions.MatchCollection matchCollection = System.Text.RegularExpressions.Regex.Matches(text, "\\{[0-9:D]+\\}");
		if (matchCollection.Count > 0 && _messageArgs.Count > 0)
		{
			text = string.Format(text, _messageArgs.ToArray());
		}
		_messageBox.Text = text;
		_messageBox.DecideText = page.DecideText;
		_messageBox.CancelText = page.CancelText;
		// The mask button is off for the name-input style Type04 and the two-button style Type05.
		if (page.Style == NaviMessageBox.Styles.Type04 || page.Style == NaviMessageBox.Styles.Type05)
		{
			((Behaviour)_mask).enabled = false;
		}
		else
		{
			((Behaviour)_mask).enabled = true;
		}
		// Other styles keep whatever sprite the hidden picture widget last had.
		if (page.Style == NaviMessageBox.Styles.Type06 || page.Style == NaviMessageBox.Styles.Type07)
		{
			_messageBox.Picture = page.PictureId;
		}
		// Re-arms the click handlers and makes Result read None until this page closes.
		_select = Results.None;
		_result = Results.None;
		State.Swap(StateOpen_);
	}

	public void ApplyLeave()
	{
		// If a page is still open its choice is never copied to Result.
		State.Swap(StateLeave_);
	}

	public void PlayTweenWithTagId(string tagId, bool reset = false)
	{
		if (Tweeners != null)
		{
			UITweener[] tweeners = Tweeners;
			foreach (UITweener val in tweeners)
			{
				if (val.tweenTagId == tagId)
				{
					((Behaviour)val).enabled = true;
					if (reset)
					{
						val.ResetToBeginning();
					}
					val.PlayForward();
				}
			}
		}
	}

	public void OnCancelClicked()
	{
		// Compared with Results.None; a second click, or Cancel after Decide, is ignored.
		if (_select != 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(_cancelSE))
		{
			Director.SoundManager.Play(_cancelSE, 1f);
		}
		// The page state notices the new _select on its next tick and starts closing.
		PlayTweenWithTagId("OnCancel", reset: true);
		_select = Results.Cancel;
	}

	public void OnDecideClicked()
	{
		if (_select != 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(_decideSE))
		{
			Director.SoundManager.Play(_decideSE, 1f);
		}
		PlayTweenWithTagId("OnDecide", reset: true);
		_select = Results.Decide;
	}

	private StateStack.Result StateEnter_()
	{
		// Acts only on the Begin tick: plays Enter, replaces itself with idle, and pushes a 0.15
		// wait on top, so idle runs once the wait pulls.
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			PlayTweenWithTagId("Enter", reset: true);
			State.Swap(StateIdle_);
			State.Push(StateWait_, 0, 0, 0.15f);
		}
		return result;
	}

	private StateStack.Result StateOpen_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			SetActive(true);
			PlayTweenWithTagId("Open", reset: true);
			// Swapping before pushing leaves the page state under the wait, so click polling
			// starts after the wait.
			State.Swap(StatePage_);
			State.Push(StateWait_, 0, 0, 0.15f);
		}
		return result;
	}

	private StateStack.Result StatePage_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (_select != 0)
		{
			State.Swap(StateClose_);
		}
		return result;
	}

	private StateStack.Result StateClose_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		// Three steps across ticks: Begin pushes a wait; on return Phase is 0, so it plays Close
		// and pushes a second wait; the next return finds Phase 1 and publishes the choice.
		if (State.Begin)
		{
			State.Push(StateWait_, 0, 0, 0.15f);
		}
		else if (State.Phase == 0)
		{
			State.Phase = 1;
			PlayTweenWithTagId("Close", reset: true);
			State.Push(StateWait_, 0, 0, 0.15f);
		}
		else
		{
			_messageBox.Text = string.Empty;
			_result = _select;
			State.Swap(StateIdle_);
		}
		return result;
	}

	private StateStack.Result StateLeave_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		// Same pattern as closing, but the wait after the Leave tween is 0.5.
		if (State.Begin)
		{
			State.Push(StateWait_, 0, 0, 0.15f);
		}
		else if (State.Phase == 0)
		{
			State.Phase = 1;
			PlayTweenWithTagId("Leave", reset: true);
			State.Push(StateWait_, 0, 0, 0.5f);
		}
		else
		{
			// Deactivating also stops Update, freezing the stack until ApplyEnter reactivates the
			// object.
			SetActive(false);
			State.Swap(StateIdle_);
		}
		return result;
	}

	private StateStack.Result StateWait_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		// Counts State.Timer down by Director.DeltaTime and pulls itself once it drops below zero,
		// resuming the state beneath.
		State.Timer -= Director.DeltaTime;
		if (State.Timer < 0f)
		{
			State.Pull();
		}
		return result;
	}

	private StateStack.Result StateIdle_()
	{
		return StateStack.Result.Yield;
	}
}
