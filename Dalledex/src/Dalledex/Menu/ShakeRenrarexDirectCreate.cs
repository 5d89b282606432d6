/*
 * Plays the box-opening animation and timed sound effects after a gacha draw, then hands control
 * back to the shake menu. Update runs a state machine held in _timeLineId. SetStart moves it to
 * Init, where InitCheck builds three SpriteStudio layers from cached prefabs and picks a sound
 * script. End then steps that script while counting down the whole sequence, and EndLoop waits a
 * second or for a touch. NextWait destroys the layers, sets flags on ShakeMenuData and the scene,
 * and hides the direct object; Start must run before SetStart, since later steps use the
 * components it caches.
 */
using UnityEngine;
using static gv;

namespace Dalledex.Menu
{
	public class ShakeRenrarexDirectCreate : MonoBehaviour 
	{
		/// <summary>
		/// Each value but None has one branch in Update; None leaves Update idle, both before
		/// SetStart and after NextWaitCheck.
		/// </summary>
		public enum DrawRenrarexTimeLine
		{
			Init   = 0,
			End,
			EndLoop,
			NextWait,
			None   
		};
		/// <summary>
		/// Start to Open script the other-gacha sounds and the Pre values the premium ones;
		/// EndCheck advances one step each time _delaySeTime runs out, and None plays nothing
		/// further.
		/// </summary>
		public enum DrawRenrarexSeTimeLine
		{
			Start      = 0,
			Drumroll1,
			Drumroll2,
			Drumroll21,
			Drumroll22,
			Open,
			PreStart,
			PreDrumroll1,
			PreDrumroll2,
			PreDrumroll21,
			PreDrumroll22,
			PreDrumroll31,
			PreDrumroll32,
			PreOpen,
			None,
		};
	
		[SerializeField]
		private GameObject ShakeMenuObj;
		[SerializeField]
		private GameObject ShakeMenuDataObj;
		[SerializeField]
		private GameObject ShakeGachaGetMonsterListObj;
		[SerializeField]
		private GameObject ShakeGachaDirectObj;
	
		/// <summary>
		/// Each holds an instantiated prefab only until SojournSSA.Factory has run; each is then
		/// destroyed and reset to null.
		/// </summary>
		private GameObject _nearObj   = null;
		private GameObject _boxObj    = null;
		private GameObject _farObj    = null;
	
		/// <summary>
		/// The three layers live until NextWaitCheck destroys them; EndCheck needs all three
		/// PartsRoot references set to stop the animations.
		/// </summary>
		private SojournSSA _nearSSA   = null;
		private SojournSSA _boxSSA    = null;
		private SojournSSA _farSSA    = null;
		private Script_SpriteStudio_DrawManagerView _nearDMV = null;
		private Script_SpriteStudio_DrawManagerView _boxDMV  = null;
		private Script_SpriteStudio_DrawManagerView _farDMV  = null;
		private Script_SpriteStudio_PartsRoot _nearSSPR = null;
		private Script_SpriteStudio_PartsRoot _boxSSPR  = null;
		private Script_SpriteStudio_PartsRoot _farSSPR  = null;
		/// <summary>
		/// Drumroll loop currently playing, if any; DrumAudioSourceStop removes it.
		/// </summary>
		AudioSource _drumAudioSource = null;
	
		/// <summary>
		/// Must have a child named shade with a UISprite, which NextWaitCheck makes opaque.
		/// </summary>
		public GameObject _fadeObj;
	
		/// <summary>
		/// Total sequence lengths in seconds, premium then other, timed in parallel with the step
		/// delays below. Premium steps sum 2.8+1.5+0.5+0.8+0.5+1.5+0.2 = 7.8 s to the box-open
		/// sound, about 0.87 s before the 8.6666 end. Other steps sum 2.8+1.3+0.5+1.2+0.6 = 6.4 s,
		/// ending at 7.3333.
		/// </summary>
		private float _timeLineEnd  =  8.6666f;
		private float _timeLineOtherEnd  = 7.3333f;
	
		private float _timeLineStart  = 2.8f;
	
