/*
 * Plays the monster power-up cutscene as a timed state machine. SetStart loads the stage
 * animations and spawns the selected monster. Update then advances _timeLineId through the monster
 * entry, the material balls flying in, a light effect, a result title chosen from the experience
 * gained, and a pause on a fixed stage frame. Most stages count _delayTime down by
 * Director.DeltaTime; at zero they build the next stage's objects and reload the timer.
 * MonsterBoxData, found by name, supplies the bundle cache, the selected monster and its
 * materials, and holds the spawned monster. A press while paused, or a press earlier to skip,
 * leads to NextWait, which destroys the stage animations and switches the scene to the power-up
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex;
using Dalledex.Engine;

namespace Dalledex.Menu
{
	public class PowerUpDirectCreate : MonoBehaviour {

		private Transform _monsterTrans;
		private SojournSSA _stageSSA;
		private SojournSSA _stageNearSSA;
		private SojournSSA _effectSSA;
		private SojournSSA _titleSSA;

		private Script_SpriteStudio_PartsRoot _stageSSPR;
		private Script_SpriteStudio_PartsRoot _stageNearSSPR;
		private Script_SpriteStudio_PartsRoot _effectSSPR;
		private Script_SpriteStudio_PartsRoot _titleSSPR;
		/// <summary>
		/// Seconds left in the current stage; most _timeLine fields below are the lengths loaded
		/// into it on entering the stage of the same name, e.g. 1.0 s of StageDown before the balls
		/// spawn.
		/// </summary>
		private float _delayTime = 0.0f;
		/// <summary>
		/// Separate timer, started at 0.2 s on entering TitleEnd, that delays the win pose.
		/// </summary>
		private float _delayWinTime = 0.0f;
		private float _timeLineMonsterIn = 1.30334f;
		private float _timeLineStageDown = 1.0f;
		private float _timeLineItemIn = 1.0f;
		private float _timeLineEffectIn = 1.6666f;
		private float _timeLineTitleStart = 0.3334f;
		private float _timeLineTitleEnd = 1.6666f;
		private float _timeLineWinStart = 0.2f;
		private float _timeLineEnd = 0.0666f;
		private float _timeLineNext = 1.1f;
		/// <summary>
		/// Stage animation frame at which EndCheck pauses both stages, so End waits on this frame
		/// rather than on a timer.
		/// </summary>
		private int _timeLineEndFrame = 210;

		/// <summary>
		/// Number of ball sounds already played; ItemInCheck only plays ball k's sound when this
		/// equals k, so each sound plays once and in ball order.
		/// </summary>
		private int _ballSeSetCnt = 0;

		/// <summary>
		/// Stages in run order; OnPress relies on this order, treating every value below EndLoop as
		/// skippable.
		/// </summary>
		public enum PowerupTimeLine
		{
			MonsterIn = 0,
			StageDown,
			ItemIn,
			EffectIn,
			TitleStart,
			TitleEnd,
			End,
			EndLoop,
			NextWait,

			/// <summary>
			/// Idle: Update runs no stage and MonsterPosSet stops moving the monster.
			/// </summary>
			None,
		}
		private PowerupTimeLine _timeLineId = PowerupTimeLine.None;
		
		private MonsterBoxData _monsterData;		/** 選択モンス情報 */
		private Dalledex.Engine.AssetsController assetsControl;
		private List<GameObject>	_itemList = new List<GameObject>();		/** 素材アイテム */
		private List<GameObject>	_itemEffList = new List<GameObject>();	/** 素材アイテムエフェクト */
		/// <summary>
		/// Ball anchors, index-matched with _itemEffList so the follow effect at index i tracks the
		/// ball at index i.
		/// </summary>
		private List<GameObject>	_effList = new List<GameObject>();		/** 飛ばすエフェクト */
		public GameObject _itemEffect = null;								/** 飛ばすアイテムエフェクト */

		private string _seMboxCompStart = "se_mbox_compstart";	/** パワーアップ開始 */
		private string _seMboxCompNow = "se_mbox_compnow";		/** パワーアップ中 */
		private string[] _seMboxBall =									/** ボール */
		{
			"se_mbox_ball_1",
			"se_mbox_ball_2",
			"se_mbox_ball_3",
			"se_mbox_ball_4",
			"se_mbox_ball_5",
			"se_mbox_ball_6"
		};
		private string _seMboxSuccess01 = "se_mbox_success01";	/** パワーアップ成功 */
		private string _seMboxSuccess02 = "se_mbox_success02";	/** パワーアップ成功 */
		private string _seMboxSuccess03 = "se_mbox_success03";	/** パワーアップ成功 */

		/// <summary>
		/// Item prefabs indexed by a material's Element minus one.
		/// </summary>
		public List<GameObject> _itemObjList = new List<GameObject>();



		// Use this for initialization
		void Start ()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Runs before the stage step, so the monster tracks the stage's pop point on every
			// frame, including the frame a stage changes.
			MonsterPosSet();

			switch(_timeLineId)
			{
				case PowerupTimeLine.MonsterIn:
					MonsterInCheck();
					break;

				case PowerupTimeLine.StageDown:
					StageDownCheck();
					break;

				case PowerupTimeLine.ItemIn:
					ItemInCheck();
					break;

				case PowerupTimeLine.EffectIn:
					EffectInCheck();
					break;

				case PowerupTimeLine.TitleStart:
					TitleStartCheck();
					break;

				case PowerupTimeLine.TitleEnd:
					TitleEndCheck();
					break;

				case PowerupTimeLine.End:
					EndCheck();
					break;

				case PowerupTimeLine.EndLoop:
					EndLoopCheck();
					break;

				case PowerupTimeLine.NextWait:
					NextWaitCheck();
					break;
			}
		}

		/** モンスターの座標設定 */
		private void MonsterPosSet()
		{
			if(_timeLineId != PowerupTimeLine.None)
			{
				if(_monsterData != null)
				{
					if(_monsterData.DetaileMonsterObj != null)
					{
						// Until the stage animation passes frame 1, the monster stays at the y of
						// -10 given in SetStart.
						if(_stageSSPR.FrameNoNow > 1)
						{
							// The pop point is in stage units, so x and y are scaled by 0.01 into
							// the monster's space and z is copied unscaled.
							Vector3 pos = _monsterTrans.localPosition;
							pos.x *= 0.01f;
							pos.y *= 0.01f;
							_monsterData.DetaileMonsterObj.transform.localPosition = pos;
						}
					}
				}
			}
		}


		/** 表示開始 */
		public void SetStart()
		{
			// With the 1.30334 s delay, the start sound plays that long after this call.
			_timeLineId = PowerupTimeLine.MonsterIn;
			_delayTime = _timeLineMonsterIn;

			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			if(_monsterData.MonsterBundle.GetCache() != null)
			{
				GameObject stageResource;
				GameObject ss;
				
				/** Lib_monsterbox_powerup_2のSEF_comp_stage */
				stageResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_stage", typeof(GameObject))as GameObject;
				if( stageResource != null )
				{
					_stageSSA = SojournSSA.Factory(stageResource, null, true);
					if( _stageSSA != null )
					{
						_stageSSA.transform.parent = transform;
						_stageSSA.gameObject.layer = LayerMask.NameToLayer("UI");
						_stageSSA.transform.localScale = gameObject.transform.localScale;
						_stageSSPR = _stageSSA.SSRoot;
						// Draw queue offset 1; the light effect later takes 2 so the two are
						// ordered.
						_stageSSA.SSView.OffsetDrawQueue = 1;
					}
				}
				
				/** Lib_monsterbox_powerup_2のSEF_comp_stage_nearsideのSEF_comp_stage_nearside */
				stageResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_stage_nearside", typeof(GameObject))as GameObject;
				if( stageResource != null )
				{
					_stageNearSSA = SojournSSA.Factory(stageResource, null, true);
					if( _stageNearSSA != null )
					{
						// The near-side stage is not parented; it gets its own 0.01 scale, a z of
						// -100 and the Enemy layer, which is set on its direct children too
						// because layers are per GameObject.
						_stageNearSSA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
						_stageNearSSA.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
						_stageNearSSPR = _stageNearSSA.SSRoot;
						_stageNearSSA.gameObject.layer = LayerMask.NameToLayer("Enemy");
						foreach(Transform transform in _stageNearSSA.gameObject.transform)
						{
							transform.gameObject.layer = LayerMask.NameToLayer("Enemy");
						}
					}
				}
				
				assetsControl = SingletonBase<AssetsController>.Instance;
				
				/** モンスター */
				_monsterTrans = _stageSSA.gameObject.transform.FindChild("SEF_comp_stage/[[ all ]]/monster_poppoint");
				
				GameObject prefab = assetsControl.GetMonsterPrefab(_monsterData.SelectMonster.MonsterModelId);
				// Spawn point: pop point x scaled by 0.01, y forced to -10 and z kept;
				// MonsterPosSet moves the monster onto the pop point once the stage passes frame
				// 1.
				Vector3 scaleup_pos = _monsterTrans.localPosition;
				scaleup_pos.x *= 0.01f;
				scaleup_pos.y = -10.0f;
				
				if(prefab != null)
				{
					_monsterData.DetaileMonsterObj = Instantiate(prefab, scaleup_pos, Quaternion.Euler(0, 0, 0)) as GameObject;
					PLBtlUnit btlUnit = _monsterData.DetaileMonsterObj.GetComponent<PLBtlUnit>(); 
					btlUnit.rigidbody2D.isKinematic = true;					// モンスターの押し合いを無効にする
					btlUnit.IsStandalone = true;
					btlUnit.ApplyAttachSequence(PLObjUnit.SkillIdle, true);
					btlUnit.Scale = _monsterData.MonsterScale;
					_monsterData.DetaileMonsterObj.transform.localPosition = scaleup_pos;
				}else
				{
					// With no prefab the held object is cleared, so later steps skip the monster.
					_monsterData.DetaileMonsterObj = null;
				}
			}
		}


		private void MonsterInCheck()
		{
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineStageDown;
				
				_timeLineId = PowerupTimeLine.StageDown;

				Director.SoundManager.Play(_seMboxCompStart, 1.0f);
			}
		}

		private void StageDownCheck()
		{
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineItemIn;

				_effList.Clear();

				_timeLineId = PowerupTimeLine.ItemIn;

				// Balls are numbered from 1, so the third material uses ball_poppoint_03.
				int iBall = 1;
				_ballSeSetCnt = 0;
				GameObject[] newItemArray = _itemObjList.ToArray();
				foreach(Dalledex.Model.Monster it in _monsterData.SelectMonsters)
				{
					GameObject ball = _stageSSA.transform.FindChild("SEF_comp_stage/[[ all ]]/[ ball ]/ball_poppoint_0" + iBall.ToString()).gameObject;
					ball.layer = LayerMask.NameToLayer("UI");

					// The item prefab is chosen by Element minus one, e.g. Element 1 uses
					// _itemObjList[0]; the item becomes a child of the ball, so it moves with the
					// stage animation.
					GameObject itemObj = NGUITools.AddChild(ball, newItemArray[it.Element-1]);	// PRU の属性 - 1
					_itemList.Add (itemObj);

					_effList.Add (ball);
					
					_itemEffect = Director.EffectResource.GetResource("pef_follow_0_t01", typeof(GameObject)) as GameObject;
					// One follow effect per material, not parented; ItemInCheck and EffectInCheck
					// place it at its ball every frame.
					_itemEffList.Add( Instantiate(_itemEffect) as GameObject );

					iBall ++;
				}

				foreach(GameObject obj in _itemEffList)
				{
					// Party layer on each effect and on its direct children.
					obj.layer = LayerMask.NameToLayer("Party");
					foreach(Transform transform in obj.transform)
					{
						transform.gameObject.layer = LayerMask.NameToLayer("Party");
					}
				}
			}
		}

		private void ItemInCheck()
		{
			GameObject[] effPosArray = _effList.ToArray();
			int arrayCnt = 0;
			foreach(GameObject obj in _itemEffList)
			{
				// The effect follows its ball: the ball's local x and y times 0.01, z unchanged.
				Vector3 scaleup_pos = effPosArray[arrayCnt].transform.localPosition;
				scaleup_pos.x = scaleup_pos.x * 0.01f;
				scaleup_pos.y = scaleup_pos.y * 0.01f;
				obj.transform.localPosition = scaleup_pos;

				// Below y -2 the effect is hidden but is still positioned.
				if(scaleup_pos.y < -2.0f)
				{
					obj.SetActive(false);
				}

				// The ball sound fires once y is under 3.5; because of the counter, if ball 1
				// crosses before ball 0 it waits until ball 0 has played, and both can fire in the
				// same frame.
				if(scaleup_pos.y < 3.5f)
				{
					if(_ballSeSetCnt == arrayCnt)
					{
						Director.SoundManager.Play(_seMboxBall[arrayCnt], 1.0f);
						_ballSeSetCnt ++;
					}
				}

				arrayCnt ++;
			}

			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineEffectIn;

				_timeLineId = PowerupTimeLine.EffectIn;

				/** エフェクト */
				GameObject effectResource;
				
				// Light effect at z -1, in front of the stage; the ongoing sound plays only if
				// this resource loaded.
				effectResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_powerup_light", typeof(GameObject))as GameObject;
				if( effectResource != null )
				{
					_effectSSA = SojournSSA.Factory(effectResource, null, true);
					if( _effectSSA != null )
					{
						_effectSSA.transform.parent = transform;
						_effectSSA.gameObject.layer = LayerMask.NameToLayer("UI");
						_effectSSA.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
						_effectSSA.transform.localScale = gameObject.transform.localScale;
						_effectSSPR = _effectSSA.SSRoot;
						_effectSSA.SSView.OffsetDrawQueue = 2;
					}

					Director.SoundManager.Play(_seMboxCompNow, 1.0f);
				}
			}
		}

		private void EffectInCheck()
		{
			// Same ball tracking as ItemInCheck, but without sounds.
			GameObject[] effPosArray = _effList.ToArray();
			int arrayCnt = 0;
			foreach(GameObject obj in _itemEffList)
			{
				Vector3 scaleup_pos = effPosArray[arrayCnt].transform.localPosition;
				scaleup_pos.x = scaleup_pos.x * 0.01f;
				scaleup_pos.y = scaleup_pos.y * 0.01f;
				obj.transform.localPosition = scaleup_pos;
				
				if(scaleup_pos.y < -2.0f)
				{
					obj.SetActive(false);
				}
				
				arrayCnt ++;
			}

			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineTitleStart;
				_timeLineId = PowerupTimeLine.TitleStart;

				// Leaving EffectIn removes the light effect, items and follow effects and empties
				// all three lists, so nothing from this phase remains during the title.
				_effectSSPR.AnimationStop();

				if(_effectSSA != null)
				{
					DestroyImmediate(_effectSSA.gameObject, true);
					_effectSSA = null;
				}

				foreach(GameObject obj in _itemList)
				{
					DestroyImmediate(obj, true);
				}
				_itemList.Clear();
				
				foreach(GameObject obj in _itemEffList)
				{
					DestroyImmediate(obj, true);
				}
				_itemEffList.Clear();

				_effList.Clear();
			}
		}

		private void TitleStartCheck()
		{
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineTitleEnd;
				
				_timeLineId = PowerupTimeLine.TitleEnd;

				GameObject titleResource = null;
				// Worked example: old experience 1000 and gain 100 give old_exp 1100 and up_exp
				// 1165.
				long old_exp = _monsterData.OldMonster.Experience + _monsterData.GetExpNum;
				long up_exp = _monsterData.OldMonster.Experience + (long)(_monsterData.GetExpNum * 1.65 );
				// Result tier by new experience, using that example: 1200 exceeds both and gives
				// the us title, 1150 gives gs, and 1100 or less gives s. Exactly 1165 passes
				// neither strict test and falls to s.
				if(old_exp < _monsterData.SelectMonster.Experience &&
				   up_exp < _monsterData.SelectMonster.Experience)
				{
					Director.SoundManager.Play(_seMboxSuccess03, 1.0f);
					titleResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_success_us", typeof(GameObject))as GameObject;
				}else if(old_exp < _monsterData.SelectMonster.Experience &&
				   		 up_exp > _monsterData.SelectMonster.Experience)
				{
					Director.SoundManager.Play(_seMboxSuccess02, 1.0f);
					titleResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_success_gs", typeof(GameObject))as GameObject;
				}else
				{
					Director.SoundManager.Play(_seMboxSuccess01, 1.0f);
					titleResource = _monsterData.MonsterBundle.GetCache().GetResource("SEF_comp_success_s", typeof(GameObject))as GameObject;
				}
				if( titleResource != null )
				{
					_titleSSA = SojournSSA.Factory(titleResource, null, true);
					if( _titleSSA != null )
					{
						_titleSSA.transform.parent = transform;
						_titleSSA.gameObject.layer = LayerMask.NameToLayer("UI");
						// Title at z -2, in front of the light effect's -1.
						_titleSSA.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
						_titleSSA.transform.localScale = gameObject.transform.localScale;
						_titleSSPR = _titleSSA.SSRoot;
					}
				}

				// Starts the 0.2 s win-pose timer, which TitleEndCheck runs alongside the title
				// timer.
				_delayWinTime = _timeLineWinStart;
			}

		}

		private void TitleEndCheck()
		{
			// The win timer only counts while positive, and clamping it to 0 makes the win pose
			// fire once.
			if(_delayWinTime > 0.0f)
			{
				_delayWinTime -= Director.DeltaTime;
				if(_delayWinTime <= 0.0f)
				{
					_delayWinTime = 0.0f;

					if(_monsterData.DetaileMonsterObj != null)
					{
						PLBtlUnit btlUnit = _monsterData.DetaileMonsterObj.GetComponent<PLBtlUnit>(); 
						btlUnit.ApplyAttachSequence(PLBtlUnit.SkillWin, true);
					}
				}
			}

			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = _timeLineEnd;
				
				_timeLineId = PowerupTimeLine.End;
				
				// The title animation stops, but the title stays shown until a press in EndLoop
				// destroys it.
				_titleSSPR.AnimationStop();
			}
		}

		private void EndCheck()
		{
			// Frame-based: End ignores _delayTime and waits for the stage animation to reach frame
			// 210.
			if(_stageSSPR.FrameNoNow >= _timeLineEndFrame)
			{
				// Preloads the 1.1 s wait; OnPress sets it again when moving to NextWait.
				_delayTime = _timeLineNext;

				_timeLineId = PowerupTimeLine.EndLoop;
				
				// Both stages are paused, not stopped, so a press can resume them.
				_stageSSPR.AnimationPause(true);
				_stageNearSSPR.AnimationPause(true);
			}
		}

		/// <summary>
		/// Nothing runs per frame; only OnPress leaves EndLoop.
		/// </summary>
		private void EndLoopCheck()
		{
		}

		private void NextWaitCheck()
		{
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				_delayTime = 0.0f;
				// Setting None stops the stage steps and MonsterPosSet, so the monster keeps the
				// position given below.
				_timeLineId = PowerupTimeLine.None;
				_stageSSPR.AnimationStop();

				if(_stageSSA != null)
				{
					DestroyImmediate(_stageSSA.gameObject, true);
					_stageSSA = null;
				}

				_stageNearSSPR.AnimationStop();

				if(_stageNearSSA != null)
				{
					DestroyImmediate(_stageNearSSA.gameObject, true);
					_stageNearSSA = null;
				}

				if(_monsterData.DetaileMonsterObj != null)
				{
					PLBtlUnit btlUnit = _monsterData.DetaileMonsterObj.GetComponent<PLBtlUnit>(); 
					btlUnit.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
					// The monster is not destroyed, since MonsterBoxData keeps it; it moves to a
					// fixed spot and plays its enter sequence.
					_monsterData.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10.0f);
				}

				SceneMonsterBox sceneMonsterBox = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
				// Hands control to the result view by changing the monster box scene's root id.
				sceneMonsterBox.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_RESULT;
			}
		}

		private void OnPress(bool isDown)
		{
			// Presses during NextWait are ignored, so the teardown countdown is not restarted.
			if(_timeLineId == PowerupTimeLine.NextWait)
				return;

			// A press in EndLoop removes the title, resumes both paused stages and lets them play
			// on for 1.1 s before teardown.
			if(isDown == true &&
			   _timeLineId == PowerupTimeLine.EndLoop)
			{
				if(_titleSSA != null)
				{
					DestroyImmediate(_titleSSA.gameObject, true);
					_titleSSA = null;
				}

				_stageSSPR.AnimationPause(false);
				_stageNearSSPR.AnimationPause(false);

				_delayTime = _timeLineNext;
				_timeLineId = PowerupTimeLine.NextWait;
			}else
			if(isDown == true &&
			   _timeLineId < PowerupTimeLine.EndLoop)
			{
				// Skip path for any stage before EndLoop: removes the effect, items, follow
				// effects and title, then a zero delay lets NextWait tear down on the next Update
				// without waiting for the stage to finish.
				if(_effectSSA != null)
				{
					DestroyImmediate(_effectSSA.gameObject, true);
					_effectSSA = null;
				}

				foreach(GameObject obj in _itemList)
				{
					DestroyImmediate(obj, true);
				}
				_itemList.Clear();
				
				foreach(GameObject obj in _itemEffList)
				{
					DestroyImmediate(obj, true);
				}
				_itemEffList.Clear();

				_effList.Clear();

				if(_titleSSA != null)
				{
					DestroyImmediate(_titleSSA.gameObject, true);
					_titleSSA = null;
				}

				_delayTime = 0.0f;
				_timeLineId = PowerupTimeLine.NextWait;
			}
		}
	}
}
