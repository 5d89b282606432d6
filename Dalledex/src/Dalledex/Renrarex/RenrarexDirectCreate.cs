/*
 * Plays a timed box-opening sequence. Once SetStart is called, Update moves a main state machine
 * from Init through End, EndLoop and NextWait. While the main state is End, a second state machine
 * steps through the drumroll and box-open sound cues. Init picks one of two resource sets and a
 * box variant from the draw ID and the drawn monsters' rarities, then builds near, box and far
 * animation layers from the bundle cache. NextWait destroys those layers, flags the data for
 * refresh, switches the scene root to the monster list and shows the fade overlay fully dark.
 */
using UnityEngine;
using Dalledex.Model;


namespace Dalledex.Renrarex
{
    public class RenrarexDirectCreate : MonoBehaviour
    {
		/// <summary>
		/// These hold the instantiated clones only during InitCheck and are nulled right after the
		/// factory call; the SojournSSA fields and their root and view stay until NextWaitCheck.
		/// </summary>
		GameObject _nearObj;
		GameObject _boxObj;
		GameObject _farObj;
		SojournSSA      _nearSSA;
		SojournSSA      _boxSSA;
		SojournSSA      _farSSA;
		Script_SpriteStudio_DrawManagerView _nearDMV;
		Script_SpriteStudio_DrawManagerView _boxDMV;
		Script_SpriteStudio_DrawManagerView _farDMV;
		Script_SpriteStudio_PartsRoot       _nearSSPR;
		Script_SpriteStudio_PartsRoot       _boxSSPR;
		Script_SpriteStudio_PartsRoot       _farSSPR;
		/// <summary>
		/// This holds the looping drumroll source while it plays and is null otherwise, so
		/// DrumAudioSourceStop can tell whether a loop is running.
		/// </summary>
		AudioSource		_drumAudioSource;
		
		/// <summary>
		/// This counts down the whole End phase, and is then reused for the EndLoop wait.
		/// </summary>
		float               _delayTime;
		/// <summary>
		/// Time left before the step named by _seTimeId fires.
		/// </summary>
		float               _delaySeTime;
		
		/// <summary>
		/// These set the total End phase length for the premium set and for the other set.
		/// </summary>
		float               _timeLineEnd        = 8.6666f;
		float               _timeLineOtherEnd   = 7.3333f;
		
		/// <summary>
		/// These are the gaps between premium cues. Summed, the drumroll starts at 2.8s, the
		/// one-shot plays at 4.3s, the loop restarts at 4.8s, the one-shot plays again at 5.6s, the
		/// loop restarts at 6.1s and the box opens at 7.8s, all inside the 8.6666s phase.
		/// </summary>
		float               _timeLineStart      = 2.8f;
		float               _timeLineDrum1      = 1.5f;
		float               _timeLineDrum2      = 0.5f;
		float               _timeLineDrum21     = 0.8f;
		float               _timeLineDrum22     = 0.5f;
		float               _timeLineDrum31     = 1.5f;
		float               _timeLineDrum32     = 0.2f;
		float               _timeLineOpen       = 1.0f;
		
		/// <summary>
		/// These are the gaps for the other set. Summed, the drumroll starts at 2.8s, the one-shot
		/// plays at 4.1s, the loop restarts at 4.6s and the box opens at 6.4s, all inside the
		/// 7.3333s phase.
		/// </summary>
		float               _timeLineOtherStart = 2.8f;
		float               _timeLineOtherDrum1 = 1.3f;
		float               _timeLineOtherDrum2 = 0.5f;
		float               _timeLineOtherDrum21= 1.2f;
		float               _timeLineOtherDrum22= 0.6f;
		float               _timeLineOtherOpen  = 1.0f;
		
		/// <summary>
		/// Length of the EndLoop wait before the scene moves on.
		/// </summary>
		float               _timeLineEndWait    = 1.0f;
		
		
		string              _seGachaStart       = "se_gacha_start";
		string              _seGachaBoxopen     = "se_gacha_boxopen";
		string              _seGachaDrumroll1   = "se_gacha_drumroll_1";
		string              _seGachaDrumroll2   = "se_gacha_drumroll_2";

		RenrarexData          _renrarexData;

		public GameObject   _fadeObj;

		/// <summary>
		/// None is idle, and Update does nothing while the state is None.
		/// </summary>
		public enum DrawRenrarexTimeLine
		{
			Init,
			End,
			EndLoop,
			NextWait,
			None
		}
		DrawRenrarexTimeLine _timeLineId = DrawRenrarexTimeLine.None;

		/// <summary>
		/// Each value names the step that fires when _delaySeTime runs out. Start through Open
		/// belong to the other set, and the Pre values belong to the premium set.
		/// </summary>
		public enum DrawRenrarexSeTimeLine
		{
			Start,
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
			None
		}
		DrawRenrarexSeTimeLine _seTimeId = DrawRenrarexSeTimeLine.None;
		