		private float _timeLineDrum1 = 1.5f;
		private float _timeLineDrum2 = 0.5f;
		private float _timeLineDrum21 = 0.8f;
		private float _timeLineDrum22 = 0.5f;
		private float _timeLineDrum31 = 1.5f;
		private float _timeLineDrum32 = 0.2f;
		private float _timeLineOpen  = 1.0f;
		private float _timeLineOtherStart = 2.8f;
		private float _timeLineOtherDrum1 = 1.3f;
		private float _timeLineOtherDrum2 = 0.5f;
		private float _timeLineOtherDrum21 = 1.2f;
		private float _timeLineOtherDrum22 = 0.6f;
		private float _timeLineOtherOpen  = 1.0f;
		/// <summary>
		/// Pause after the animations stop before moving on without a touch.
		/// </summary>
		private float _timeLineEndWait = 1.0f;
	
		string _seGachaStart      = "se_gacha_start";
		string _seGachaBoxopen    = "se_gacha_boxopen";
		string _seGachaDrumroll1  = "se_gacha_drumroll_1";
		string _seGachaDrumroll2  = "se_gacha_drumroll_2";
	
		DrawRenrarexTimeLine _timeLineId = DrawRenrarexTimeLine.None;
		DrawRenrarexSeTimeLine _seTimeId = DrawRenrarexSeTimeLine.None;
		/// <summary>
		/// _delayTime times the whole sequence and then the end wait; _delaySeTime times only the
		/// current sound step.
		/// </summary>
		private float _delayTime;
		private float _delaySeTime;
	
		ShakeMenuData      _renrarexData;
		SceneShakeMenu     _shakeMenu;
	
		void Start () 
		{
			_renrarexData = ShakeMenuDataObj.GetComponent<ShakeMenuData>();
			_shakeMenu = ShakeMenuObj.GetComponent<SceneShakeMenu>();
		}
	
		void Update () 
		{
			switch(_timeLineId)
			{
			case DrawRenrarexTimeLine.Init:
				{
					InitCheck();
				}
				break;
			case DrawRenrarexTimeLine.End:
				{
					EndCheck();
				}
				break;
			case DrawRenrarexTimeLine.EndLoop:
				{
					EndLoop();	
				}
				break;
			case DrawRenrarexTimeLine.NextWait:
				{
					NextWaitCheck();
				}
				break;
			}
		}
	
		public void SetStart()
		{
			_timeLineId = DrawRenrarexTimeLine.Init;
		}
	
		public void SetNextWait()
		{
			_timeLineId = DrawRenrarexTimeLine.NextWait;
		}
		
