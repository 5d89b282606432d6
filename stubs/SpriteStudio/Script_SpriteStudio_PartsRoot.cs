// Stands in for SpriteStudio's Script_SpriteStudio_PartsRoot: an animation player without drawing. No animation data
// exists here, so every animation is DefaultFrameCount frames long at 30 frames a second.
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle { NO_CHANGE = -1, NORMAL = 0, PINGPONG = 1 }

	// Long enough for every frame number the callers wait for (up to 210).
	const int DefaultFrameCount = 240;
	const float FramePerSecond = 30f;

	public Material[] TableMaterial = new Material[0];
	public int PlayTimes = 1;
	public string NameLabelStart = "_start";
	public int OffsetFrameStart = 0;
	public string NameLabelEnd = "_end";
	public int OffsetFrameEnd = 0;
	public int FrameNoInitial = 0;
	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;

	float mRateSpeed = 1f;
	bool mPingpong = false;
	bool mPlaying = false;
	bool mPaused = false;
	bool mBackward = false;
	int mLoops = 0;
	float mFrame = 0f;

	// No animation data, so no labels: the range runs from the first frame to the last, moved by the offsets.
	int FrameNoStart { get { return Mathf.Clamp(OffsetFrameStart, 0, DefaultFrameCount - 1); } }
	public int FrameNoEnd { get { return Mathf.Clamp(DefaultFrameCount - 1 + OffsetFrameEnd, FrameNoStart, DefaultFrameCount - 1); } }
	public int FrameNoNow { get { return Mathf.FloorToInt(mFrame); } set { mFrame = Mathf.Clamp(value, FrameNoStart, FrameNoEnd); } }

	// As the player does, the prefab's animation plays from its start when the object wakes.
	void Awake() { AnimationPlay(); }

	public bool AnimationPlay(int No = -1, int CountLoop = -1, int StartFrameNo = -1, float RateTime = 0.0f,
		PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int OffsetStart = int.MinValue,
		string LabelEnd = "", int OffsetEnd = int.MaxValue)
	{
		if (CountLoop != -1) PlayTimes = CountLoop;
		if (RateTime != 0.0f) mRateSpeed = RateTime;
		if (KindStylePlay != PlayStyle.NO_CHANGE) mPingpong = KindStylePlay == PlayStyle.PINGPONG;
		if (!string.IsNullOrEmpty(LabelStart)) NameLabelStart = LabelStart;
		if (OffsetStart != int.MinValue) OffsetFrameStart = OffsetStart;
		if (!string.IsNullOrEmpty(LabelEnd)) NameLabelEnd = LabelEnd;
		if (OffsetEnd != int.MaxValue) OffsetFrameEnd = OffsetEnd;
		if (StartFrameNo != -1) FrameNoInitial = StartFrameNo;

		mFrame = Mathf.Clamp(FrameNoStart + FrameNoInitial, FrameNoStart, FrameNoEnd);
		mLoops = 0;
		mBackward = false;
		mPaused = false;
		mPlaying = true;
		return true;
	}

	public void AnimationStop() { mPlaying = false; mPaused = false; }
	public void AnimationPause(bool FlagSwitch) { if (mPlaying) mPaused = FlagSwitch; }
	public bool AnimationCheckPlay() { return mPlaying; }

	// Applies the current frame at once; there is nothing to draw here.
	public void AnimationFraming() { }

	void Update()
	{
		if (!mPlaying || mPaused) return;
		int start = FrameNoStart, end = FrameNoEnd;
		float step = Time.deltaTime * FramePerSecond * mRateSpeed;
		mFrame += mBackward ? -step : step;
		while (true)
		{
			if (!mBackward && mFrame >= end + 1)
			{
				if (mPingpong) { mBackward = true; mFrame = end - (mFrame - (end + 1)); continue; }
				if (LoopEnded()) return;
				mFrame -= end + 1 - start;
			}
			else if (mBackward && mFrame < start)
			{
				if (LoopEnded()) return;
				mBackward = false;
				mFrame = start + (start - mFrame);
			}
			else return;
		}
	}

	// Counts a finished loop; after the last one (PlayTimes 0 loops for ever) playing stops and FunctionPlayEnd is called.
	bool LoopEnded()
	{
		if (PlayTimes <= 0 || ++mLoops < PlayTimes) return false;
		mFrame = mPingpong ? FrameNoStart : FrameNoEnd;
		mPlaying = false;
		if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject)) Destroy(gameObject);
		return true;
	}
}