		/// <summary>
		/// Unity runs Start before the first Update, so _renrarexData is set before InitCheck can
		/// run.
		/// </summary>
		void Start()
        {
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}
		
        void Update()
        {
			switch( _timeLineId )
			{
			case DrawRenrarexTimeLine.Init:       InitCheck();       break;
			case DrawRenrarexTimeLine.End:        EndCheck();        break; 
			case DrawRenrarexTimeLine.EndLoop:    EndLoop();         break;
			case DrawRenrarexTimeLine.NextWait:   NextWaitCheck();   break;
			}
        }
		
		/// <summary>
		/// This is the only way to leave None and begin the sequence.
		/// </summary>
		public void SetStart()
		{
			_timeLineId = DrawRenrarexTimeLine.Init;
		}
		
		/// <summary>
		/// This runs for exactly one frame, because it ends by switching to End.
		/// </summary>
		void InitCheck()
		{
			int rarity   = 1;
			long drawRenrarexID = _renrarexData.DrawRenrarexId;
			
			// Only these draw IDs use the other resource set; every other ID uses the premium set.
			if(drawRenrarexID == 1L || 
			   drawRenrarexID == 2L ||
			   drawRenrarexID == 61L ||
			   drawRenrarexID == 62L ||
			   drawRenrarexID == 71L ||
			   drawRenrarexID == 72L
			   )
			{
				// This branch only distinguishes box 01 from box 02: rarity becomes 2 if any
				// monster reaches Pickup, and stays 1 otherwise.
				foreach( Monster monster in _renrarexData.RenrarexGetMonsters)
				{
					if( monster.Rarity >= (long)RenrarexUtils.MonsterRarity.Pickup )
					{
						rarity = 2;
						break;
					}
				}
				
				//近モノ
				GameObject nearObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_other_near", typeof(GameObject)) as GameObject;
				if( null != nearObj )
				{
					_nearObj = Instantiate (nearObj) as GameObject;
					_nearObj.name = nearObj.name;
					_nearSSA = SojournSSA.Factory(_nearObj, null, true);
					if( null != _nearSSA )
					{
						_nearSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_nearSSPR = _nearSSA.SSRoot;
						_nearDMV = _nearSSA.SSView;
						// The three layers get distinct draw queue offsets: near 20, box 10 and
						// far 1.
						_nearDMV.OffsetDrawQueue = 20;
					}
					
					if( null != _nearObj )
					{
						// The clone is destroyed right after the factory call, and later code
						// reaches this layer only through _nearSSA and its root and view.
						DestroyImmediate (_nearObj, true);
						_nearObj = null;
					}
				}
				
				//箱
				GameObject middleObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_other_middle_0"+rarity.ToString(), typeof(GameObject)) as GameObject;
				
				if( null != middleObj )
				{
					_boxObj = Instantiate (middleObj) as GameObject;
					_boxObj.name = middleObj.name;
					_boxSSA = SojournSSA.Factory(_boxObj, null, true);
					if( null != _boxSSA )
					{
						_boxSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_boxSSPR = _boxSSA.SSRoot;
						_boxDMV = _boxSSA.SSView;
						_boxDMV.OffsetDrawQueue = 10;
					}
					
					if( null != _boxObj )
					{
						DestroyImmediate (_boxObj, true);
						_boxObj = null;
					}
				}
				
				//遠モノ
				GameObject farObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_other_far", typeof(GameObject)) as GameObject;
				if( null != farObj )
				{
					_farObj = Instantiate (farObj) as GameObject;
					_farObj.name = farObj.name;
					_farSSA = SojournSSA.Factory(_farObj, null, true);
					if( null != _farSSA )
					{
						_farSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_farSSPR = _farSSA.SSRoot;
						_farDMV = _farSSA.SSView;
						_farDMV.OffsetDrawQueue = 1;
					}						
					
					if( null != _farObj )
					{
						DestroyImmediate (_farObj, true);
						_farObj = null;
					}
				}
				
				// The other set starts its cues at the Start step, while the premium set starts at
				// PreStart.
				_delaySeTime = _timeLineOtherStart;
				_seTimeId    = DrawRenrarexSeTimeLine.Start;
				
				_delayTime = _timeLineOtherEnd;
			}
			else
			{
				// A Challenger anywhere ends the scan with 3, and an Ouka only sets 2. For
				// example, the list [Ouka, Challenger] gives 2 and then 3, which loads the
				// premium_middle_03 box.
				foreach( Monster monster in _renrarexData.RenrarexGetMonsters)
				{
					if( monster.Rarity >= (long)RenrarexUtils.MonsterRarity.Challenger )
					{
						rarity = 3;
						break;
					}
					else if( monster.Rarity == (long)RenrarexUtils.MonsterRarity.Ouka )
					{
						rarity = 2;
					}
				}
				
				//近モノ
				GameObject nearObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_premium_near", typeof(GameObject)) as GameObject;
				if( null != nearObj )
				{
					_nearObj = Instantiate ( nearObj) as GameObject;
					_nearObj.name = nearObj.name;
					_nearSSA = SojournSSA.Factory(_nearObj, null, true);
					if( null != _nearSSA )
					{
						_nearSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_nearSSPR = _nearSSA.SSRoot;
						_nearDMV = _nearSSA.SSView;
						_nearDMV.OffsetDrawQueue = 20;
					}
					
					if( null != _nearObj )
					{
						DestroyImmediate (_nearObj, true);
						_nearObj = null;
					}
				}
				
				//箱
				GameObject middleObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_premium_middle_0"+rarity.ToString(), typeof(GameObject)) as GameObject;
				
				if( null != middleObj )
				{
					_boxObj = Instantiate (middleObj) as GameObject;
					_boxObj.name = middleObj.name;
					_boxSSA = SojournSSA.Factory(_boxObj, null, true);
					if( null != _boxSSA )
					{
						_boxSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_boxSSPR = _boxSSA.SSRoot;
						_boxDMV = _boxSSA.SSView;
						_boxDMV.OffsetDrawQueue = 10;
					}
					
					if( null != _boxObj )
					{
						DestroyImmediate (_boxObj, true);
						_boxObj = null;
					}
				}
				
				//遠モノ
				GameObject farObj = _renrarexData.RenrarexBundle.GetCache().GetResource("SEF_gacha_premium_far", typeof(GameObject)) as GameObject;
				if( null != farObj )
				{
					_farObj = Instantiate (farObj) as GameObject;
					_farObj.name = farObj.name;
					_farSSA = SojournSSA.Factory(_farObj, null, true);
					if( null != _farSSA )
					{
						_farSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						
						_farSSPR = _farSSA.SSRoot;
						_farDMV = _farSSA.SSView;
						_farDMV.OffsetDrawQueue = 1;
					}						
					
					if( null != _farObj )
					{
						DestroyImmediate (_farObj, true);
						_farObj = null;
					}
				}
				
				_delaySeTime = _timeLineStart;
				_seTimeId    = DrawRenrarexSeTimeLine.PreStart;
				
				_delayTime = _timeLineEnd;
			}
			
			// The start sound plays at once, before the first timed cue at 2.8s.
			Director.SoundManager.Play( _seGachaStart, 1f ); 
			
			// From here, Update calls EndCheck every frame.
			_timeLineId = DrawRenrarexTimeLine.End;
			
		}
		
