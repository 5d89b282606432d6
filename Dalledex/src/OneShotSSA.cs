/*
 * Spawns a copy of a SpriteStudio animation prefab under this object, plays it, and destroys this
 * object once nothing is left under it. Start pushes an init state onto a StateStack that Update
 * ticks each frame. The init state counts down _delayTime, calls InstantiateSSA, and swaps to a
 * main state, which watches playback (optionally stopping at _stopFrame) and then swaps to a wait
 * state. InstantiateSSA and the static Factory both make sure the draw-view object carries a draw
 * manager, a MeshFilter and a MeshRenderer. The render mode is applied only when the draw view is
 * this object. _onPlay runs after instantiation, and _onExit supplies the play-end callback's
 * answer.
 */
using UnityEngine;
using System;

/// <summary>
/// OneShotSSA.
/// </summary>
public class OneShotSSA : MonoBehaviour {
	//======================================================
	//定数/enum/delegate宣言
	//======================================================
	public enum RenderModes{
		/// <summary>
		/// SetRenderMode_ has no case for Default, so the draw manager's queue settings are left as
		/// they are.
		/// </summary>
		Default = 0,	//Scriptを付けたRootのレイヤーの設定を尊重(デフォルト)
		/// <summary>
		/// Passes _renderQ to the draw manager as its draw-queue offset.
		/// </summary>
		UserSetting,	//数値指定(_renderQ)
		Overlay,		//カメラを問わずレンダリング順は最上位
	};

	//======================================================
	//変数
	//======================================================
	//OneShotSSAの名前
	public string Name{
		set{gameObject.name = value;}
		get{return gameObject.name;}
	}

	public int Layer{
		// The setter goes through GameHelper.SetLayerToAllGameObjects, while the getter reads only
		// this object's own layer.
		set{GameHelper.SetLayerToAllGameObjects(gameObject, value);}
		get{return gameObject.layer;}
	}

	public bool IsSelfManage {
		// True when no separate draw view was supplied, because InstantiateSSA and Factory then
		// use this object. SetRenderMode_ does nothing while this is false.
		get{return (_drawView == gameObject)? true: false;}
	}
	
	public RenderModes RenderMode{
		set{
			_renderMode = value;
			// Applies the mode at once if _ssd exists. Before that the call does nothing, and
			// InstantiateSSA applies the stored mode later.
			SetRenderMode_();
		}
		get{return _renderMode;}
	}
	
	public int RenderQ{
		set{
			_renderQ = value;
			// Takes effect only in UserSetting mode.
			SetRenderMode_();
		}
		get{return _renderQ;}
	}
	
	public GameObject DrawView{
		set{_drawView = value;}
		get{return _drawView;}
	}
	
	public GameObject Prefab{
		set{_prefab = value;}
		get{return _prefab;}
	}
	
	public int PlayTimes{
		set{
			_playTimes = value;
			// Forwards to the root if it already exists. Otherwise InstantiateSSA copies
			// _playTimes when it creates the root.
			if(_ssr != null)
				_ssr.PlayTimes = value;
		}
		get{return _playTimes;}
	}
	
	public float DelayTime{
		// Read and used up only by StateInit_, so changing it after instantiation has no effect.
		set{_delayTime = value;}
		get{return _delayTime;}
	}

	public Script_SpriteStudio_DrawManagerView SSView{
		get{return _ssd;}
	}

	public Script_SpriteStudio_PartsRoot SSRoot{
		get{return _ssr;}
	}
	
	public Action PlayCallback{
		set{_onPlay = value;}
		get{return _onPlay;}
	}
	
	public Func<bool> ExitCallback{
		set{_onExit = value;}
		get{return _onExit;}
	}
	
	/// <summary>
	/// StateMain_ stops playback when the current frame equals this. 0 means play to the end.
	/// </summary>
	public int StopFrame{
		set{_stopFrame = value;}
		get{return _stopFrame;}
	}
	
	[SerializeField] protected RenderModes _renderMode	= RenderModes.Default;
	[SerializeField] protected int _renderQ				= 0;
	
	[SerializeField] protected GameObject _drawView		= null;
	[SerializeField] protected GameObject _prefab		= null;
	[SerializeField] protected float _delayTime			= 0;
	[SerializeField] protected int _playTimes			= 1;

	/// <summary>
	/// _ssd is taken from the draw view by Factory or InstantiateSSA. _ssr belongs to the prefab
	/// copy and stays null until InstantiateSSA runs.
	/// </summary>
	protected					Script_SpriteStudio_DrawManagerView _ssd	= null;
	protected					Script_SpriteStudio_PartsRoot _ssr			= null;
	
	/// <summary>
	/// _onPlay is called once at the end of InstantiateSSA. _onExit's return value becomes the
	/// play-end callback's result.
	/// </summary>
	protected					Action _onPlay						= null;
	protected					Func<bool> _onExit					= null;
	
	protected int _stopFrame = 0;
	
	/// <summary>
	/// Holds the Init, Main and Wait sequence. Each state is a method returning StateStack.Result.
	/// </summary>
	protected StateStack _state = new StateStack();
	protected StateStack State{
		get{return _state;}
	}
	
