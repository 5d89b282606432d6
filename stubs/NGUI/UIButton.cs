// Stands in for NGUI's UIButton: runs its onClick EventDelegates when clicked while enabled; shows its sprite per state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool mIsEnabled = true;
	[System.NonSerialized] UISprite mSprite;
	[System.NonSerialized] string mNormalSprite;

	public override bool isEnabled
	{
		// A flag stands in for the collider. NGUI's isEnabled reads and sets the button's
		// collider, while this stub leaves the collider alone.
		get { return enabled && mIsEnabled; }
		set
		{
			if (isEnabled == value) return;
			mIsEnabled = value;
			if (value) enabled = true;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	protected override void SetState(State state)
	{
		base.SetState(state);
		string sp = state == State.Normal ? mNormalSprite : state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : null;
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}
