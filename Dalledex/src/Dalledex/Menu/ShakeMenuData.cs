/*
 * Backs a menu scene with shared state and server calls. It toggles the lock flag of the monster
 * in DetailsMonster, fetches the event and draw lists to pick the open shake-type entry, reloads
 * the monster list and three five-slot parties, and filters and sorts the player's monsters. Each
 * server sequence follows one pattern. A public OnServer method resets the flags and pushes a
 * state function. That function starts a coroutine in phase 0, and the coroutine sends
 * RequestHelper calls and waits on _monsterLoaded. Response handlers set that flag and store
 * results, and the coroutine's callback moves the phase to 3 on success or 2 on error. _loadStep
 * records which requests already succeeded, so a retry resumes from there.
 */
namespace Dalledex.Menu
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Dalledex.Renrarex;
	using Dalledex.Model;
	using Dalledex.Network;
	using Dalledex.Network.DB;
	using UnityEngine;

	/// <summary>
	/// Passes itself to RequestHelper as the listener, so the request results come back through the
	/// on... handlers below; most of them end by setting _monsterLoaded, which the waiting
	/// coroutines poll.
	/// </summary>
	public class ShakeMenuData : SceneDalledexBase, ChangeMonsterFlagListener.IEventListener, IGetMonsterListListener, IGetPartyListener, IGetEventInfoListener, IGetGachaListListener
	{
		/// <summary>
		/// Cleared when a server sequence starts and set again only when it finishes with no error,
		/// so it reads true only while no sequence is pending.
		/// </summary>
		private bool _serverLoaded = true;
		private Monster _mySelectMonster;
		private Monster _ptSelectMonster;
		/// <summary>
		/// Handshake flag: cleared just before each request, set by that request's success or
		/// failure handler, and waited on by the coroutine that sent it.
		/// </summary>
		private bool _monsterLoaded;
		private long _monsterListNum;
		[SerializeField]
		private SceneShakeMenu _sceneBase;
		/// <summary>
		/// Counts party responses; CoroutineGetMonsterList_ resets it to zero before each party
		/// request and waits until it rises.
		/// </summary>
		private int _teamCount;
		/// <summary>
		/// Built as three teams of five slots by CoroutineGetMonsterList_ and filled slot by slot
		/// in onGetParty.
		/// </summary>
		private List<GameData.Team> _oldTeamList = new List<GameData.Team>();
		private bool _partyMemberUpdateFlag;
		private List<Monster> _sortMonsterList = new List<Monster>();
		private bool _sortOrderFlag = true;
		/// <summary>
		/// Element filter, five entries after SortParamInit, read at index Element - 1 by
		/// SortMonsters.
		/// </summary>
		private List<bool> _sortElementFlag = new List<bool>();
		/// <summary>
		/// Tap skill filter, nine entries after SortParamInit, read at index TapSkillId - 1 by
		/// SortMonsters.
		/// </summary>
		private List<bool> _sortTapFlag = new List<bool>();
		private bool _sortSelectAllFlag = true;
		/// <summary>
		/// Cast to SORT_MODE in SortMonsters to choose the comparison; 0 is GET.
		/// </summary>
		private int _sortFlagId;
		private bool _sortUpdateFlag;
		private bool _sortInfoUpdateFlag;
		/// <summary>
		/// The Dummy fields are a second set of sort settings, reset to the same defaults by
		/// SortParamInit; SortMonsters reads only the non-Dummy set.
		/// </summary>
		private bool _sortSelectAllFlagDummy = true;
		private bool _sortOrderFlagDummy = true;
		private int _sortFlagIdDummy;
		private List<bool> _sortElementFlagDummy = new List<bool>();
		private List<bool> _sortTapFlagDummy = new List<bool>();
		private GameObject _detaileMonsterIconObj;
		private GameObject _detaileMonsterObj;
		private List<MonsterExperience> _monsterExpList = new List<MonsterExperience>();
		private Monster _detailsMonster;
		private bool _powerUpResultFlag;
		private bool _renrarexUpdateFlag;
		private long _drawRenrarexId;
		private bool _detailsUpdateFlag;
		private bool _iconUpdateFlag;
		public List<Monster> GachaGetMonsters = new List<Monster>();
		private GameObject _lockedBtnObj;
		private GameObject _lockedObj;
		/// <summary>
		/// How many requests of the current sequence have succeeded; kept across retries so
		/// finished requests are not sent again.
		/// </summary>
		private int _loadStep;
		public GameObject _maskLayer;
		private List<GachaInfo> _renrarexInfoList = new List<GachaInfo>();
		private List<EventInfo> _eventInfoRenrarex = new List<EventInfo>();
		private EventInfo _renrarexInfoShakeEve;
		private RenrarexBundleLoad _renrarexBundle;
		private GachaInfo _renrarexInfoShake;

		/// <summary>
		/// Starts the lock toggle for DetailsMonster; DetailsMonster, LockedBtnObj and LockedObj
		/// must be set first, because the coroutine reads all three. Clearing State before the push
		/// leaves this sequence as the only running state, and _loadStep 0 makes the coroutine send
		/// the request.
		/// </summary>
		public void OnServerChangeMonsterFlag()
		{
			this._maskLayer.SetActive(true);
			this._monsterLoaded = false;
			this._serverLoaded = false;
			this._sceneBase.SetErrorCode(ErrorCode.Error_None);
			this._sceneBase.ServerErrorCheck = true;
			this._loadStep = 0;
			State.Phase = 0;
			State.Clear();
			State.Push(new Func<StateStack.Result>(this.StateServerChangeMonsterFlag), 0, 0, 0f, null);
		}

		/// <summary>
		/// Phases: 0 starts the coroutine, 1 has no case and idles, 2 waits for the error dialog to
		/// open, 4 waits for it to close and acts on the player's choice, 3 pulls the state. The
		/// function always returns Yield; the sequence ends only through State.Pull.
		/// </summary>
		private StateStack.Result StateServerChangeMonsterFlag()
		{
			StateStack.Result result = StateStack.Result.Yield;
			switch (State.Phase)
			{
			case 0:
				// The phase moves to 1 before the coroutine starts, so later ticks do not start a
				// second coroutine while the first waits.
				State.Phase = 1;
				this._maskLayer.SetActive(true);
				base.StartCoroutine(this.CoroutineChangeMonsterFlag(delegate(ErrorCode r)
				{
					if (r == ErrorCode.Error_None)
					{
						this._maskLayer.SetActive(false);
						State.Phase = 3;
					}
					else
					{
						this._maskLayer.SetActive(false);
						this._sceneBase.SetErrorCode(r);
						this._sceneBase.SetErrorCodeDialog();
						this._sceneBase.LoadingDeactivate();
						State.Phase = 2;
					}
				}));
				break;
			case 2:
				if (this._sceneBase.GetDialogOpenEnd())
				{
					State.Phase = 4;
				}
				break;
			case 4:
				if (this._sceneBase.GetDialogEnd())
				{
					// Retry returns to phase 0. On failure _loadStep is still 0, so the request is
					// sent again.
					if (this._sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
					{
						this._sceneBase.LoadingActivate(0f, true);
						State.Phase = 0;
					}
					else if ((int)this._sceneBase.GetMainBaseErrorDealing() >= 3)
					{
						this._maskLayer.SetActive(true);
						State.Phase = 1;
					}
					else if (this._sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
					{
						this._maskLayer.SetActive(false);
						this._sceneBase.ServerErrorCheck = false;
						this.ClearServerError(true);
						this._sceneBase.SetErrorCodeCrear();
						State.Phase = 3;
					}
					else
					{
						this._sceneBase.LoadingActivate(0f, true);
						State.Phase = 0;
					}
				}
				break;
			case 3:
				State.Pull();
				break;
			}
			return result;
		}

		/// <summary>
		/// Sends ResetLocked when DetailsMonster is locked and SetLocked when it is not. It flips
		/// the local Locked value and the lock visuals only after the server reports no error.
		/// </summary>
		private IEnumerator CoroutineChangeMonsterFlag(Action<ErrorCode> callback)
		{
			this.ClearServerError(true);
			this._sceneBase.SetErrorCodeCrear();
			string friendFollowerId = this.DetailsMonster.Id;
			if (this._loadStep == 0)
			{
				this._monsterLoaded = false;
				GameHelper.Log("change monster flag request.");
				List<Monster> list = new List<Monster>();
				list.Add(this.DetailsMonster);
				if (this.DetailsMonster.Locked)
				{
					RequestHelper.changeMonsterFlag(this, list, gv.MonsterFlag.ResetLocked);
				}
				else
				{
					RequestHelper.changeMonsterFlag(this, list, gv.MonsterFlag.SetLocked);
				}
				// Waits through the base class helper while no response has arrived; a failure
				// handler has stored its error in _serverError by the time the wait ends.
				yield return base.StartCoroutine(this.CoroutineTimeOut(() => !this._monsterLoaded));
				if (this._serverError == ErrorCode.Error_None)
				{
					this._loadStep = 1;
				}
			}
			else
			{
				// A nonzero _loadStep means the request already succeeded on an earlier run, so it
				// is not sent again.
				this._loadStep = 1;
			}
			if (this._serverError == ErrorCode.Error_None)
			{
				// Mirrors the server change on the local copy. Example: Locked true sends
				// ResetLocked, then becomes false, the button turns white (1,1,1) and the lock
				// marker is hidden.
				this.DetailsMonster.Locked = !this.DetailsMonster.Locked;
				if (this.DetailsMonster.Locked)
				{
					this.IconSetColor(this.LockedBtnObj, new Color(0.5f, 0.5f, 0.5f));
					this.LockedObj.SetActive(true);
				}
				else
				{
					this.IconSetColor(this.LockedBtnObj, new Color(1f, 1f, 1f));
					this.LockedObj.SetActive(false);
				}
				this._serverLoaded = true;
				this._sceneBase.ServerLoaded = true;
			}
			// Always called, with either the error or Error_None; the state function's phase
			// change depends on this value.
			callback(this._serverError);
			yield break;
		}

		public void onChangeMonsterFlag(ChangeMonsterFlagResponse response)
		{
			// Only releases the waiting coroutine; nothing from the response is stored.
			this._monsterLoaded = true;
			GameHelper.Log("change monster success.  ");
		}

		public void onChangeMonsterFlagFailed(int errorCode)
		{
			// The flag and the error are set in the same call, so the coroutine sees the error
			// when it checks _serverError after its wait.
			this._monsterLoaded = true;
			this.SetServerError((ErrorCode)errorCode);
			GameHelper.Log("change monster error id " + errorCode.ToString());
		}

		/// <summary>
		/// Applies one color to the button's default, hover and pressed colors, to both ends of the
		/// color tween, and to the sprite's widget. Hover, press or tween playback therefore cannot
		/// bring back a different color. UIButtonColor and TweenColor are optional, but the object
		/// must have a UISprite.
		/// </summary>
		public void IconSetColor(GameObject obj, Color color)
		{
			UIButtonColor buttonColor = obj.GetComponent<UIButtonColor>();
			if (buttonColor != null)
			{
				buttonColor.defaultColor = buttonColor.hover = buttonColor.pressed = color;
			}
			TweenColor tweenColor = obj.GetComponent<TweenColor>();
			if (tweenColor != null)
			{
				tweenColor.to = tweenColor.from = color;
			}
			UISprite sprite = obj.GetComponent<UISprite>();
			UIWidget widget = sprite.GetComponent<UIWidget>();
			widget.color = color;
		}

		/// <summary>
		/// Starts the two-request fetch of event and draw lists, using the same reset-then-push
		/// pattern as OnServerChangeMonsterFlag.
		/// </summary>
		public void OnServerGetRenrarexList()
		{
			this._maskLayer.SetActive(true);
			this._sceneBase.SetErrorCode(ErrorCode.Error_None);
			this._monsterLoaded = false;
			this._serverLoaded = false;
			this._sceneBase.ServerErrorCheck = true;
			this._loadStep = 0;
			State.Phase = 0;
			State.Clear();
			State.Push(new Func<StateStack.Result>(this.StateServerGetRenrarexList), 0, 0, 0f, null);
		}

		/// <summary>
		/// Same phases as StateServerChangeMonsterFlag, except that there is no dialog-open phase:
		/// phase 2 waits directly for the dialog to close.
		/// </summary>
		private StateStack.Result StateServerGetRenrarexList()
		{
			StateStack.Result result = StateStack.Result.Yield;
			switch (State.Phase)
			{
			case 0:
				State.Phase = 1;
				this._maskLayer.SetActive(true);
				base.StartCoroutine(this.CoroutineServerGetRenrarexList(delegate(ErrorCode r)
				{
					if (r == ErrorCode.Error_None)
					{
						this._maskLayer.SetActive(false);
						State.Phase = 3;
					}
					else
					{
						this._maskLayer.SetActive(false);
						this._sceneBase.SetErrorCode(r);
						this._sceneBase.SetErrorCodeDialog();
						this._sceneBase.SetLoadDeactivate();
						State.Phase = 2;
					}
				}));
				break;
			case 2:
				if (this._sceneBase.GetDialogEnd())
				{
					if (this._sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
					{
						this._sceneBase.SetLoadActive();
						State.Phase = 0;
					}
					else if ((int)this._sceneBase.GetMainBaseErrorDealing() >= 3)
					{
						this._maskLayer.SetActive(true);
						State.Phase = 1;
					}
					else if (this._sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
					{
						// Warning skips the failed request. Example: failure at step 0 (event
						// list) makes _loadStep 1, so the rerun fetches only the draw list.
						// Failure at step 1 makes it 2, so the rerun sends nothing and just marks
						// loading done.
						this._loadStep++;
						State.Phase = 0;
					}
					else
					{
						this._sceneBase.SetLoadActive();
						State.Phase = 0;
					}
				}
				break;
			case 3:
				State.Pull();
				break;
			}
			return result;
		}

		private IEnumerator CoroutineServerGetRenrarexList(Action<ErrorCode> callback)
		{
			this.ClearServerError(true);
			this._sceneBase.SetErrorCodeCrear();
			// Steps run in order: event list (step 0), then draw list (step 1). SetRenrarexInfoData
			// needs both lists, so it runs only after the second one succeeds.
			if ((this._loadStep == 0) && (this._serverError == ErrorCode.Error_None))
			{
				this._monsterLoaded = false;
				GameHelper.Log("Get Renrarex event info request...");
				RequestHelper.getEventInfoList(this);
				yield return base.StartCoroutine(this.CoroutineTimeOut(() => !this._monsterLoaded));
				if (this._serverError == ErrorCode.Error_None)
				{
					this._loadStep = 1;
				}
			}
			else if ((this._loadStep < 1) && (this._serverError == ErrorCode.Error_None))
			{
				this._loadStep = 1;
			}
			if ((this._loadStep == 1) && (this._serverError == ErrorCode.Error_None))
			{
				this._monsterLoaded = false;
				GameHelper.Log("Get Renrarex List request...");
				RequestHelper.getGachaList(this);
				yield return base.StartCoroutine(this.CoroutineTimeOut(() => !this._monsterLoaded));
				if (this._serverError == ErrorCode.Error_None)
				{
					// Runs only after the draw list succeeds, because the pick needs both the
					// event list and the draw list.
					this.SetRenrarexInfoData();
					this._loadStep = 2;
				}
			}
			else if (this._serverError == ErrorCode.Error_None)
			{
				// Reached when _loadStep is already past the draw list, for example 2 after a
				// Warning skip.
				this._loadStep = 2;
			}
			if (this._serverError == ErrorCode.Error_None)
			{
				// These flags are set only after every step has succeeded or been skipped.
				this._serverLoaded = true;
				this._sceneBase.ServerLoaded = true;
			}
			callback(this._serverError);
			yield break;
		}

		/// <summary>
		/// Results replace the previous list, so repeated fetches do not add duplicate entries.
		/// GetRenrarexInfoData returns the first match.
		/// </summary>
		public void onGetGachaList(List<GachaInfo> result)
		{
			this._renrarexInfoList.Clear();
			foreach (GachaInfo info in result)
			{
				this._renrarexInfoList.Add(info);
			}
			// Set after the list is rebuilt, so the coroutine never resumes while the list is only
			// partly filled.
			this._monsterLoaded = true;
		}

		public void onGetEventInfo(EventInfo result)
		{
			// The single event result is not stored; only the wait flag is set.
			this._monsterLoaded = true;
		}

		public void onGetEventInfoList(List<EventInfo> result)
		{
			this._monsterLoaded = true;
			// The list is rebuilt on each response and keeps only GachaOpen events; other types
			// are logged and dropped.
			this.EventInfoRenrarex.Clear();
			foreach (EventInfo info in result)
			{
				GameHelper.Log(info.Type.ToString() + " id " + info.Object1 + " time " + info.LastTime.ToString() + " " + info.Description);
				if (info.Type == gv.EventType.GachaOpen)
				{
					this.EventInfoRenrarex.Add(info);
				}
			}
		}

		/// <summary>
		/// Picks the first shake-type draw entry that has an open event, then picks that entry's
		/// event. When no open events exist, both previous values stay as they were.
		/// </summary>
		public void SetRenrarexInfoData()
		{
			if (this.EventInfoRenrarex.Count > 0)
			{
				this._renrarexInfoShake = this.GetRenrarexInfoData(gv.GachaType.ShakeGacha);
				this.RenrarexInfoShakeEve = this.GetRenrarexEventInfo(this._renrarexInfoShake);
			}
		}

		/// <summary>
		/// Returns the first entry of the given type whose GachaId is not "0" and equals some
		/// event's Object1, or null. Example: entries A(Shake, "0") and B(Shake, "12") with an
		/// event whose Object1 is "12" return B.
		/// </summary>
		public GachaInfo GetRenrarexInfoData(gv.GachaType type)
		{
			foreach (GachaInfo info in this._renrarexInfoList)
			{
				if (info.Type == type && info.GachaId != "0")
				{
					foreach (EventInfo eventInfo in this._eventInfoRenrarex)
					{
						if (eventInfo.Object1 == info.GachaId)
						{
							return info;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first event whose Object1 equals the entry's GachaId. It returns null when
		/// info is null or when no event matches.
		/// </summary>
		public EventInfo GetRenrarexEventInfo(GachaInfo info)
		{
			if (info == null)
			{
				return null;
			}
			foreach (EventInfo eventInfo in this._eventInfoRenrarex)
			{
				if (eventInfo.Object1 == info.GachaId)
				{
					return eventInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Clears user data, requests the monster list and waits frame by frame, with no timeout,
		/// until _monsterLoaded is set. It then builds three teams and requests the parties one at
		/// a time.
		/// </summary>
		private IEnumerator CoroutineGetMonsterList_(Action<bool> callback)
		{
			Director.GameData.ClearUserData();
			GameHelper.Log("Get monster list request.");
			RequestHelper.getMonsterList(this, false);
			do
			{
				yield return null;
			}
			while (!this._monsterLoaded);
			this.OldTeamList.Clear();
			// Teams are created with their own index, so OldTeamList[i] is team i.
			while (this.OldTeamList.Count < 3)
			{
				GameData.Team item = new GameData.Team(this.OldTeamList.Count);
				this.OldTeamList.Add(item);
			}
			foreach (GameData.Team oldTeam in this.OldTeamList)
			{
				List<Monster> list = new List<Monster>();
				// Fills each team with the monsters at indexes 0 to 4; the loop below replaces
				// every slot with null before its party request.
				for (int j = 0; j < 5; j++)
				{
					list.Add(Director.GameData.GetMonsterAt(j));
				}
				oldTeam.Monsters = list;
			}
			GameHelper.Log("Get party list request.");
			for (int i = 0; i < 3; i++)
			{
				// Both GameData and OldTeamList slots are cleared first, so a slot missing from
				// the party response ends up empty.
				for (int k = 0; k < 5; k++)
				{
					Director.GameData.SetTeamMonsterAt(i, k, null);
					GameData.Team team = this.OldTeamList[i];
					team.Monsters[k] = null;
				}
				// The wait below needs _teamCount above zero. _teamCount is reset before each team
				// request and goes up on the party response, so every team request is awaited.
				this._teamCount = 0;
				RequestHelper.getParty(this, i);
				do
				{
					yield return null;
				}
				while (this._teamCount <= 0);
			}
			// The callback from GetMonsterList_ sets the same flag again.
			this._serverLoaded = true;
			callback(true);
			yield break;
		}

		public void onGetMonsterList(List<Monster> result)
		{
			GameHelper.Log("Get Monster List success.");
			// Replaces the whole monster list, so monsters absent from the response are gone.
			Director.GameData.Monsters = result;
			GameHelper.Log("MonsterCount:" + Director.GameData.Monsters.Count);
			foreach (Monster monster in Director.GameData.Monsters)
			{
				GameHelper.Log("Id:" + monster.Id + " MonsterId:" + monster.MonsterId);
			}
			this._monsterLoaded = true;
		}

		/// <summary>
		/// Puts each entry's monster in GameData at team PartyNo, slot SlotNo, and copies it into
		/// OldTeamList once that list has been built. _teamCount goes up once per response, even an
		/// empty one, which ends the coroutine's wait.
		/// </summary>
		public void onGetParty(List<Party> result)
		{
			foreach (Party party in result)
			{
				Monster monster = Director.GameData.GetMonsterWithId(party.UserMonsterId);
				Director.GameData.SetTeamMonsterAt((int)party.PartyNo, (int)party.SlotNo, monster);
				if (this.OldTeamList.Count > 0)
				{
					GameData.Team team = this.OldTeamList[(int)party.PartyNo];
					if (team != null)
					{
						team.Monsters[(int)party.SlotNo] = monster;
					}
				}
			}
			this._teamCount++;
		}

		/// <summary>
		/// Each comparison below returns whichever of two monsters should come first. With
		/// _sortOrderFlag true the lower value wins, otherwise the higher; equal values go to
		/// SortMonstersGet. Here the value is Attack + AttackAddition, so 100+20 against 110+0 in
		/// ascending order picks the 110 monster.
		/// </summary>
		private Monster SortMonstersAtk(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if ((obj.Attack + obj.AttackAddition) < (monster.Attack + monster.AttackAddition))
				{
					return obj;
				}
				if ((obj.Attack + obj.AttackAddition) == (monster.Attack + monster.AttackAddition))
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if ((obj.Attack + obj.AttackAddition) > (monster.Attack + monster.AttackAddition))
			{
				return obj;
			}
			if ((obj.Attack + obj.AttackAddition) == (monster.Attack + monster.AttackAddition))
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Compares Cost; ties fall back to SortMonstersGet.
		/// </summary>
		private Monster SortMonstersCost(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if (obj.Cost < monster.Cost)
				{
					return obj;
				}
				if (obj.Cost == monster.Cost)
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if (obj.Cost > monster.Cost)
			{
				return obj;
			}
			if (obj.Cost == monster.Cost)
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Compares Element; ties fall back to SortMonstersGet.
		/// </summary>
		private Monster SortMonstersElement(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if (obj.Element < monster.Element)
				{
					return obj;
				}
				if (obj.Element == monster.Element)
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if (obj.Element > monster.Element)
			{
				return obj;
			}
			if (obj.Element == monster.Element)
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// The final tie-break: both Ids are parsed as long, so an Id that is not numeric throws a
		/// FormatException. Equal Ids return the first argument.
		/// </summary>
		private Monster SortMonstersGet(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if (long.Parse(obj.Id) < long.Parse(monster.Id))
				{
					return obj;
				}
				return monster;
			}
			if (long.Parse(obj.Id) > long.Parse(monster.Id))
			{
				return obj;
			}
			return monster;
		}

		/// <summary>
		/// Compares Hp + HpAddition, the same way attack is compared.
		/// </summary>
		private Monster SortMonstersHp(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if ((obj.Hp + obj.HpAddition) < (monster.Hp + monster.HpAddition))
				{
					return obj;
				}
				if ((obj.Hp + obj.HpAddition) == (monster.Hp + monster.HpAddition))
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if ((obj.Hp + obj.HpAddition) > (monster.Hp + monster.HpAddition))
			{
				return obj;
			}
			if ((obj.Hp + obj.HpAddition) == (monster.Hp + monster.HpAddition))
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Compares Level; ties fall back to SortMonstersGet.
		/// </summary>
		private Monster SortMonstersLevel(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if (obj.Level < monster.Level)
				{
					return obj;
				}
				if (obj.Level == monster.Level)
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if (obj.Level > monster.Level)
			{
				return obj;
			}
			if (obj.Level == monster.Level)
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Compares Rarity; ties fall back to SortMonstersGet.
		/// </summary>
		private Monster SortMonstersRare(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if (obj.Rarity < monster.Rarity)
				{
					return obj;
				}
				if (obj.Rarity == monster.Rarity)
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if (obj.Rarity > monster.Rarity)
			{
				return obj;
			}
			if (obj.Rarity == monster.Rarity)
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Compares Type as a long value; ties fall back to SortMonstersGet.
		/// </summary>
		private Monster SortMonstersType(Monster monster, Monster obj)
		{
			if (this._sortOrderFlag)
			{
				if ((long)obj.Type < (long)monster.Type)
				{
					return obj;
				}
				if ((long)obj.Type == (long)monster.Type)
				{
					return this.SortMonstersGet(monster, obj);
				}
				return monster;
			}
			if ((long)obj.Type > (long)monster.Type)
			{
				return obj;
			}
			if ((long)obj.Type == (long)monster.Type)
			{
				return this.SortMonstersGet(monster, obj);
			}
			return monster;
		}

		/// <summary>
		/// Starts the coroutine and returns at once; callers learn it has finished through
		/// ServerLoaded becoming true.
		/// </summary>
		public void GetMonsterList_()
		{
			this._serverLoaded = false;
			this._monsterLoaded = false;
			base.StartCoroutine(this.CoroutineGetMonsterList_(delegate(bool r)
			{
				if (r)
				{
					this._serverLoaded = true;
				}
			}));
		}

		/// <summary>
		/// Returns false when the Id is in any of the 3 x 5 team slots and true otherwise; empty
		/// slots are skipped.
		/// </summary>
		public bool PowerUpUseMonster(string id)
		{
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					if (Director.GameData.GetTeamMonsterAt(i, j) != null)
					{
						if (Director.GameData.GetTeamMonsterAt(i, j).Id == id)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the TapReaction's release tween and turns the mask layer on. Nothing here turns
		/// the mask off again.
		/// </summary>
		public TweenScale SetBtnClickAnime(GameObject obj)
		{
			TweenScale tween = obj.GetComponent<TapReaction>().ReleaseTween;
			this.SetMaskDisp(true);
			return tween;
		}

		public void SetMaskDisp(bool flag)
		{
			this._maskLayer.SetActive(flag);
		}

		/// <summary>
		/// A null sound name plays nothing; otherwise it plays at volume 1.
		/// </summary>
		public void SePlay(string se)
		{
			if (se == null)
			{
				return;
			}
			Director.SoundManager.Play(se, 1f);
		}

		public void onGetMonsterExperience(MonsterExperience result)
		{
		}

		public void onGetMonsterExperienceList(List<MonsterExperience> result)
		{
			this.MonsterExpList = result;
			GameHelper.Log("get monster experience success.  ");
		}

		/// <summary>
		/// Resets the live and Dummy sort settings to ascending order, mode 0 (GET), and all five
		/// element and all nine tap flags on. The lists are cleared first, so repeated calls keep
		/// them at exactly 5 and 9 entries.
		/// </summary>
		public void SortParamInit()
		{
			this._sortSelectAllFlag = true;
			this._sortOrderFlag = true;
			this._sortFlagId = 0;
			this._sortElementFlag.Clear();
			this._sortTapFlag.Clear();
			this._sortSelectAllFlagDummy = true;
			this._sortOrderFlagDummy = true;
			this._sortFlagIdDummy = 0;
			this._sortElementFlagDummy.Clear();
			this._sortTapFlagDummy.Clear();
			bool item = true;
			int num = 0;
			while (num < 5)
			{
				this._sortElementFlag.Add(item);
				this._sortElementFlagDummy.Add(item);
				num++;
			}
			bool flag = true;
			int num2 = 0;
			while (num2 < 9)
			{
				this._sortTapFlag.Add(flag);
				this._sortTapFlagDummy.Add(flag);
				num2++;
			}
		}

		private void Awake()
		{
		}

		/// <summary>
		/// Filters GameData.Monsters by element and tap skill, then orders them by repeated
		/// selection. Each pass scans the remaining monsters, keeps the one that should come first,
		/// appends it and removes it. The cost is quadratic in the monster count.
		/// </summary>
		public void SortMonsters()
		{
			this._sortMonsterList.Clear();
			GameHelper.Log("SortIllustratedFlag off:" + Director.GameData.Monsters.Count);
			foreach (Monster monster in Director.GameData.Monsters)
			{
				// Element must be 1 to 5, or the index falls outside the five-entry filter list.
				if (this._sortElementFlag[(int)(monster.Element - 1L)])
				{
					int num;
					// TapSkillId must parse as an int. Values outside 1 to 9 always pass the
					// filter; values inside it are checked against the tap flag at id - 1.
					if (((num = int.Parse(monster.TapSkillId)) < 1) || (num > 9))
					{
						this._sortMonsterList.Add(monster);
					}
					else if (this._sortTapFlag[int.Parse(monster.TapSkillId) - 1])
					{
						this._sortMonsterList.Add(monster);
					}
				}
			}
			if (this._sortMonsterList.Count != 0)
			{
				List<Monster> list = new List<Monster>();
				list.AddRange(this._sortMonsterList.ToArray());
				this._sortMonsterList.Clear();
				while (list.Count > 0)
				{
					Monster obj = list[0];
					foreach (Monster obj2 in list)
					{
						// Skips comparing a monster with itself by Id.
						if (!(obj2.Id == obj.Id))
						{
							// Example, LEVEL mode in ascending order with A(level 5, Id 1),
							// B(level 3, Id 9) and C(level 3, Id 4). The first pass goes A to B
							// (lower level), then B to C (same level, lower Id), so C comes first,
							// then B, then A. An unknown mode keeps list[0] on every pass, leaving
							// the filtered order.
							switch ((SORT_MODE)this._sortFlagId)
							{
							case SORT_MODE.GET:
								obj = this.SortMonstersGet(obj, obj2);
								break;
							case SORT_MODE.LEVEL:
								obj = this.SortMonstersLevel(obj, obj2);
								break;
							case SORT_MODE.ATK:
								obj = this.SortMonstersAtk(obj, obj2);
								break;
							case SORT_MODE.HP:
								obj = this.SortMonstersHp(obj, obj2);
								break;
							case SORT_MODE.ELEMENT:
								obj = this.SortMonstersElement(obj, obj2);
								break;
							case SORT_MODE.RARE:
								obj = this.SortMonstersRare(obj, obj2);
								break;
							case SORT_MODE.TYPE:
								obj = this.SortMonstersType(obj, obj2);
								break;
							case SORT_MODE.COST:
								obj = this.SortMonstersCost(obj, obj2);
								break;
							}
						}
					}
					this._sortMonsterList.Add(obj);
					list.Remove(obj);
				}
				GameHelper.Log("SortMonsterCount:" + this._sortMonsterList.Count);
			}
		}

		private void Start()
		{
			// Builds the 5 and 9 entry flag lists before SortMonsters can index them.
			this.SortParamInit();
		}

		public Monster MySelectMonster
		{
			get
			{
				return this._mySelectMonster;
			}
			set
			{
				this._mySelectMonster = value;
			}
		}

		public Monster PtSelectMonster
		{
			get
			{
				return this._ptSelectMonster;
			}
			set
			{
				this._ptSelectMonster = value;
			}
		}

		public bool ServerLoaded
		{
			get
			{
				return this._serverLoaded;
			}
			set
			{
				this._serverLoaded = value;
			}
		}

		public long MonsterListNum
		{
			get
			{
				return this._monsterListNum;
			}
			set
			{
				this._monsterListNum = value;
			}
		}

		public List<GameData.Team> OldTeamList
		{
			get
			{
				return this._oldTeamList;
			}
			set
			{
				this._oldTeamList = value;
			}
		}

		public bool PartyMemberUpdateFlag
		{
			get
			{
				return this._partyMemberUpdateFlag;
			}
			set
			{
				this._partyMemberUpdateFlag = value;
			}
		}

		public List<Monster> SortMonsterList
		{
			get
			{
				return this._sortMonsterList;
			}
			set
			{
				this._sortMonsterList = value;
			}
		}

		public bool SortOrderFlag
		{
			get
			{
				return this._sortOrderFlag;
			}
			set
			{
				this._sortOrderFlag = value;
			}
		}

		public List<bool> SortElementFlag
		{
			get
			{
				return this._sortElementFlag;
			}
			set
			{
				this._sortElementFlag = value;
			}
		}

		public List<bool> SortTapFlag
		{
			get
			{
				return this._sortTapFlag;
			}
			set
			{
				this._sortTapFlag = value;
			}
		}

		public int SortFlagId
		{
			get
			{
				return this._sortFlagId;
			}
			set
			{
				this._sortFlagId = value;
			}
		}

		public bool SortUpdateFlag
		{
			get
			{
				return this._sortUpdateFlag;
			}
			set
			{
				this._sortUpdateFlag = value;
			}
		}

		public bool SortInfoUpdateFlag
		{
			get
			{
				return this._sortInfoUpdateFlag;
			}
			set
			{
				this._sortInfoUpdateFlag = value;
			}
		}

		public bool SortSelectAllFlag
		{
			get
			{
				return this._sortSelectAllFlag;
			}
			set
			{
				this._sortSelectAllFlag = value;
			}
		}

		public bool SortSelectAllFlagDummy
		{
			get
			{
				return this._sortSelectAllFlagDummy;
			}
			set
			{
				this._sortSelectAllFlagDummy = value;
			}
		}

		public bool SortOrderFlagDummy
		{
			get
			{
				return this._sortOrderFlagDummy;
			}
			set
			{
				this._sortOrderFlagDummy = value;
			}
		}

		public int SortFlagIdDummy
		{
			get
			{
				return this._sortFlagIdDummy;
			}
			set
			{
				this._sortFlagIdDummy = value;
			}
		}

		public List<bool> SortElementFlagDummy
		{
			get
			{
				return this._sortElementFlagDummy;
			}
			set
			{
				this._sortElementFlagDummy = value;
			}
		}

		public List<bool> SortTapFlagDummy
		{
			get
			{
				return this._sortTapFlagDummy;
			}
			set
			{
				this._sortTapFlagDummy = value;
			}
		}

		public GameObject DetaileMonsterIconObj
		{
			get
			{
				return this._detaileMonsterIconObj;
			}
			set
			{
				this._detaileMonsterIconObj = value;
			}
		}

		public GameObject DetaileMonsterObj
		{
			get
			{
				return this._detaileMonsterObj;
			}
			set
			{
				this._detaileMonsterObj = value;
			}
		}

		public List<MonsterExperience> MonsterExpList
		{
			get
			{
				return this._monsterExpList;
			}
			set
			{
				this._monsterExpList = value;
			}
		}

		/// <summary>
		/// The monster whose lock state CoroutineChangeMonsterFlag reads and flips.
		/// </summary>
		public Monster DetailsMonster
		{
			get
			{
				return this._detailsMonster;
			}
			set
			{
				this._detailsMonster = value;
			}
		}

		public bool PowerUpResultFlag
		{
			get
			{
				return this._powerUpResultFlag;
			}
			set
			{
				this._powerUpResultFlag = value;
			}
		}

		public bool RenrarexUpdateFlag
		{
			get
			{
				return this._renrarexUpdateFlag;
			}
			set
			{
				this._renrarexUpdateFlag = value;
			}
		}

		public long DrawRenrarexId
		{
			get
			{
				return this._drawRenrarexId;
			}
			set
			{
				this._drawRenrarexId = value;
			}
		}

		public bool DetailsUpdateFlag
		{
			get
			{
				return this._detailsUpdateFlag;
			}
			set
			{
				this._detailsUpdateFlag = value;
			}
		}

		public bool IconUpdateFlag
		{
			get
			{
				return this._iconUpdateFlag;
			}
			set
			{
				this._iconUpdateFlag = value;
			}
		}

		/// <summary>
		/// Recolored by the lock coroutine: grey (0.5) when locked, white when unlocked.
		/// </summary>
		public GameObject LockedBtnObj
		{
			get
			{
				return this._lockedBtnObj;
			}
			set
			{
				this._lockedBtnObj = value;
			}
		}

		/// <summary>
		/// Shown when DetailsMonster becomes locked and hidden when it becomes unlocked.
		/// </summary>
		public GameObject LockedObj
		{
			get
			{
				return this._lockedObj;
			}
			set
			{
				this._lockedObj = value;
			}
		}

		/// <summary>
		/// A fixed value of 2; there is no setter.
		/// </summary>
		public float MonsterScale
		{
			get
			{
				return 2f;
			}
		}

		/// <summary>
		/// Exposes the same list object that onGetGachaList clears and refills, not a copy.
		/// </summary>
		public List<GachaInfo> RenrarexInfoItems
		{
			get
			{
				return this._renrarexInfoList;
			}
		}

		public List<EventInfo> EventInfoRenrarex
		{
			get
			{
				return this._eventInfoRenrarex;
			}
			set
			{
				this._eventInfoRenrarex = value;
			}
		}

		/// <summary>
		/// The open event of RenrarexInfoShake, set by SetRenrarexInfoData; null when that entry is
		/// null or has no event.
		/// </summary>
		public EventInfo RenrarexInfoShakeEve
		{
			get
			{
				return this._renrarexInfoShakeEve;
			}
			set
			{
				this._renrarexInfoShakeEve = value;
			}
		}

		public RenrarexBundleLoad RenrarexBundle
		{
			get
			{
				return this._renrarexBundle;
			}
			set
			{
				this._renrarexBundle = value;
			}
		}

		/// <summary>
		/// Set by SetRenrarexInfoData when at least one open event exists; may be null when no
		/// shake entry matches.
		/// </summary>
		public GachaInfo RenrarexInfoShake
		{
			get
			{
				return this._renrarexInfoShake;
			}
			set
			{
				this._renrarexInfoShake = value;
			}
		}

		/// <summary>
		/// The numeric values 0 to 7 are the values SortFlagId uses to pick the comparison in
		/// SortMonsters.
		/// </summary>
		public enum SORT_MODE
		{
			GET,
			LEVEL,
			ATK,
			HP,
			ELEMENT,
			RARE,
			TYPE,
			COST
		}
	}
}
