using UnityEngine;

/// <summary>
/// Press feedback of a button or icon: it shrinks while pressed, and ReleaseTween springs it back
/// when the tap's handler plays it. When NoTapSignalObj is set, presses and drag-outs go to it first
/// (OnNoTapCheck / OnNoGragOutCheck), and it answers with SetPressCheck, SetDragOut or SetAllEnable.
/// </summary>
public class TapReaction : MonoBehaviour
{
	private const float PressScale = 0.9f;
	private const float ReleaseTime = 0.3f;

	private TweenScale _releaseTween;
	private GameObject _noTapSignalObj;
	private Vector3 _baseScale = Vector3.one;

	public TweenScale ReleaseTween
	{
		get { return _releaseTween; }
	}

	public GameObject NoTapSignalObj
	{
		get { return _noTapSignalObj; }
		set { _noTapSignalObj = value; }
	}

	void Awake()
	{
		_baseScale = transform.localScale;
		if (_releaseTween == null)
		{
			_releaseTween = gameObject.AddComponent<TweenScale>();
		}
		_releaseTween.from = _baseScale * PressScale;
		_releaseTween.to = _baseScale;
		_releaseTween.duration = ReleaseTime;
		_releaseTween.method = UITweener.Method.BounceIn;
		_releaseTween.enabled = false;
	}

	void OnPress(bool isPressed)
	{
		if (_noTapSignalObj != null)
		{
			_noTapSignalObj.SendMessage("OnNoTapCheck", isPressed, SendMessageOptions.DontRequireReceiver);
			return;
		}
		SetPressCheck(isPressed);
	}

	void OnDragOut(GameObject draggedObject)
	{
		if (_noTapSignalObj != null)
		{
			_noTapSignalObj.SendMessage("OnNoGragOutCheck", SendMessageOptions.DontRequireReceiver);
			return;
		}
		SetDragOut();
	}

	public void SetPressCheck(bool isPressed)
	{
		if (isPressed)
		{
			SetTap();
		}
		else
		{
			SetRelease();
		}
	}

	/// <summary>
	/// Shows the pressed look, unless the release tween is playing.
	/// </summary>
	public void SetTap()
	{
		if (!_releaseTween.enabled)
		{
			transform.localScale = _baseScale * PressScale;
		}
	}

	public void SetRelease()
	{
		Restore_();
	}

	public void SetDragOut()
	{
		Restore_();
	}

	/// <summary>
	/// No feedback: the look stays (or goes back) as it is at rest.
	/// </summary>
	public void SetAllEnable()
	{
		Restore_();
	}

	/// <summary>
	/// Drops what the last tap hung on ReleaseTween's finish and puts the look back at rest, so the
	/// next tap starts clean.
	/// </summary>
	public void ReleaseFinishedInit()
	{
		_releaseTween.onFinished.Clear();
		_releaseTween.enabled = false;
		transform.localScale = _baseScale;
	}

	private void Restore_()
	{
		if (!_releaseTween.enabled)
		{
			transform.localScale = _baseScale;
		}
	}
}