		/// <summary>
		/// Runs for a single frame: it builds the layers, sets both timers, plays the start sound
		/// and moves the state to End.
		/// </summary>
		private void InitCheck()
		{
			int boxNameId  = 1;
	
			
			//その他ガチャ
			bool bOtherGacha = false;
			// These draw ids use the other-gacha prefabs and sound script; any other id uses the
			// premium ones.
			switch(_renrarexData.DrawRenrarexId)
			{
			case 1:
			case 2:
			case 61:
			case 62:
			case 71:
			case 72:
				{
					bOtherGacha = true;
				}
				break;
			}
			if(bOtherGacha == true)
			{
				// Any monster of rarity 3 or more selects box 2; e.g. rarities 1, 3, 2 load
				// SEF_gacha_other_near2.
				foreach(Model.Monster monster in _renrarexData.GachaGetMonsters)
				{
					if(monster.Rarity >= 3)
					{
						boxNameId  = 2;
						break;
					}
				}
	
				//NearObject作成
				GameObject loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_other_near" + boxNameId.ToString(), typeof(GameObject)) as GameObject;
				// A missing prefab leaves that layer's fields null.
				if(loadPrefab != null)
				{
					_nearObj = Instantiate(loadPrefab) as GameObject;
					_nearObj.name = loadPrefab.name;
	
					// Factory makes its own copy of the instance at once, so only the instance is
					// then destroyed.
					_nearSSA = SojournSSA.Factory(_nearObj, null, true);
					if(_nearSSA != null)
					{
						// Each layer is scaled to 1/100 and given a draw-queue offset (near 20,
						// box 10, far 1), keeping the three layers in a fixed order.
						_nearSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_nearSSPR = _nearSSA.SSRoot;
						_nearDMV = _nearSSA.SSView;
						_nearDMV.OffsetDrawQueue = 20;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_nearObj != null)
					{
						DestroyImmediate(_nearObj, true);
						_nearObj = null;
					}
				}
	
				//BoxObject作成
				loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_other_middle_0" + boxNameId.ToString(), typeof(GameObject)) as GameObject;
				if(loadPrefab != null)
				{
					_boxObj = Instantiate(loadPrefab) as GameObject;
					_boxObj.name = loadPrefab.name;
	
					_boxSSA = SojournSSA.Factory(_boxObj, null, true);
					if(_boxSSA != null)
					{
						_boxSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_boxSSPR = _boxSSA.SSRoot;
						_boxDMV = _boxSSA.SSView;
						_boxDMV.OffsetDrawQueue = 10;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_boxObj != null)
					{
						DestroyImmediate(_boxObj, true);
						_boxObj = null;
					}
				}
	
				//FarObject作成
				loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_other_far" + boxNameId.ToString(), typeof(GameObject)) as GameObject;
				if(loadPrefab != null)
				{
					_farObj = Instantiate(loadPrefab) as GameObject;
					_farObj.name = loadPrefab.name;
	
					_farSSA = SojournSSA.Factory(_farObj, null, true);
					if(_farSSA != null)
					{
						_farSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_farSSPR = _farSSA.SSRoot;
						_farDMV = _farSSA.SSView;
						_farDMV.OffsetDrawQueue = 1;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_farObj != null)
					{
						DestroyImmediate(_farObj, true);
						_farObj = null;
					}
				}
				// The other script begins at Start after 2.8 s; the sequence ends after 7.3333 s.
				_delaySeTime = _timeLineOtherStart;
				_seTimeId = DrawRenrarexSeTimeLine.Start;
				_delayTime = _timeLineOtherEnd;
			}
			else
			{
				// Highest rarity picks the box: rarity 5 or more gives 3 and stops the loop, a 4
				// gives 2; e.g. 3, 4, 2 yields 2 and 4, 5 yields 3.
				foreach(Model.Monster monster in _renrarexData.GachaGetMonsters)
				{
					if(monster.Rarity >= 5)
					{
						boxNameId = 3;
						break;
					}else if(monster.Rarity == 4)
					{
						boxNameId = 2;
					}
				}
	
				//NearObject作成
				GameObject loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_premium_near" , typeof(GameObject)) as GameObject;
				// Near and far prefabs are the same for every premium draw; only the middle box
				// varies.
				if(loadPrefab != null)
				{
							
					_nearObj = Instantiate(loadPrefab) as GameObject;
					_nearObj.name = loadPrefab.name;
	
					_nearSSA = SojournSSA.Factory(_nearObj, null, true);
					if(_nearSSA != null)
					{
						_nearSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_nearSSPR = _nearSSA.SSRoot;
						_nearDMV = _nearSSA.SSView;
						_nearDMV.OffsetDrawQueue = 20;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_nearObj != null)
					{
						DestroyImmediate(_nearObj, true);
						_nearObj = null;
					}
				}
	
				//BoxObject作成
				loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_premium_middle_0" + boxNameId.ToString() , typeof(GameObject)) as GameObject;
				if(loadPrefab != null)
				{
					_boxObj = Instantiate(loadPrefab) as GameObject;
					_boxObj.name = loadPrefab.name;
	
					_boxSSA = SojournSSA.Factory(_boxObj, null, true);
					if(_boxSSA != null)
					{
						_boxSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_boxSSPR = _boxSSA.SSRoot;
						_boxDMV = _boxSSA.SSView;
						_boxDMV.OffsetDrawQueue = 10;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_boxObj != null)
					{
						DestroyImmediate(_boxObj, true);
						_boxObj = null;
					}
				}
	
				//FarObject作成
				loadPrefab = _shakeMenu.cache.GetResource("SEF_gacha_premium_far" , typeof(GameObject)) as GameObject;
				if(loadPrefab != null)
				{
					_farObj = Instantiate(loadPrefab) as GameObject;
					_farObj.name = loadPrefab.name;
	
					_farSSA = SojournSSA.Factory(_farObj, null, true);
					if(_farSSA != null)
					{
						_farSSA.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * 0.01f;
						_farSSPR = _farSSA.SSRoot;
						_farDMV = _farSSA.SSView;
						_farDMV.OffsetDrawQueue = 1;
					}
	
					//元はDestroyリソースを破壊する為、GOだけ破壊
					if(_farObj != null)
					{
						DestroyImmediate(_farObj, true);
						_farObj = null;
					}
				}
				// The premium script begins at PreStart after 2.8 s; the sequence ends after
				// 8.6666 s.
				_delaySeTime = _timeLineStart;
				_seTimeId = DrawRenrarexSeTimeLine.PreStart;
				_delayTime = _timeLineEnd;
			}
			Director.SoundManager.Play(_seGachaStart, 1f);
	
			_timeLineId = DrawRenrarexTimeLine.End;
		}
	