	//======================================================
	//仮想関数
	//======================================================
	//NOTE:'virtual'をつけていないUnity標準の関数のサブクラスでの上書きを禁止
	protected virtual void Start()
	{
		// Ticking starts with the delay countdown in StateInit_.
		State.Push(StateInit_, 0, 0, 0);
	}
	
	//NOTE:'virtual'をつけていないUnity標準の関数のサブクラスでの上書きを禁止
	protected virtual void Update()
	{
		State.Update();
	}

	// SSA Instantiate
	public void InstantiateSSA()
	{
		// Makes the method run only once. Factory with instantiateFlag calls it, and StateInit_
		// calls it again later, so this guard keeps a second copy from being made and keeps
		// _onPlay from firing twice.
		if(_ssr != null)
			return;
		
		// With no draw view given, this object acts as its own draw view, so IsSelfManage becomes
		// true.
		if(_drawView == null){
			_drawView = this.gameObject;
		}
		// Each component is added only if missing, so a shared draw view does not get duplicates.
		_ssd = _drawView.GetComponent<Script_SpriteStudio_DrawManagerView>();
		if(_ssd == null){
			_ssd = _drawView.AddComponent<Script_SpriteStudio_DrawManagerView>();
		}
		if(_drawView.GetComponent<MeshFilter>() == null){
			_drawView.AddComponent<MeshFilter>();
		}
		if(_drawView.GetComponent<MeshRenderer>() == null){
			_drawView.AddComponent<MeshRenderer>();
		}
		
		// Needs _prefab set, which Factory does.
		GameObject obj = Instantiate(_prefab) as GameObject;
		obj.name = _prefab.name;
		_ssr = obj.GetComponent<Script_SpriteStudio_PartsRoot>();
		// Unity keeps world values when the parent changes. The local scale, rotation and position
		// are therefore captured first and restored after reparenting, so the copy keeps the
		// prefab's local transform relative to this object.
		Vector3 scale = obj.transform.localScale;
		Vector3 ang = obj.transform.localEulerAngles;
		Vector3 pos = obj.transform.localPosition;
		obj.transform.parent = this.transform;
		obj.transform.localScale = scale;
		obj.transform.localEulerAngles = ang;
		obj.transform.localPosition = pos;
		
		// レンダリングモードの設定
		SetRenderMode_();

		// 繰り返し回数
		_ssr.PlayTimes = _playTimes;
		
		// 再生終了コールバック
		_ssr.FunctionPlayEnd = CallBackPlayEnd_;
		
		// プレイコールバック
		if(_onPlay != null){
			// Runs only after the root has its render mode, play count and end callback in place.
			_onPlay();
		}
	}

	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}

	/// <summary>
	/// Sets the render mode.
	/// </summary>
	protected void SetRenderMode_()
	{
		// When the draw view belongs to another object, its queue settings are left alone.
		if(IsSelfManage == false)
			return;
		
		if(_ssd == null)
			return;
		
		switch(_renderMode){
		case RenderModes.UserSetting:
			_ssd.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.USER_SETTING;
			// Only UserSetting uses _renderQ. Overlay changes just the queue kind.
			_ssd.OffsetDrawQueue = _renderQ;
			break;
		case RenderModes.Overlay:
			_ssd.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.OVERLAY;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 初期化ステート.
	/// </summary>
	protected virtual StateStack.Result StateInit_()
	{
		StateStack.Result ret = StateStack.Result.Yield;
		
		// 発射間隔
		_delayTime -= Director.DeltaTime;
		// Yields while time remains. For example, with _delayTime 0.5 and DeltaTime 0.016, the
		// 32nd tick brings it to -0.012 and continues.
		if(_delayTime > 0)
			return ret;

		// SSAインスタンス化
		InstantiateSSA();
		
		// The next tick runs StateMain_ against the freshly created root.
		State.Swap(StateMain_, 0, 0, 0);
		
		return ret;
	}

	/// <summary>
	/// メイン
	/// </summary>
	protected virtual StateStack.Result StateMain_()
	{
		StateStack.Result ret = StateStack.Result.Yield;
		
		// While playing, only a nonzero _stopFrame can end this state. When playback finishes on
		// its own, the state moves to wait.
		if(_ssr.AnimationCheckPlay()){
			if(_stopFrame != 0){
				// This is an equality test, so the stop happens on a tick whose current frame is
				// exactly _stopFrame.
				if(_ssr.FrameNoNow == _stopFrame){
					_ssr.AnimationStop();
					State.Swap(StateWait_, 0, 0, 0);
				}
			}
		}
		else{
			State.Swap(StateWait_, 0, 0, 0);
		}
		
		return ret;
	}
	
	/// <summary>
	/// wait
	/// </summary>
	protected virtual StateStack.Result StateWait_()
	{
		StateStack.Result ret = StateStack.Result.Yield;
		
		// The prefab copy is parented here, so this waits until that copy is no longer a child and
		// then removes the whole object.
		if(transform.childCount == 0){
			Destroy(this.gameObject);
		}

		return ret;
	}

	/// <summary>
	/// Apply replay ssa.
	/// </summary>
	/// <param name="playTimes">Play times.</param>
	public void ApplyReplaySSA(int playTimes=1)
	{
		// Has no null guard, so it must be called after InstantiateSSA. The third argument is read
		// before _stopFrame is reset below; after a stop at frame 20, it passes 21.
		_ssr.AnimationPlay(
			0,
			playTimes,
			_stopFrame+1,
			0.0f,
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
			string.Empty,
			int.MinValue,
			string.Empty,
			int.MaxValue
		);
		
		// Reset so the replay is not stopped again unless StopFrame is set anew.
		_stopFrame = 0;
		// Emptying the stack and restarting at StateMain_ discards a pending wait state, so the
		// object is not destroyed mid-replay.
		this.State.Clear();
		this.State.Push(StateMain_);
	}
	
	/// <summary>
	/// Plays the with tag.
	/// </summary>
	/// <returns><c>true</c>, if with tag was played, <c>false</c> otherwise.</returns>
	/// <param name="initialFrame">Initial frame.</param>
	/// <param name="repeatFrame">Repeat frame.</param>
	/// <param name="endFrame">End frame.</param>
	public bool PlayWithTag(int initialFrame, int repeatFrame, int endFrame)
	{
		// Returns false until InstantiateSSA has created the root.
		if(_ssr == null)
			return false;
		
		// The frame settings and PlayTimes are set on the root first. AnimationPlay is then called
		// with -1 in its first three arguments, and its result is returned.
		_ssr.FrameNoInitial   = initialFrame;
		_ssr.OffsetFrameStart = repeatFrame;
		_ssr.OffsetFrameEnd   = endFrame;
		_ssr.PlayTimes        = PlayTimes;
		
		return _ssr.AnimationPlay(
			-1,
			-1,
			-1,
			0.0f,
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
			string.Empty,
			int.MinValue,
			string.Empty,
			int.MaxValue
		);
	}
	
	/// <summary>
	/// Plays the with label.
	/// </summary>
	/// <returns><c>true</c>, if with label was played, <c>false</c> otherwise.</returns>
	/// <param name="startLabel">Start label.</param>
	/// <param name="endLabel">End label.</param>
	public bool PlayWithLabel(string startLabel, string endLabel)
	{
		if(_ssr == null)
			return false;
		
		// Passes the labels and PlayTimes directly in the call, unlike PlayWithTag.
		return _ssr.AnimationPlay(
			-1, 
			PlayTimes, 
			-1, 
			0.0f,
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
			startLabel, 
			int.MinValue, 
			endLabel, 
			int.MaxValue
		);
	}

	/// <summary>
	/// Calls the back play end.
	/// </summary>
	/// <returns>The back play end.</returns>
	/// <param name="go">Go.</param>
	protected virtual bool CallBackPlayEnd_(GameObject go)
	{
		// Without _onExit, the play-end callback returns false.
		if(_onExit != null)
			return _onExit();
		
		return false;
	}

	/// <summary>
	/// Factory the specified _assetsPool, assetName and drawView.
	/// </summary>
	/// <param name="_assetsPool">assetController.</param>
	/// <param name="assetName">asset name.</param>
	/// <param name="drawView">Draw view.</param>
	public static OneShotSSA Factory(Dalledex.Engine.AssetsController _assetsPool, string assetName, GameObject drawView=null, bool instantiateFlag=false)
	{
		// Looks up the prefab by name and then behaves like the prefab overload, including
		// returning null for a null prefab.
		return Factory( _assetsPool.GetSSAPrefab(assetName), drawView, instantiateFlag);
	}
	
	/// <summary>
	/// Factory the specified prefab and drawView.
	/// </summary>
	/// <param name="prefab">prefab.</param>
	/// <param name="drawView">Draw view.</param>
	/// <param name="instantiateFlag">If set to <c>true</c> instantiate flag.</param>
	public static OneShotSSA Factory(GameObject prefab, GameObject drawView=null, bool instantiateFlag=false)
	{
		if(prefab == null)
			return null;
		
		// The new component's Start runs later, so the delay countdown begins on its first frame.
		GameObject obj = new GameObject();
		OneShotSSA ret = obj.AddComponent<OneShotSSA>();
		
		obj.name = prefab.name;
		// Same default as InstantiateSSA: the new object becomes its own draw view.
		if(drawView == null){
			drawView = obj;
		}
		ret._ssd = drawView.GetComponent<Script_SpriteStudio_DrawManagerView>();
		if(ret._ssd == null){
			ret._ssd = drawView.AddComponent<Script_SpriteStudio_DrawManagerView>();
		}
		if(drawView.GetComponent<MeshFilter>() == null){
			drawView.AddComponent<MeshFilter>();
		}
		if(drawView.GetComponent<MeshRenderer>() == null){
			drawView.AddComponent<MeshRenderer>();
		}
		
		ret.DrawView = drawView;
		ret.Prefab = prefab;
		
		// Creates the copy immediately, before any delay. StateInit_ still counts down _delayTime
		// before swapping to StateMain_.
		if(instantiateFlag){
			ret.InstantiateSSA();
		}
		
		return ret;
	}
}
