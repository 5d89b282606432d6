// Stands in for SpriteStudio's Script_SpriteStudio_PartsRoot: an animation player without drawing. No animation data
// exists here, so every animation is DefaultFrameCount frames long at 30 frames a second.
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle { NO_CHANGE = -1, NORMAL = 0, PINGPONG = 1 }

	// Long enough for every frame number the callers wait for (up to 210).
	const int DefaultFrameCount = 240;
	const float FramePerSecond = 30f;
	const string LabelStart = "_start";
	const string LabelEnd = "_end";

	public Material[] TableMaterial = new Material[0];
	public int AnimationNo = 0;
	public int PlayTimes = 1;
	public float RateSpeed = 1f;
	public bool FlagStylePingpong = false;
	public string NameLabelStart = LabelStart;
	public int OffsetFrameStart = 0;
	public string NameLabelEnd = LabelEnd;
	public int OffsetFrameEnd = 0;
	public int FrameNoInitial = 0;
	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;

	bool mPlaying = false;
	bool mPaused = false;
	bool mBackward = false;
	int mLoops = 0;
	float mFrame = 0f;

	// Labels other than _start/_end have no frame here (no animation data): they stand for the range's ends.
	public int FrameNoStart { get { return Mathf.Clamp(OffsetFrameStart, 0, DefaultFrameCount - 1); } }
	public int FrameNoEnd { get { return Mathf.Clamp(DefaultFrameCount - 1 + OffsetFrameEnd, FrameNoStart, DefaultFrameCount - 1); } }
	public int FrameNoNow { get { return Mathf.FloorToInt(mFrame); } set { mFrame = Mathf.Clamp(value, FrameNoStart, FrameNoEnd); } }

	// As the player does, the prefab's animation plays from its start when the object wakes.
	void Awake() { AnimationPlay(); }

	public bool AnimationPlay(int No = -1, int CountLoop = -1, int StartFrameNo = -1, float RateTime = 0.0f,
		PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int OffsetStart = int.MinValue,
		string LabelEnd = "", int OffsetEnd = int.MaxValue)
	{
		if (No >= 0) AnimationNo = No;
		if (CountLoop != -1) PlayTimes = CountLoop;
		if (RateTime != 0.0f) RateSpeed = RateTime;
		if (KindStylePlay != PlayStyle.NO_CHANGE) FlagStylePingpong = KindStylePlay == PlayStyle.PINGPONG;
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
	public bool AnimationCheckPause() { return mPlaying && mPaused; }

	// Applies the current frame at once; there is nothing to draw here.
	public void AnimationFraming() { }

	void Update()
	{
		if (!mPlaying || mPaused) return;
		float step = Time.deltaTime * FramePerSecond * RateSpeed;
		int start = FrameNoStart, end = FrameNoEnd;
		mFrame += mBackward ? -step : step;

		bool finished = false;
		while (!finished && (mFrame > end + 1 || mFrame < start))
		{
			if (FlagStylePingpong && !mBackward)
			{
				mBackward = true;
				mFrame = end - (mFrame - (end + 1));
				continue;
			}
			++mLoops;
			if (PlayTimes > 0 && mLoops >= PlayTimes) { finished = true; break; }
			if (FlagStylePingpong) { mBackward = false; mFrame = start + (start - mFrame); }
			else mFrame = start + (mFrame - (end + 1));
		}
		if (!finished)
		{
			mFrame = Mathf.Min(mFrame, end + 0.999f);
			return;
		}

		mFrame = FlagStylePingpong ? start : end;
		mPlaying = false;
		if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject)) Destroy(gameObject);
	}
}