		void EndCheck()
		{
			// At most one step fires per frame. The next delay overwrites the value rather than
			// adding to it, so any overshoot past zero is dropped.
			_delaySeTime -= Director.DeltaTime;
			if( _delaySeTime <= 0.0f )
			{
				switch( _seTimeId )
				{
				case DrawRenrarexSeTimeLine.Start:
					_seTimeId    = DrawRenrarexSeTimeLine.Drumroll1;
					_delaySeTime = _timeLineOtherDrum1;
					Director.MusicManager.Volume = 0.5f;
					// Music is halved while the drumroll loop plays, and each stop that follows
					// with the second drumroll restores it to 1.
					_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false, 1.0f);
					break;
				case DrawRenrarexSeTimeLine.Drumroll1:
					_seTimeId    = DrawRenrarexSeTimeLine.Drumroll2;
					_delaySeTime = _timeLineOtherDrum2;
					DrumAudioSourceStop();
					Director.MusicManager.Volume = 1f;
					Director.SoundManager.Play( _seGachaDrumroll2, 1f ); 
					break;
				case DrawRenrarexSeTimeLine.Drumroll2:
					_seTimeId    = DrawRenrarexSeTimeLine.Drumroll21;
					_delaySeTime = _timeLineOtherDrum21;
					Director.MusicManager.Volume = 0.5f;
					_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false, 1.0f);
					break;
				case DrawRenrarexSeTimeLine.Drumroll21:
					_seTimeId    = DrawRenrarexSeTimeLine.Drumroll22;
					_delaySeTime = _timeLineOtherDrum22;
					break;
				case DrawRenrarexSeTimeLine.Drumroll22:
					DrumAudioSourceStop();
					_seTimeId    = DrawRenrarexSeTimeLine.Open;
					_delaySeTime = _timeLineOtherOpen;
					Director.SoundManager.Play( _seGachaBoxopen, 1f ); 
					break;
				case DrawRenrarexSeTimeLine.Open:
				// Under these timings neither case is reached. Open would fire at 7.4s and PreOpen
				// at 8.8s, both after their End phase has already ended at 7.3333s or 8.6666s.
				case DrawRenrarexSeTimeLine.PreOpen:
					_seTimeId    = DrawRenrarexSeTimeLine.None;
					break;
				case DrawRenrarexSeTimeLine.PreStart:
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll1;
					_delaySeTime = _timeLineDrum1;
					Director.MusicManager.Volume = 0.5f;
					_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false, 1.0f);
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll1:
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll2;
					_delaySeTime = _timeLineDrum2;
					DrumAudioSourceStop();
					Director.MusicManager.Volume = 1f;
					Director.SoundManager.Play( _seGachaDrumroll2, 1f ); 

