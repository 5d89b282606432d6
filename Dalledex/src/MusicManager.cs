using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BGM's manager.
/// </summary>
public class MusicManager : SingletonBase<MusicManager>
{
	/// <summary>
	/// A record of queue.
	/// </summary>
	public class Record
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MusicManager.Record"/> class.
		/// </summary>
		public Record()
		{
			AssetName = string.Empty;
			Looping = true;
			Volume = 1.0f;
		}

		/// <summary>
		/// Gets or sets the name of the asset.
		/// </summary>
		/// <value>The name of the asset.</value>
		public string AssetName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MusicManager.Record"/> is looping.
		/// </summary>
		/// <value><c>true</c> if looping; otherwise, <c>false</c>.</value>
		public bool Looping { get; set; }

		/// <summary>
		/// Gets or sets the volume.
		/// </summary>
		/// <value>The volume.</value>
		public float Volume { get; set; }
	}

	/// <summary>
	/// Checks whether this instance is owner.
	/// </summary>
	[SerializeField]
	private bool _isOwner = false;

	/// <summary>
	/// Checks whether the preparation has been completed.
	/// </summary>
	private bool _isReady = false;

	/// <summary>
	/// Checks whether an error has occurred.
	/// </summary>
	private bool _isError = false;

	/// <summary>
	/// The source.
	/// </summary>
	private AudioSource _source;

	/// <summary>
	/// The queue.
	/// </summary>
	private Queue<Record> _queue = new Queue<Record>();

	/// <summary>
	/// The active.
	/// </summary>
	private bool _active = false;

	/// <summary>
	/// Checks whether the pause.
	/// </summary>
	private bool _paused = false;

	/// <summary>
	/// BGM's name.
	/// </summary>
	private string _bgmName = string.Empty;

	/// <summary>
	/// The volume.
	/// </summary>
	private float _volume = 1.0f;

	/// <summary>
	/// The move volume.
	/// </summary>
	private float _moveVolume = 1.0f;

	/// <summary>
	/// The move speed.
	/// </summary>
	private float _moveSpeed = 0.5f;

	/// <summary>
	/// The move timer.
	/// </summary>
	private float _moveTimer = 0.5f;

	/// <summary>
	/// The move from.
	/// </summary>
	private float _moveFrom = 1.0f;

	/// <summary>
	/// The move to.
	/// </summary>
	private float _moveTo = 1.0f;

	/// <summary>
	/// The state.
	/// </summary>
	private StateStack _stateStack = new StateStack();

	#region Accessor

	/// <summary>
	/// Gets a value indicating whether this instance is ready.
	/// </summary>
	/// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
	public bool IsReady { get { return _isReady; } }

	/// <summary>
	/// Gets a value indicating whether this instance is error.
	/// </summary>
	/// <value><c>true</c> if this instance is error; otherwise, <c>false</c>.</value>
	public bool IsError { get { return _isError; } }

	/// <summary>
	/// Gets or sets the volume.
	/// </summary>
	/// <value>The volume.</value>
	public float Volume
	{
		// Reading returns the caller's level only; the fade factor _moveVolume and the global
		// settings are applied just on the source.
		get
		{
			return _volume;
		}
		set
		{
			// Effective level is master * BGM * caller volume * fade, e.g. 0.8 * 0.5 * 1.0 * 0.5 =
			// 0.2.
			GameData gameData = Director.GameData;
			_volume = Mathf.Clamp01(value);
			_source.volume = gameData.MasterVolume * gameData.BGMVolume * _volume * _moveVolume;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is playing.
	/// </summary>
	/// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
	public bool IsPlaying
	{
		get
		{
			if(_source == null)
			{
				return false;
			}
			return _source.isPlaying;
		}
	}

	/// <summary>
	/// Gets or sets the play time.
	/// </summary>
	/// <value>The play time.</value>
	public float PlayTime
	{
		get
		{
			return _source.time;
		}
		set
		{
			_source.time = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is pause.
	/// </summary>
	/// <value><c>true</c> if this instance is pause; otherwise, <c>false</c>.</value>
	public bool IsPaused { get { return _paused; } }

	/// <summary>
	/// Gets the state.
	/// </summary>
	/// <value>The state.</value>
	public StateStack State { get { return _stateStack; } }
	#endregion

	#region Cycle
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		// Singleton the owner
		if(_isOwner)
		{
			if(CheckInstance() == true)
			{
				DontDestroyOnLoad(gameObject);
			}
			_source = gameObject.GetComponent<AudioSource>();
		}
		if(_source == null)
		{
			// Add when null
			_source = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		State.Push(StateNone_);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// The fade runs only while the fade factor differs from its target, so a finished fade
		// costs nothing per frame.
		if(Mathf.Approximately(_moveVolume, _moveTo) == false)
		{
			// Move to volume
			_moveTimer = Mathf.Clamp(_moveTimer + Director.RealTime, 0.0f, _moveSpeed);
			// A zero speed makes this divide by zero; pass a positive duration to MoveVolume.
			float ratio = _moveTimer / _moveSpeed;
			_moveVolume = Mathf.Lerp(_moveFrom, _moveTo, ratio);

			// Refresh the volume
			Volume = Volume;
		}

		// State machine
		State.Update();
	}
	#endregion

	#region Open
	/// <summary>
	/// Sets the theme bgm.
	/// </summary>
	public void SetThemeBGM()
	{
		ResourceCache resource = Director.MusicResource;
		resource.AddResource(Director.ThemeBGM);
		_isReady = true;
	}

	/// <summary>
	/// Requests the asset bundle.
	/// </summary>
	/// <param name="assets">Assets.</param>
	public void RequestAssetBundle(List<GameData.AssetInfo> assets)
	{
		ResourceCache resource = Director.MusicResource;
		ResourceCache buffer = new ResourceCache();
		List<GameData.AssetInfo> loadAssets = new List<GameData.AssetInfo>();
		foreach(GameData.AssetInfo info in assets)
		{
			// Cached clips are keyed by file name without extension, so "bgm/title.ogg" is looked
			// up as "title".
			AudioClip res = resource.GetResource<AudioClip>(Path.GetFileNameWithoutExtension(info.Name));
			if(res != null)
			{
				buffer.AddResource(res);
				buffer.CopyCachedAsset(resource.FindCachedAsset(info.Name));
			}
			else
			{
				loadAssets.Add(info);
			}
		}

		// Clearing drops every clip not in this request; the kept ones are put back from the
		// buffer, so the cache ends up holding only the requested set.
		resource.ClearResources();
		foreach(ResourceCache.AssetItem item in buffer.Items)
		{
			resource.AddResource(item.Data);
			resource.CopyCachedAsset(buffer.FindCachedAsset(item.Name));
		}

		if(loadAssets.Count > 0)
		{
			_isReady = false;
			_isError = false;
			// Readiness goes false until the callback fires; Play refuses to start anything in
			// that window.
			resource.RequestAssetBundle(loadAssets,
				ResourceCache.LoadTypes.All,
				ResourceCache.Dependencies.No,
				(bool r)=>
				{
					_isReady = true;
					_isError = !r;
				},
				false
			);
		}
		else
		{
			_isReady = true;
			_isError = false;
		}
	}

	/// <summary>
	/// Requests the asset bundle.
	/// </summary>
	/// <param name="assets">Assets.</param>
	public void RequestAssetBundle(List<string> assets)
	{
		List<GameData.AssetInfo> infos = Director.GameData.CollectAssetInfoWithStrings(assets.ToArray());
		RequestAssetBundle(infos);
	}

	/// <summary>
	/// Requests the streaming assets.
	/// </summary>
	/// <param name="assets">Assets.</param>
	public void RequestStreamingAssets(List<string> assets)
	{
		ResourceCache resource = Director.MusicResource;
		ResourceCache buffer = new ResourceCache();
		List<string> loadAssets = new List<string>();
		foreach(string item in assets)
		{
			AudioClip res = resource.GetResource<AudioClip>(Path.GetFileNameWithoutExtension(item));
			if(res != null)
			{
				buffer.AddResource(res);
			}
			else
			{
				loadAssets.Add(item);
			}
		}
		resource.ClearResources();
		foreach(ResourceCache.AssetItem item in buffer.Items)
		{
			resource.AddResource(item.Data);
		}

		if(loadAssets.Count > 0)
		{
			_isReady = false;
			// This path and the document path never set _isError, so a failed load still reads as
			// ready and not in error.
			resource.RequestStreamingAssets(loadAssets,
				ResourceCache.LoadTypes.All,
				ResourceCache.Dependencies.No,
				(bool r)=>
				{
					_isReady = true;
				}
			);
		}
		else
		{
			_isReady = true;
		}
	}

	/// <summary>
	/// Requests the document assets.
	/// </summary>
	/// <param name="assets">Assets.</param>
	public void RequestDocumentAssets(List<string> assets)
	{
		ResourceCache resource = Director.MusicResource;
		ResourceCache buffer = new ResourceCache();
		List<string> loadAssets = new List<string>();
		GameData gameData = Director.GameData;
		foreach(string item in assets)
		{
			GameData.AssetInfo info = gameData.FindAssetInfoWithName(item);
			if(info == null)
			{
				continue;
			}
			// Unlike the other loaders, this looks up by the asset info's name as given and loads
			// by its path; names with no asset info are skipped silently.
			AudioClip res = resource.GetResource<AudioClip>(info.Name);
			if(res != null)
			{
				buffer.AddResource(res);
			}
			else
			{
				loadAssets.Add(info.Path);
			}
		}
		resource.ClearResources();
		foreach(ResourceCache.AssetItem item in buffer.Items)
		{
			resource.AddResource(item.Data);
		}

		if(loadAssets.Count > 0)
		{
			_isReady = false;
			resource.RequestDocumentAssets(loadAssets,
				ResourceCache.LoadTypes.All,
				ResourceCache.Dependencies.No,
				(bool r)=>
				{
					_isReady = true;
				}
			);
		}
		else
		{
			_isReady = true;
		}
	}
	#endregion

	#region Queue Control
	/// <summary>
	/// Enqueue the specified requestName and loop.
	/// </summary>
	/// <param name="assetName">Request name.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public void Enqueue(string assetName, bool loop = true)
	{
		// Names are lower-cased here and in Play so both compare the same way against _bgmName.
		assetName = assetName.ToLower();
		Record record = null;

		// Check duplicates
		if(_queue.Count > 0)
		{
			// Only the head of the queue is checked, so a name already queued further back can
			// still be added again.
			record = _queue.Peek();
			if(record.AssetName == assetName)
			{
				return;
			}
		}

		// Register request
		record = new Record();
		record.AssetName = assetName;
		record.Looping = loop;
		_queue.Enqueue(record);
	}

	/// <summary>
	/// Dequeues all.
	/// </summary>
	public void DequeueAll()
	{
		// Clearing the queue first and forcing the none state stops the state machine from cueing
		// another track after the stop.
		_queue.Clear();
		State.Swap(StateNone_);
		Stop();
		Volume = 0.0f;
	}
	#endregion

	#region AudioSource
	/// <summary>
	/// Play the specified assetName, loop and volume.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="volume">Volume.</param>
	public bool Play(string assetName, bool loop = true, float volume = 1.0f)
	{
		assetName = assetName.ToLower();
		if(_isReady == false)
		{
			return false;
		}

		// Not BGM
		if(_source == null)
		{
			return false;
		}

		// Already played
		if(assetName == _bgmName)
		{
			return false;
		}

		// Stop clears _paused, so the flag is saved and restored to let a track switched in during
		// a pause stay paused.
		bool temp = _paused;

		// Stop playing
		if(_source.clip != null)
		{
			Stop();
		}

		_paused = temp;

		// Play new BGM
		_source.clip = Director.MusicResource.GetResource<AudioClip>(assetName);
		_bgmName = assetName;

		_source.loop = loop;
		if(_paused == false)
		{
			_source.Play();
		}

		_active = true;

		// A negative volume keeps the current level, which lets the cue state start at 0 and fade
		// in.
		if(volume >= 0.0f)
		{
			Volume = Mathf.Clamp01(volume);
		}

		return true;
	}

	/// <summary>
	/// Play looped.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="volume">Volume.</param>
	public bool PlayLoop(string assetName, float volume = 1.0f)
	{
		return Play(assetName, true, volume);
	}

	/// <summary>
	/// Play one shot.
	/// </summary>
	/// <returns><c>true</c>, if shot was played, <c>false</c> otherwise.</returns>
	/// <param name="assetName">Asset name.</param>
	/// <param name="volume">Volume.</param>
	public bool PlayOneShot(string assetName, float volume = 1.0f)
	{
		return Play(assetName, false, volume);
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public bool Stop()
	{
		// Not BGM
		if(_source == null)
		{
			return false;
		}

		// Not played
		if(_source.clip == null)
		{
			return false;
		}

		_source.Stop();
		_source.clip = null;
		_bgmName = string.Empty;

		_active = false;
		_paused = false;
		// Stop leaves volume at 0; the next caller must raise it or fade it in.
		Volume = 0.0f;

		return true;
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		// Not BGM
		if(_source == null)
		{
			return;
		}

		// Not played
		if(_source.clip == null)
		{
			return;
		}

		// Pause with nothing active only sets the flag; Play then loads the clip without starting
		// it.
		if(_active == true)
		{
			_source.Pause();
		}

		_paused = true;
	}

	/// <summary>
	/// Resume this instance.
	/// </summary>
	public void Resume()
	{
		// Not BGM
		if(_source == null)
		{
			return;
		}

		// Not played
		if(_source.clip == null)
		{
			return;
		}

		if(_active == true)
		{
			_source.Play();
		}

		_paused = false;
	}

	/// <summary>
	/// Rewind this instance.
	/// </summary>
	public bool Rewind()
	{
		// Not BGM
		if(_source == null)
		{
			return false;
		}

		// Not played
		if(_source.clip == null)
		{
			return false;
		}

		_source.time = 0.0f;

		return true;
	}

	/// <summary>
	/// Moves the volume.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="speed">Speed.</param>
	public void MoveVolume(float target, float speed = 0.5f)
	{
		// Starts from the current fade level so a new fade taking over mid-way does not jump.
		_moveFrom = _moveVolume;
		_moveTo = target;

		_moveSpeed = speed;
		// Speed is the fade duration in seconds; e.g. speed 0.5 reaches the target after half a
		// second of real time.
		_moveTimer = 0.0f;
	}
	#endregion

	#region State
	/// <summary>
	/// State none.
	/// </summary>
	private StateStack.Result StateNone_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		// Each state yields without progress while paused, so fades and queue changes freeze too.
		if(IsPaused) return result;

		if(_queue.Count > 0)
		{
			// Next request was found > Cue
			State.Swap(StateCue_);
		}

		return result;
	}

	/// <summary>
	/// State cue.
	/// </summary>
	private StateStack.Result StateCue_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		if(IsPaused) return result;

		if(State.Begin)
		{
			// On the first frame the head record is started silently; later frames fade it in.
			if(_isReady == false)
			{
				// Wait for the pending load, then cue again
				State.Swap(StateNone_);
				return result;
			}
			bool playing = false;
			// Prepare
			if(_queue.Count > 0)
			{
				Record record = _queue.Peek();
				if(string.IsNullOrEmpty(record.AssetName) == false)
				{
					Play(record.AssetName, record.Looping, 0.0f);
					playing = true;
				}
			}
			if(playing == false)
			{
				// Can't play music
				if(_queue.Count > 0)
				{
					// A record with an empty name is dropped so the queue cannot stall on it.
					_queue.Dequeue();
				}
				Stop();
				State.Swap(StateNone_);
			}
			Volume = 0.0f;
			return result;
		}

		// Fade in
		State.Timer += Director.DeltaTime * 2.0f;
		if(Mathf.Approximately(Volume = Mathf.Clamp01(State.Timer), 1.0f))
		{
			// End > Playing
			State.Swap(StatePlaying_);
		}

		return result;
	}

	/// <summary>
	/// State playing.
	/// </summary>
	private StateStack.Result StatePlaying_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		if(IsPaused) return result;

		// The head record stays queued while it plays; a second record triggers a fade-out and
		// swap, an empty queue returns to none.
		if(_queue.Count > 1)
		{
			// Next exchange found > Exchange
			State.Swap(StateExchange_);
		}
		else if(_queue.Count < 1)
		{
			// End > None
			State.Swap(StateNone_);
		}
		return result;
	}

	/// <summary>
	/// State exchange.
	/// </summary>
	private StateStack.Result StateExchange_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		if(IsPaused) return result;

		// Fade out
		State.Timer += Director.DeltaTime * 2.0f;
		if(Mathf.Approximately(Volume = 1.0f - Mathf.Clamp01(State.Timer), 0.0f))
		{
			// End > Cue next
			if(_queue.Count > 0)
			{
				// Only after the fade-out reaches 0 is the finished record removed, making the
				// next one the head for the cue state.
				_queue.Dequeue();
				State.Swap(StateCue_);
			}
			else
			{
				// End > None
				State.Swap(StateNone_);
			}
		}

		return result;
	}
	#endregion

}