		/// <summary>
		/// Called every frame while in End; the step timer and the overall timer count down
		/// separately. Each step resets its delay rather than carrying time over, so at most one
		/// step fires per frame.
		/// </summary>
		private void EndCheck()
		{
			_delaySeTime -= Director.DeltaTime;
			if(_delaySeTime <= 0.0f)
			{
				switch(_seTimeId)
				{
				// Each drumroll loop is appended as a source with music at half volume; the next
				// step removes it and plays the second drumroll at full music volume.
				case DrawRenrarexSeTimeLine.Start:
					{
						_seTimeId = DrawRenrarexSeTimeLine.Drumroll1;
						_delaySeTime = _timeLineOtherDrum1;
						Director.MusicManager.Volume = 0.5f;
						_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false , 1f);
					}
					break;
				case DrawRenrarexSeTimeLine.Drumroll1:
					{
						_seTimeId = DrawRenrarexSeTimeLine.Drumroll2;
						_delaySeTime = _timeLineOtherDrum2;
						DrumAudioSourceStop();
						Director.MusicManager.Volume = 1.0f;
						Director.SoundManager.Play(_seGachaDrumroll2, 1f);
					}
					break;
	
				case DrawRenrarexSeTimeLine.Drumroll2:
					{
						_seTimeId = DrawRenrarexSeTimeLine.Drumroll21;
						_delaySeTime = _timeLineOtherDrum21;

						Director.MusicManager.Volume = 0.5f;
						_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false , 1f);

					}
					break;
				// This step only waits, letting the looping drum run another 0.6 s.
				case DrawRenrarexSeTimeLine.Drumroll21:
					{
						_seTimeId = DrawRenrarexSeTimeLine.Drumroll22;
						_delaySeTime = _timeLineOtherDrum22;
				}
					break;
				case DrawRenrarexSeTimeLine.Drumroll22:
					{
						// Stops the drum and plays the box-open sound; music stays at half volume
						// until the overall timer ends.
						DrumAudioSourceStop();
						_seTimeId = DrawRenrarexSeTimeLine.Open;
						_delaySeTime = _timeLineOtherOpen;
						Director.SoundManager.Play(_seGachaBoxopen, 1f);
					}
					break;
				// After the open sound the script sits at None, where the step timer keeps falling
				// but no case matches.
				case DrawRenrarexSeTimeLine.Open:
				case DrawRenrarexSeTimeLine.PreOpen:
					{
						_seTimeId = DrawRenrarexSeTimeLine.None;
					}
					break;
				case DrawRenrarexSeTimeLine.PreStart:
					{
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll1;
						_delaySeTime = _timeLineDrum1;

						Director.MusicManager.Volume = 0.5f;
						_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false , 1f);
					}
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll1:
					{
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll2;
						_delaySeTime = _timeLineDrum2;
						DrumAudioSourceStop();
						Director.MusicManager.Volume = 1.0f;
						Director.SoundManager.Play(_seGachaDrumroll2, 1f);
					}
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll2:
					{
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll21;
						_delaySeTime = _timeLineDrum21;
						Director.MusicManager.Volume = 0.5f;
						_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false , 1f);
					}
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll21:
					{
						DrumAudioSourceStop();
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll22;
						_delaySeTime = _timeLineDrum22;
						Director.MusicManager.Volume = 1.0f;
						Director.SoundManager.Play(_seGachaDrumroll2, 1f);
					}
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll22:
					{
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll31;
						_delaySeTime = _timeLineDrum31;
						Director.MusicManager.Volume = 0.5f;
						_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false , 1f);
					}
					break;
				// Only waits 0.2 s more on the third drum loop.
				case DrawRenrarexSeTimeLine.PreDrumroll31:
					{
						_seTimeId = DrawRenrarexSeTimeLine.PreDrumroll32;
						_delaySeTime = _timeLineDrum32;
					}
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll32:
					{
						DrumAudioSourceStop();
						Director.MusicManager.Volume = 1.0f;
						_seTimeId = DrawRenrarexSeTimeLine.PreOpen;
						_delaySeTime = _timeLineOpen;
						Director.SoundManager.Play(_seGachaBoxopen, 1f);
					}
					break;
				}
			}
			_delayTime -= Director.DeltaTime;
			// When the overall time runs out, music goes back to full in case a step left it at
			// half, and all three animations stop. The same timer is reused for the 1 s end wait.
			if(_delayTime <= 0.0f)
			{
				Director.MusicManager.Volume = 1f;
				_timeLineId = DrawRenrarexTimeLine.EndLoop;
				_delayTime = _timeLineEndWait;
				_nearSSPR.AnimationStop();
				_farSSPR.AnimationStop();
				_boxSSPR.AnimationStop();
			}
		}
	
		/// <summary>
		/// Null-checked, so repeated calls, or calls with no drum playing, do nothing.
		/// </summary>
		private void DrumAudioSourceStop()
		{
			if(_drumAudioSource != null)
			{
				Director.SoundManager.RemoveSource(_drumAudioSource);
				_drumAudioSource = null;
			}
		}
		/// <summary>
		/// Moves to NextWait once the 1 s wait ends, unless a touch in OnPress did so first.
		/// </summary>
		private void EndLoop()
		{
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_timeLineId = DrawRenrarexTimeLine.NextWait;
			}
		}
	
		//画面タッチ
		private void OnPress(bool isDown)
		{
			// Touches count only during EndLoop; presses while the animation plays are ignored.
			if(isDown)
			{
				if(_timeLineId == DrawRenrarexTimeLine.EndLoop)
				{
					_timeLineId = DrawRenrarexTimeLine.NextWait;
				}
			}
		}
	
		/// <summary>
		/// Runs once, since it sets the state to None; it requires a GameObject named UI Root with
		/// a SceneShakeMenu.
		/// </summary>
		private void NextWaitCheck()
		{
			SceneShakeMenu sceneShakeMenu = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
	
			//destroyうぜえ
			if(_nearSSA != null)
			{
				// Destroys the Factory-made layer objects and clears the references.
				DestroyImmediate(_nearSSA.gameObject, true);
				_nearSSA = null;
			}
	
			if(_farSSA != null)
			{
				DestroyImmediate(_farSSA.gameObject, true);
				_farSSA = null;
			}
	
			if(_boxSSA != null)
			{
				DestroyImmediate(_boxSSA.gameObject, true);
				_boxSSA = null;
			}
	
			//シーン遷移
			_renrarexData.RenrarexUpdateFlag = true;
			sceneShakeMenu.root_id = 5;
	
	
	
	
			_timeLineId = DrawRenrarexTimeLine.None;
	
			//生成したシーンに暗幕が残るので先消しする
			UISprite fade_obj = _fadeObj.transform.FindChild("shade").gameObject.GetComponent<UISprite>();
			// Alpha 1 makes the shade fully opaque before the fade object is activated.
			Color fade_color = fade_obj.color;
			fade_color.a = 1.0f;
			fade_obj.color = fade_color;
	
			_fadeObj.SetActive(true);
	
			_renrarexData.IconUpdateFlag = true;
			// The direct object is hidden last, after both ShakeMenuData flags are set.
			ShakeGachaDirectObj.SetActive(false);
		}
	}
}