					break;
				case DrawRenrarexSeTimeLine.PreDrumroll2:
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll21;
					_delaySeTime = _timeLineDrum21;
					Director.MusicManager.Volume = 0.5f;
					_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false, 1.0f);
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll21:
					DrumAudioSourceStop();
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll22;
					_delaySeTime = _timeLineDrum22;
					Director.MusicManager.Volume = 1f;
					Director.SoundManager.Play( _seGachaDrumroll2, 1f ); 
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll22:
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll31;
					_delaySeTime = _timeLineDrum31;
					Director.MusicManager.Volume = 0.5f;
					_drumAudioSource = Director.SoundManager.AppendSource(_seGachaDrumroll1, false, 1.0f);
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll31:
					_seTimeId    = DrawRenrarexSeTimeLine.PreDrumroll32;
					_delaySeTime = _timeLineDrum32;
					break;
				case DrawRenrarexSeTimeLine.PreDrumroll32:
					DrumAudioSourceStop();
					Director.MusicManager.Volume = 1f;
					_seTimeId    = DrawRenrarexSeTimeLine.PreOpen;
					_delaySeTime = _timeLineOpen;
					Director.SoundManager.Play( _seGachaBoxopen, 1f ); 
					break;
				}
			}
			
			// The overall timer runs alongside the sound steps, and only this timer decides when
			// End finishes.
			_delayTime -= Director.DeltaTime;
			if( _delayTime <= 0.0f )
			{
				Director.MusicManager.Volume = 1f;
				_timeLineId = DrawRenrarexTimeLine.EndLoop;
				_delayTime = _timeLineEndWait;

				// These calls expect InitCheck to have set all three roots.
				_nearSSPR.AnimationStop();
				_farSSPR.AnimationStop();
				_boxSSPR.AnimationStop();
			}
		}

		/// <summary>
		/// This does nothing when no loop is held, so any step can call it.
		/// </summary>
		void DrumAudioSourceStop()
		{
			if(_drumAudioSource != null)
			{
				Director.SoundManager.RemoveSource(_drumAudioSource);
				_drumAudioSource = null;
			}
		}

		void EndLoop()
		{
			_delayTime -= Director.DeltaTime;
			if( _delayTime <= 0f )
			{
				_timeLineId = DrawRenrarexTimeLine.NextWait;
			}
		}
		
		/// <summary>
		/// Only a press-down during EndLoop skips the rest of the one-second wait; presses in any
		/// other state are ignored.
		/// </summary>
		void OnPress( bool isDown )
		{
			if( isDown && _timeLineId == DrawRenrarexTimeLine.EndLoop )
			{
				_timeLineId = DrawRenrarexTimeLine.NextWait;
			}
		}
		
		/// <summary>
		/// This runs once, because it sets the state to None below.
		/// </summary>
		void NextWaitCheck()
		{
			SceneRenrarex scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			
			// ガチャ演出完了
			
			//ガチャ結果演出SSが残っているので消す
			if( null != _nearSSA )
			{
				DestroyImmediate( _nearSSA.gameObject, true);
				_nearSSA = null;
			}
			//ガチャ結果演出SSが残っているので消す
			if( null != _farSSA )
			{
				DestroyImmediate( _farSSA.gameObject, true);
				_farSSA = null;
			}
			//ガチャ結果演出SSが残っているので消す
			if( null != _boxSSA )
			{
				DestroyImmediate( _boxSSA.gameObject, true);
				_boxSSA = null;
			}

			//ガチャ後はガチャ終了→ガチャ一覧の表示なので	
			_renrarexData.RenrarexUpdateFlag = true;

			// The scene is switched to the monster list view here.
			scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.GET_MONSTERLIST;					

			
			_timeLineId = DrawRenrarexTimeLine.None;
			
			//フェードを完全に暗くする
			UISprite fadeshade = _fadeObj.transform.FindChild("shade").gameObject.GetComponent<UISprite>();
			Color fadeshadeColor = fadeshade.color;
			fadeshadeColor.a = 1f;
			fadeshade.color = fadeshadeColor;
			
			//フェード表示（RenrarexListから推移）
			_fadeObj.SetActive(true);
			
		}
    }
}
