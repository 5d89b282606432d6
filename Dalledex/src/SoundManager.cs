using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SE's manager.
/// </summary>
public class SoundManager : SingletonBase<SoundManager>
{
	/// <summary>
	/// The max ch.
	/// </summary>
	private static readonly int MaxCh = 10;

	/// <summary>
	/// Check whether this instance's owner.
	/// </summary>
	[SerializeField]
	private bool _isOwner = false;

	/// <summary>
	/// Check whether the preparation has been completed.
	/// </summary>
	private bool _isReady = false;

	/// <summary>
	/// Check whether an error has occurred.
	/// </summary>
	private bool _isError = false;

	/// <summary>
	/// The source.
	/// </summary>
	private AudioSource _source;

	/// <summary>
	/// Check whether the pause.
	/// </summary>
	private bool _paused = false;

	/// <summary>
	/// The volume.
	/// </summary>
	private float _volume = 1.0f;

	/// <summary>
	/// The sources.
	/// </summary>
	private List<AudioSource> _sources = new List<AudioSource>();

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
	/// Gets the main source.
	/// </summary>
	/// <value>The main source.</value>
	public AudioSource MainSource { get { return _source; } }

	/// <summary>
	/// Gets or sets the volume.
	/// </summary>
	/// <value>The volume.</value>
	public float Volume
	{
		get
		{
			return _volume;
		}
		set
		{
			GameData gameData = Director.GameData;
			_volume = Mathf.Clamp01(value);
			// Only the main source follows this; pooled channels set their level once in
			// AppendSource.
			_source.volume = gameData.MasterVolume * gameData.SEVolume * _volume;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is pause.
	/// </summary>
	/// <value><c>true</c> if this instance is pause; otherwise, <c>false</c>.</value>
	public bool IsPaused { get { return _paused; } }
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
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}
	#endregion

	#region Open
	/// <summary>
	/// Requests the asset bundle.
	/// </summary>
	/// <param name="assets">Assets.</param>
	public void RequestAssetBundle(List<GameData.AssetInfo> assets)
	{
		ResourceCache resource = Director.SoundResource;
		ResourceCache buffer = new ResourceCache();
		List<GameData.AssetInfo> loadAssets = new List<GameData.AssetInfo>();
		foreach(GameData.AssetInfo info in assets)
		{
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
		ResourceCache resource = Director.SoundResource;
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
	#endregion

	#region AudioSource
	/// <summary>
	/// playing SE with auditity name and volume.
	/// </summary>
	/// <returns>Playing result.</returns>
	/// <param name="assetName">Asset name.</param>
	/// <param name="source">Source.</param>
	/// <param name="volume">Volume.</param>
	public bool Play(string assetName, AudioSource source, float volume = 1.0f)
	{
		if(_isReady == false)
		{
			return false;
		}
		if(_paused)
		{
			// Pausing
			return false;
		}
		if(source == null)
		{
			// Not SE
			return false;
		}

		// Unlike the music loader, the name is used as given, with no lower-casing.
		AudioClip clip = Director.SoundResource.GetResource<AudioClip>(assetName);
		if(clip == null)
		{
			// Not loaded
			return false;
		}

		// Set SE
		GameData gameData = Director.GameData;
		// Combined level, e.g. 1.0 * 0.8 * 0.5 * 1.0 = 0.4, given as the one-shot scale.
		volume = volume * gameData.MasterVolume * gameData.SEVolume * _volume;

		// Play
		source.PlayOneShot(clip, volume);

		return true;
	}

	/// <summary>
	/// Play the specified assetName and volume.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="volume">Volume.</param>
	public bool Play(string assetName, float volume = 1.0f)
	{
		return Play(assetName, _source, volume);
	}

	/// <summary>
	/// Append the specified assetName, loop and volume.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="volume">Volume.</param>
	public AudioSource AppendSource(string assetName, bool loop = false, float volume = 1.0f)
	{
		if(_isReady == false)
		{
			return null;
		}

		AudioSource source = null;

		// Search for an existing source
		if(_paused == false)
		{
			foreach(AudioSource item in _sources)
			{
				if(item.isPlaying == false)
				{
					source = item;
					break;
				}
			}
		}

		if(source == null)
		{
			// Append the ch
			if(_sources.Count >= MaxCh)
			{
				GameHelper.Error("Too many ch.");
			}
			source = gameObject.AddComponent<AudioSource>();
			_sources.Add(source);
		}

		// Setup
		GameData gameData = Director.GameData;
		source.clip = Director.SoundResource.GetResource<AudioClip>(assetName);
		source.loop = loop;
		// This level ignores the manager's own _volume and is clamped to 0..1.
		source.volume = Mathf.Clamp01(gameData.MasterVolume * gameData.SEVolume * volume);

		// Playing
		source.Play();

		// Starting then pausing keeps a channel added during a pause silent until Resume.
		if(_paused)
		{
			source.Pause();
		}

		return source;
	}

	/// <summary>
	/// Remove the specified source.
	/// </summary>
	/// <param name="source">Source.</param>
	public void RemoveSource(AudioSource source)
	{
		if(source == null)
		{
			return;
		}

		// The channel is stopped, not removed, so AppendSource can reuse it.
		source.Stop();
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		if(_paused)
		{
			// Paused
			return;
		}

		_paused = true;

		foreach(AudioSource item in _sources)
		{
			item.Pause();
		}
	}

	/// <summary>
	/// Resume this instance.
	/// </summary>
	public void Resume()
	{
		if(_paused == false)
		{
			// Not paused
			return;
		}

		_paused = false;

		foreach(AudioSource item in _sources)
		{
			item.UnPause();
		}
	}
	#endregion
}
