/*
 * Runs the experience-gain part of a result screen. Update does nothing until ResultMenuData holds
 * an end-mission response. It then spawns the player, an optional friend and the party monsters on
 * the stage, and gives each party unit a hidden exp gauge. After that, an int-based mode/subMode
 * state machine steps through a timed Interval, the win effects and win animations, and the exp
 * tweens, then a final Interval into ModeNum, which hides the gauges and sets isEnd. Gauge fills
 * chain through TweenScale onFinished callbacks into expGaugeUpEnd per party slot, and ExpAdd's
 * SubEnd polls expUpData until every slot reports done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Menu
{
	public class ResultMenuGetExp : MonoBehaviour
	{
		/// <summary>
		/// When set, setDummyData overwrites the friend and both party arrays of the response, and
		/// fixed positions replace the stage-marker lookups.
		/// </summary>
		public bool isDummy;
		/// <summary>
		/// Seconds of the first Interval, after which InGetExp (mode 0) begins.
		/// </summary>
		public float RMGE_INT_Start;
		public float RMGE_INT_AddExp;
		/// <summary>
		/// Seconds of the closing Interval that leads into ModeNum.
		/// </summary>
		public float RMGE_INT_End;
		/// <summary>
		/// Instantiated under each party unit; the code later finds it by the name
		/// "Expgauge(Clone)" and expects the children Expframe/Expbar and Expframe/AddExp.
		/// </summary>
		public GameObject expGaugePr;
		public float RMGE_WaitToWinTime;
		public float RMGE_WaitEndWinTime;
		/// <summary>
		/// Duration of the rise of the "+N" label; together with RMGE_AddExpFadeTime it also sets
		/// when that label starts fading out.
		/// </summary>
		public float RMGE_AddExpUpTime;
		public float RMGE_AddExpFadeTime;
		/// <summary>
		/// Seconds per percentage point of gauge travel; for example, 30→70 at 0.02 makes a 0.8 s
		/// tween.
		/// </summary>
		public float RMGE_ExpGaugeSpeed;

		/// <summary>
		/// Stored as int in mode. InGetExp is 0, which is why Start passes 0 to setInterval.
		/// ModeNum serves as the final state.
		/// </summary>
		private enum Mode
		{
			InGetExp,
			WaitToWin,
			ExpAdd,
			OutGetExp,
			Interval,

			ModeNum,
		}
		/// <summary>
		/// Each mode steps SubStart → SubMain → SubEnd, and subMode goes back to SubStart whenever
		/// mode changes.
		/// </summary>
		private enum SubMode
		{
			SubStart,
			SubMain,
			SubEnd,
		}
		/// <summary>
		/// Wait length of the pending Interval and the mode to enter when it expires.
		/// </summary>
		private struct IntervalTime
		{
			public float waitTime;
			public int nextMode;
		}
		private struct TwTime
		{
			public float waitToWinTime;
			public float waitEndWinTime;
			public float addExpUpTime;
			public float addExpFadeTime;
			public float expGaugeSpeed;
		};
		/// <summary>
		/// Timer on Time.realtimeSinceStartup, so it ignores Time.timeScale. Check is true once ct
		/// seconds have passed since the last SetStart. A single instance is shared by every mode,
		/// so each SetStart restarts the measurement for whichever step checks next.
		/// </summary>
		private class CheckTime
		{
			public CheckTime () {
			}
			private float StartTime {
				get; set;
			}
			public void SetStart ()
			{
				this.StartTime = Time.realtimeSinceStartup;
			}
			public bool Check (float ct)
			{
				if(Time.realtimeSinceStartup - this.StartTime >= ct){
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Cleared in Start and set once the state machine reaches ModeNum.
		/// </summary>
		public bool isEnd{
			get;set;
		}

		private ResultMenuData resultMenuData;
		private AssetsController assetsController;

		private SceneResultMenu resultMenu;
		private GameObject playerObj;
		private GameObject friendObj;
		private List<GameObject> partyObj = new List<GameObject>();

		private EndMissionResponse endMission;

		private int mode;
		private int subMode;
		private IntervalTime intervalTime;
		private TwTime twTime;
		/// <summary>
		/// Per party slot: levelUpNum counts the gauge wraps still to play, and isEnd marks that
		/// the slot's gauge chain has finished.
		/// </summary>
		private struct ExpUpData
		{
			public long levelUpNum;
			public bool isEnd;
		}
		private ExpUpData[] expUpData;
		/// <summary>
		/// Until true, Update only waits for the response and spawns units.
		/// </summary>
		private bool isDataLoad;
		/// <summary>
		/// True only when the friend prefab was found, so friendObj is only touched when it exists.
		/// </summary>
		private bool isFriend;
		/// <summary>
		/// While true, Update plays SE_countup on every frame in which the sound manager is ready.
		/// </summary>
		private bool isSeCountUp;

		private CheckTime checkTime = new CheckTime();
		// Call this function after the instance was created
		private void Awake()
		{
		}

		/// <summary>
		/// Requires a SceneResultMenu on the parent and a scene object ResultMenu with a child
		/// ResultMenuData; it opens with an Interval of RMGE_INT_Start seconds before InGetExp.
		/// </summary>
		private void Start()
		{
			this.isEnd = false;

			this.setInterval(0, this.RMGE_INT_Start);

			this.twTime.waitToWinTime = this.RMGE_WaitToWinTime;
			this.twTime.waitEndWinTime = this.RMGE_WaitEndWinTime;
			this.twTime.addExpUpTime = this.RMGE_AddExpUpTime;
			this.twTime.addExpFadeTime = this.RMGE_AddExpFadeTime;
			this.twTime.expGaugeSpeed = this.RMGE_ExpGaugeSpeed;

			this.resultMenu = base.gameObject.transform.parent.GetComponent<SceneResultMenu>();
			this.assetsController = this.resultMenu.assetsController;
			this.resultMenuData = GameObject.Find("ResultMenu").transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
		}

		/// <summary>
		/// Looks up stage object Wave00, searches its collected children for marker P, and places
		/// obj 10 units right of it; if either is missing, obj keeps the position AddChild gave it.
		/// </summary>
		private void SetPlayerObjStartPos(GameObject obj)
		{
			GameObject waveObj = this.resultMenu.StageObjects.Find(
				delegate(GameObject item) {
					return item.name == "Wave00";
				});

			if(waveObj != null){
				GameObjects children = GameHelper.CollectGameObjects(waveObj);
				GameObject child = children.Find(
					delegate(GameObject item) {
						return item.name == "P";
					});
				if(child != null){
					obj.transform.localPosition = child.transform.localPosition + Vector3.right * 10;
				}
			}
		}
		private void SetPlayerObjStartPosDummy(GameObject obj)
		{
			obj.transform.localPosition = new Vector3(-5.6f, -3.7f, 0);
		}
		/// <summary>
		/// Same lookup as the player, using marker E06, the slot after the party markers E01 to
		/// E05.
		/// </summary>
		private void SetFriendObjStartPos(GameObject obj)
		{
			GameObject waveObj = this.resultMenu.StageObjects.Find(
				delegate(GameObject item) {
					return item.name == "Wave00";
				});
			
			if(waveObj != null){
				GameObjects children = GameHelper.CollectGameObjects(waveObj);
				GameObject child = children.Find(
					delegate(GameObject item) {
						return item.name == "E06";
					});
				if(child != null){
					obj.transform.localPosition = child.transform.localPosition + Vector3.right * 10;
				}
			}
		}
		private void SetFriendObjStartPosDummy(GameObject obj)
		{
			obj.transform.localPosition = new Vector3(5.6f, -3.7f, 0);
		}
		/// <summary>
		/// Marker name is "E0" plus no+1, so slot 0 uses E01 and slot 4 uses E05.
		/// </summary>
		private void setMonsObjStartPos(GameObject obj, int no)
		{
			GameObject waveObj = this.resultMenu.StageObjects.Find(
				delegate(GameObject item) {
					return item.name == "Wave00";
				});
			
			if(waveObj != null){
				GameObjects children = GameHelper.CollectGameObjects(waveObj);
				GameObject child = children.Find(
					delegate(GameObject item) {
						return item.name == "E0"+(no+1);
					});
				if(child != null){
					obj.transform.localPosition = child.transform.localPosition + Vector3.right * 10;
				}
			}
		}
		/// <summary>
		/// Slots 0–2 form a front row at y −3.7, slots 3–4 a higher row at −1.75, and any other
		/// index lands at the origin.
		/// </summary>
		private void setMonsObjStartPosDummy(GameObject obj, int no)
		{
			Vector3 pos = Vector3.zero;

			switch(no){
			case 0:
				pos = new Vector3(-2.8f, -3.7f, 0);
				break;
			case 1:
				pos = new Vector3(0, -3.7f, 0);
				break;
			case 2:
				pos = new Vector3(2.8f, -3.7f, 0);
				break;
			case 3:
				pos = new Vector3(-1.4f, -1.75f, 0);
				break;
			case 4:
				pos = new Vector3(1.4f, -1.75f, 0);
				break;
			}
			obj.transform.localPosition = pos;
		}

		/// <summary>
		/// Builds five fabricated party members. The old levels (int)(0.3*i) are 0,0,0,0,1 and the
		/// new levels (int)(0.5*i) are 0,0,1,1,2, so slots 2–4 exercise level-ups. Only the old
		/// array sets MonsterModelId, and only that array decides which prefabs spawn.
		/// </summary>
		private void setDummyData()
		{
			OtherUser friend = new OtherUser();
			friend.LeaderMonsterModelId = "M0009_1_r1";
			this.endMission.Friend = friend;

			Monster[] memberMons = new Monster[5];
			for(int i = 0 + 0; i < 5; i++){
				memberMons[i] = new Monster();
				memberMons[i].MonsterModelId = "M0005_5_r3";
				memberMons[i].Level = (int)(0.3*i);
				memberMons[i].NowExperienceRate = 19*i;
				memberMons[i].Experience = (long)(memberMons[i].Level)*100+memberMons[i].NowExperienceRate;
			}
			this.endMission.OldPartyMonster = memberMons;

			Monster[] memberMons2 = new Monster[5];
			for(int i = 0 + 0; i < 5; i++){
				memberMons2[i] = new Monster();
				memberMons2[i].Level = (int)(0.5*i);
				memberMons2[i].NowExperienceRate = 80-15*i;
				memberMons2[i].Experience = (long)(memberMons2[i].Level)*100+memberMons[i].NowExperienceRate;
			}
			this.endMission.NewPartyMonster = memberMons2;
		}

		/// <summary>
		/// Switches into Interval and resets subMode so the next Update restarts the timer; after
		/// waitTime the machine enters _nextMode.
		/// </summary>
		private void setInterval(int _nextMode, float _waitTime)
		{
			this.mode = (int)Mode.Interval;
			this.subMode = 0;
			this.intervalTime.waitTime = _waitTime;
			this.intervalTime.nextMode = _nextMode;
		}

		// Update is called once per frame
		private void Update()
		{
			if(!this.isDataLoad){
				if(this.resultMenuData.endMissionResponse != null){
					this.endMission = this.resultMenuData.endMissionResponse;
					if(this.isDummy){
						this.setDummyData();
					}
					// The player always uses one fixed model id; if it is missing, an error is
					// logged, playerObj stays null, and the win step skips it.
					GameObject playerPrefab = this.assetsController.GetMonsterPrefab("M9800_0_r0");
					PLBtlUnit plBtlUnit;
					if(playerPrefab == null){
						GameHelper.Error("playerPrefab not found");
					}else{
						this.playerObj = NGUITools.AddChild(this.resultMenu.StageObject ,playerPrefab);
						this.playerObj.transform.localScale = new Vector3(100,100,1);
						if(this.isDummy){
							this.SetPlayerObjStartPosDummy(this.playerObj);
						}else{
							this.SetPlayerObjStartPos(this.playerObj);
						}
						plBtlUnit = this.playerObj.GetComponent<PLBtlUnit>();
						// A kinematic Rigidbody2D is not moved by physics, so the unit stays where
						// it was placed.
						plBtlUnit.rigidbody2D.isKinematic = true;
						plBtlUnit.IsStandalone = true;
						plBtlUnit.ApplyRequestSequence(PLObjUnit.SkillIdle);
					}

					if(this.endMission.Friend != null){
						OtherUser friend = this.endMission.Friend;
						playerPrefab = this.assetsController.GetMonsterPrefab(friend.LeaderMonsterModelId);
						if(playerPrefab == null){
							this.isFriend = false;
							this.endMission.Friend = null;
							GameHelper.Error("friend prefab not found");
						}else{
							this.friendObj = NGUITools.AddChild(this.resultMenu.StageObject ,playerPrefab);
							this.resultMenuData.FriendObject = this.friendObj;
							this.friendObj.transform.localScale = new Vector3(100,100,1);
							if(this.isDummy){
								this.SetFriendObjStartPosDummy(this.friendObj);
							}else{
								this.SetFriendObjStartPos(this.friendObj);
							}
							plBtlUnit = this.friendObj.GetComponent<PLBtlUnit>();
							plBtlUnit.rigidbody2D.isKinematic = true;
							plBtlUnit.IsStandalone = true;
							plBtlUnit.ApplyRequestSequence(PLObjUnit.SkillIdle);
							this.isFriend = true;
						}
					}

					Monster[] monsObj = this.endMission.OldPartyMonster;
					// A monster whose prefab is missing is logged and skipped, so partyObj can
					// hold fewer entries than OldPartyMonster.
					for(int i = 0 + 0; i < monsObj.Length; i++){
						playerPrefab = this.assetsController.GetMonsterPrefab(monsObj[i].MonsterModelId);
						if(playerPrefab == null){
							GameHelper.Error(monsObj[i].MonsterModelId + " not found");
							continue;
						}
						GameObject obj = NGUITools.AddChild(this.resultMenu.StageObject ,playerPrefab);
						this.partyObj.Add(obj);
						obj.transform.localScale = new Vector3(100,100,1);
						if(this.isDummy){
							this.setMonsObjStartPosDummy(obj, i);
						}else{
							this.setMonsObjStartPos(obj, i);
						}
						plBtlUnit = obj.GetComponent<PLBtlUnit>();
						plBtlUnit.rigidbody2D.isKinematic = true;
						plBtlUnit.IsStandalone = true;
						plBtlUnit.ApplyRequestSequence(PLObjUnit.SkillIdle);

						// The gauge is a child of the unit and stays hidden until ExpAdd. Its
						// panel depth is raised by 10, and its 0.01 scale offsets the unit's 100.
						GameObject expGauge = NGUITools.AddChild(obj ,this.expGaugePr);
						expGauge.SetActive(false);
						expGauge.GetComponent<UIPanel>().depth = expGauge.GetComponent<UIPanel>().depth + 10;
						expGauge.transform.localScale = new Vector3(0.01f,0.01f,1);
						GameObject expManuObj = expGauge.transform.Find("Expframe").gameObject;
						expManuObj.transform.localPosition = Vector3.up*180;
						// Bar x-scale is the rate as a fraction; for example, rate 45 gives 0.45.
						expManuObj.transform.Find("Expbar").localScale = new Vector3((float)(monsObj[i].NowExperienceRate)*1.0f/100,1,1);
					}
					this.expUpData = new ExpUpData[monsObj.Length];
					this.isDataLoad = true;
				}
				// Returning here means the state machine first runs on the frame after loading.
				return;
			}
			switch(this.mode){
			// Interval stamps the timer, waits waitTime, then enters nextMode, so it spans at
			// least three frames.
			case (int)Mode.Interval:
				switch(this.subMode){
				case (int)SubMode.SubStart:
					this.checkTime.SetStart();
					this.subMode = (int)SubMode.SubMain;
					break;

				case (int)SubMode.SubMain:
					if(this.checkTime.Check(this.intervalTime.waitTime)){
						this.subMode = (int)SubMode.SubEnd;
					}
					break;

				case (int)SubMode.SubEnd:
					this.mode = this.intervalTime.nextMode;
					this.subMode = (int)SubMode.SubStart;
					break;

				default:
					break;
				}

				break;

			// Starts the four win effects, waits waitToWinTime, then switches every spawned unit
			// to the win sequence.
			case (int)Mode.InGetExp:
				switch(this.subMode){
				case (int)SubMode.SubStart:
					this.SefRadiationStart();
					this.SefStageClearStart();
					this.SefPennantStart();
					this.PefTapeStart();
					this.checkTime.SetStart();
					this.subMode = (int)SubMode.SubMain;
					break;
				
				case (int)SubMode.SubMain:
					if(this.checkTime.Check(this.twTime.waitToWinTime)){
						PLBtlUnit plBtlUnit;
						if(this.playerObj != null){
							plBtlUnit = this.playerObj.GetComponent<PLBtlUnit>();
							plBtlUnit.ApplyRequestSequence(PLBtlUnit.SkillWin);
						}
						if(this.isFriend){
							plBtlUnit = this.friendObj.GetComponent<PLBtlUnit>();
							plBtlUnit.ApplyRequestSequence(PLBtlUnit.SkillWin);
						}
						foreach(GameObject obj in this.partyObj){
							plBtlUnit = obj.GetComponent<PLBtlUnit>();
							plBtlUnit.ApplyRequestSequence(PLBtlUnit.SkillWin);
						}
						this.subMode = (int)SubMode.SubEnd;
					}
					break;

				case (int)SubMode.SubEnd:
					// Restarts the timer so ExpAdd measures waitEndWinTime from this point.
					this.checkTime.SetStart();
					this.mode = (int)Mode.ExpAdd;
					this.subMode = (int)SubMode.SubStart;
					break;
				default:
					break;
				}

				break;

			case (int)Mode.ExpAdd:

				switch(this.subMode){
				case (int)SubMode.SubStart:
					if(this.checkTime.Check(this.twTime.waitEndWinTime)){

						for(int j = 0; j < partyObj.Count; j++){
							GameObject obj = partyObj[j];
							Dalledex.Model.Monster oldmonster = this.endMission.OldPartyMonster[j];
							Dalledex.Model.Monster newmonster = this.endMission.NewPartyMonster[j];
							GameObject expGauge = obj.transform.Find("Expgauge(Clone)").gameObject;
							expGauge.SetActive(true);
							GameObject addExp = expGauge.transform.Find("Expframe/AddExp").gameObject;
							// A positive gain shows "+N" rising 80 units while fading in; a zero
							// or negative gain hides the label.
							long deltaExp = newmonster.Experience - oldmonster.Experience;
							if(deltaExp > 0){
								addExp.GetComponent<UILabel>().text = "＋"+deltaExp;
								TweenPosition.Begin(addExp, this.twTime.addExpUpTime, Vector3.up*80);
								TweenAlpha ta = TweenAlpha.Begin(addExp, this.twTime.addExpFadeTime, 1);
								ta.from = 0;
								this.isSeCountUp = true;
							}else{
								addExp.SetActive(false);
							}
							// Reset on each pass, so the fade timing in SubMain counts from the
							// last slot.
							this.checkTime.SetStart();
							GameObject bar = expGauge.transform.Find("Expframe/Expbar").gameObject;
							long deltaLevel = newmonster.Level - oldmonster.Level;

							TweenScale ts;
							long max;
							// With no level change, the bar tweens to the new rate; for example,
							// 30→70 at speed 0.02 takes 0.8 s. With a level change it fills to
							// full over (100−old)*speed, so old 30 takes 1.4 s.
							if(deltaLevel == 0){
								max = newmonster.NowExperienceRate-oldmonster.NowExperienceRate;
								ts = TweenScale.Begin(bar,max*this.twTime.expGaugeSpeed ,new Vector3((float)(newmonster.NowExperienceRate)*1.0f/100,1,1));
							}else{
								max = 100-oldmonster.NowExperienceRate;
								ts = TweenScale.Begin(bar,max*this.twTime.expGaugeSpeed , Vector3.one);
							}
							this.expUpData[j].levelUpNum = deltaLevel;
							this.expUpData[j].isEnd = false;

							// Only slots 0–4 get a completion callback. When max is zero or less,
							// no callback is bound and the slot is marked done at once.
							switch(j){
							case 0:
								if(max > 0){
									EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd0));	
								}else{
									expUpData[j].isEnd = true;
								}
								break;

							case 1:
								if(max > 0){
									EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd1));
								}else{
									expUpData[j].isEnd = true;
								}
								break;

							case 2:
								if(max > 0){
									EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd2));
								}else{
									expUpData[j].isEnd = true;
								}
								break;

							case 3:
								if(max > 0){
									EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd3));
								}else{
									expUpData[j].isEnd = true;
								}
								break;

							case 4:
								if(max > 0){
									EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd4));
								}else{
									expUpData[j].isEnd = true;
								}
								break;
							default:
								break;
							}
						}

						this.subMode = (int)SubMode.SubMain;
					}

					break;

				case (int)SubMode.SubMain:
					// The fade starts addExpUpTime−addExpFadeTime after the last SetStart and
					// lasts addExpFadeTime. For example, with up 1.0 and fade 0.3, it runs from
					// 0.7 s to 1.0 s.
					if(this.checkTime.Check(this.twTime.addExpUpTime - this.twTime.addExpFadeTime)){
						for(int i = 0; i < partyObj.Count; i++){
							GameObject obj = partyObj[i];
							GameObject expGauge = obj.transform.Find("Expgauge(Clone)/Expframe/AddExp").gameObject;
							TweenAlpha.Begin(expGauge, this.twTime.addExpFadeTime, 0);
						}
						this.subMode = (int)SubMode.SubEnd;
					}
					break;

				// Re-checked each frame until every slot's isEnd is true; then the count-up sound
				// stops and the closing Interval into ModeNum is scheduled.
				case (int)SubMode.SubEnd:
					int k;
					for(k = 0; k < partyObj.Count; k++){
						if(!expUpData[k].isEnd){
							break;
						}
					}
					if(k >= partyObj.Count){
						this.isSeCountUp = false;
						this.setInterval((int)Mode.ModeNum, this.RMGE_INT_End);
					}
					break;

				default:
					break;
				}
				break;
			// Mode stays ModeNum, so this runs every frame afterwards.
			case (int)Mode.ModeNum:
				foreach(GameObject obj in partyObj){
					GameObject expGauge = obj.transform.Find("Expgauge(Clone)").gameObject;
					expGauge.SetActive(false);
				}
				//前画面のアウト
				this.isEnd = true;
				break;

			default:
				break;
			}

			if(this.isSeCountUp && Director.SoundManager.IsReady){
				Director.SoundManager.Play("SE_countup", 1f);
			}
		}

		/// <summary>
		/// Gives each slot a parameterless callback for EventDelegate.
		/// </summary>
		private void expGaugeUpEnd0()
		{
			this.expGaugeUpEnd(0);
		}
		private void expGaugeUpEnd1()
		{
			this.expGaugeUpEnd(1);
		}
		private void expGaugeUpEnd2()
		{
			this.expGaugeUpEnd(2);
		}
		private void expGaugeUpEnd3()
		{
			this.expGaugeUpEnd(3);
		}
		private void expGaugeUpEnd4()
		{
			this.expGaugeUpEnd(4);
		}
		/// <summary>
		/// Runs when a slot's bar tween finishes. With no wraps left, the slot is done. Otherwise
		/// it uses up one wrap, plays the level-up effect, win animation and jingle, and refills
		/// the bar from empty: fully when more wraps remain, or up to the new rate on the last one,
		/// rebinding itself each time. For example, level 1→3 with new rate 50 fills 30→100, then
		/// 0→100, then 0→50, and the next call ends the slot.
		/// </summary>
		private void expGaugeUpEnd(int no)
		{
			if(this.expUpData[no].levelUpNum <= 0){
				this.expUpData[no].isEnd = true;
				return;
			}
			this.expUpData[no].levelUpNum--;
			SefLevelUpStart(no);
			
			GameObject bar = this.partyObj[no].transform.Find("Expgauge(Clone)/Expframe/Expbar").gameObject;
			Dalledex.Model.Monster monster = this.endMission.NewPartyMonster[no];
			TweenScale ts;
			long max = 0;

			PLBtlUnit plBtlUnit = this.partyObj[no].GetComponent<PLBtlUnit>();
			plBtlUnit.DetachSequence();
			plBtlUnit.ApplyRequestSequence(PLBtlUnit.SkillWin);

			Director.SoundManager.Play("JINGLE_levelup", 1f);
			// A final new rate of 0 makes max 0, so the slot ends without a last tween.
			if(this.expUpData[no].levelUpNum == 0){
				max = monster.NowExperienceRate;
				ts = TweenScale.Begin(bar, max * this.twTime.expGaugeSpeed, new Vector3((float)(monster.NowExperienceRate) * 1.0f/100,1,1));
				ts.from = new Vector3(0,1,1);
			}else{
				max = 100;
				ts = TweenScale.Begin(bar, max * this.twTime.expGaugeSpeed, Vector3.one);
				ts.from = new Vector3(0, 1, 1);
			}
			
			switch(no){
			case 0:
				if(max > 0){
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd0));	
				}else{
					expUpData[no].isEnd = true;
				}
				break;
			case 1:
				if(max > 0){
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd1));
				}else{
					expUpData[no].isEnd = true;
				}
				break;
			case 2:
				if(max > 0){
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd2));
				}else{
					expUpData[no].isEnd = true;
				}
				break;
			case 3:
				if(max > 0){
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd3));
				}else{
					expUpData[no].isEnd = true;
				}
				break;
			case 4:
				if(max > 0){
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(this.expGaugeUpEnd4));
				}else{
					expUpData[no].isEnd = true;
				}
				break;
			default:
				break;
			}
		}

		//--------------------------------------------------
		//SEを再生する--↓--
		//--------------------------------------------------
		private void SefPennantStart()
		{
			base.StartCoroutine(SefPennantCoroutine_());
		}
		/// <summary>
		/// Spawns two pennant animations at fixed positions (±352, 368) times the same 0.003125
		/// used as scale. It pauses both when the left one reaches frame 58, then yields forever so
		/// they stay held.
		/// </summary>
		private IEnumerator SefPennantCoroutine_()
		{
			string sefstr = "sef_win_pennant";
			
			SojournSSA sefl = SojournSSA.Factory(this.assetsController, sefstr, null, true);
			SojournSSA sefr = SojournSSA.Factory(this.assetsController, sefstr, null, true);
			
			if(sefl == null || sefr == null){
				GameHelper.Error(sefstr + " not found");
				yield break;
			}
			sefl.PlayTimes = 1;
			sefr.PlayTimes = 1;
			sefl.Layer = GameHelper.UILayer;
			sefr.Layer = GameHelper.UILayer;

			sefl.transform.localScale = Vector3.one*0.003125f;
			sefr.transform.localScale = Vector3.one*0.003125f;
			
			
			float windowaspect = (float)Director.ScreenWidth/Director.ScreenHeight;
			string dValue = string.Format("{0:f4}", windowaspect);

			// Simplifies to 2 for any nonzero screen size and is only logged.
			float factor = (float)Director.ScreenHeight/(Director.ScreenWidth/((float)Director.ScreenWidth/Director.ScreenHeight*2.0f));

			sefl.transform.localPosition = new Vector3(-Director.ScreenWidth/2+128, Director.ScreenHeight/2+48, 0)* 0.003125f;
			sefr.transform.localPosition = new Vector3(Director.ScreenWidth/2-128, Director.ScreenHeight/2+48, 0)* 0.003125f;

			GameHelper.Log("factor:"+factor+" dValue:"+dValue);

			GameHelper.Log("lpos.x:"+sefl.transform.localPosition.x+" lpos.y:"+sefl.transform.localPosition.y);
			// Overrides the screen-derived positions set above.
			sefl.transform.localPosition = new Vector3(-352,368,0)* 0.003125f;
			sefr.transform.localPosition = new Vector3(352, 368, 0)* 0.003125f;

			sefl.SSView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.BACKGROUND;
			sefr.SSView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.BACKGROUND;
			sefl.SSView.OffsetDrawQueue = 0;
			sefr.SSView.OffsetDrawQueue = 0;
			
			Script_SpriteStudio_PartsRoot ssal = sefl.SSRoot;
			Script_SpriteStudio_PartsRoot ssar = sefr.SSRoot;

			yield return null;

			while(ssal.FrameNoNow < 58){
				yield return null;
			}

			ssal.AnimationPause(true);
			ssar.AnimationPause(true);

			while(true){
				yield return null;
			}
		}

		/// <summary>
		/// One-shot effect parented to the slot's gauge frame, 30 units up. Its draw offset 202
		/// sits between the 201 and 203 used by the other win effects.
		/// </summary>
		private void SefLevelUpStart(int pno)
		{
			GameObject monObj = this.partyObj[pno];
			GameObject expGauge = monObj.transform.Find("Expgauge(Clone)").gameObject;
			GameObject expFrame = expGauge.transform.Find("Expframe").gameObject;
			string sefstr = "sef_br_levelup";
			OneShotSSA sef = OneShotSSA.Factory(this.assetsController, sefstr, null, true);
			if(sef == null){
				GameHelper.Error(sefstr + " not found");
				return;
			}
			sef.transform.parent = expFrame.transform;
			sef.Layer = GameHelper.FieldLayer;
			
			sef.transform.localScale = Vector3.one*1.5f;
			sef.transform.localPosition = Vector3.up*30;
			
			sef.SSView.OffsetDrawQueue = 202;
		}
		private void SefRadiationStart()
		{
			base.StartCoroutine(SefRadiationCoroutine_());
		}
		/// <summary>
		/// Contains no yield return, so it runs to completion inside StartCoroutine.
		/// </summary>
		private IEnumerator SefRadiationCoroutine_()
		{
			string sefstr = "sef_win_radiation";
			
			OneShotSSA sef = OneShotSSA.Factory(this.assetsController, sefstr, null, true);
			if(sef == null){
				GameHelper.Error(sefstr + " not found");
				yield break;
			}
			sef.Layer = GameHelper.UILayer;
			
			sef.transform.localScale = new Vector3(0.003125f, 0.003125f, 1f);
			sef.transform.localPosition = Vector3.zero;
			
			sef.SSView.OffsetDrawQueue = 201;
		}
		private void SefStageClearStart()
		{
			base.StartCoroutine(SefStageClearCoroutine_());
		}
		private IEnumerator SefStageClearCoroutine_()
		{
			string sefstr = "sef_win_font";
			
			OneShotSSA sef = OneShotSSA.Factory(this.assetsController, sefstr, null, true);
			if(sef == null){
				GameHelper.Error(sefstr + " not found");
				yield break;
			}
			sef.Layer = GameHelper.UILayer;
			
			sef.transform.localScale = new Vector3(0.003125f, 0.003125f, 1f);
			sef.transform.localPosition = Vector3.up*1;
			
			sef.SSView.OffsetDrawQueue = 203;
		}
		/// <summary>
		/// The particle prefab is instantiated without a parent at (0, 8, 0), and it and all its
		/// children are moved to StrayLayer.
		/// </summary>
		private void PefTapeStart()
		{
			GameObject pefObj = this.assetsController.GetParticlePrefab("PEF_tape_t01");
			
			if(pefObj == null){
				GameHelper.Error("PEF_tape_t01 not found");
				return;
			}
			
			GameObject clone = Instantiate(pefObj) as GameObject;
			clone.transform.localPosition = new Vector3(0, 8, 0);
			clone.layer = GameHelper.StrayLayer;
			GameHelper.SetLayerToAllGameObjects(clone, GameHelper.StrayLayer);
		}
	}
}
