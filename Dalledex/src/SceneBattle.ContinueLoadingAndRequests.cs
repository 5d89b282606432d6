/*
 * Runs the parts of the battle scene that handle a defeat and the offer to continue, the loading
 * done before a fight, the opening and closing curtain effects, the server requests with their
 * listener callbacks, and the probe used by auto battle. Each State*_ method is a step on a state
 * stack and returns Yield on every pass. State.Begin marks its first pass and State.Phase its
 * sub-step. Push runs another state on top, Pull removes the current one and Swap replaces it.
 * Each coroutine clears the server error, sends a request through RequestHelper with this scene as
 * listener, and waits until an on* callback sets a shared field (_continueDone, _getItemDone,
 * _missionDone, _testMonster) or records an error. It then passes _lastServerError to a callback,
 * which picks the next phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Battle;
using Dalledex.Renrarex;

public partial class SceneBattle : SceneDalledexBase, ContinueMissionListener.IEventListener, EndMissionListener.IEventListener, GetTestMonsterListener.IEventListener, TutorialListener.IEventListener, IGetItemListener, EndRaidListener.IEventListener
{
    //--- life loop ---

    private StateStack.Result StateContinueIntr_()
    {
        // Entered on a game over: it shows the defeat, then hands over to StateContinueLoop_.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            _controller.Turn--; // Revert the turn to the last one.
            _turnUI.ApplyAction(
                delegate()
                {
                }
            );

            // The Begin pass only pushes a 2 second wait and returns. The wait sits above this
            // state, so the Phase 0 work below runs once the wait has been pulled.
            PushStateWaitForDeltaSeconds(2f);
            return result;
        }

        if (State.Phase == 0)
        {
            _player.ApplyRequestSequence(PLBtlUnit.SkillGameOver);
            // The spotlight effect is built once and kept in _gameOverSpot. A second defeat in the
            // same battle reuses it instead of making another one.
            if (_gameOverSpot == null)
            {
                SojournSSA bg = SojournSSA.Factory(_assetsPool, "SEF_br_spotlight", null, true);
                if (bg != null)
                {
                    // The spotlight is parented to the player unit at local zero, so it follows
                    // that unit. Its scale is multiplied by _uiScale like the other UI effects.
                    bg.transform.parent = _player.transform;
                    bg.transform.localPosition = Vector3.zero;
                    bg.transform.localScale = Vector3.one * _uiScale;
                    bg.RenderMode = OneShotSSA.RenderModes.Overlay;
                    bg.ExitCallback = delegate() { return false; };
                }
                _gameOverSpot = bg;
            }
            _gameOverSpot.PlayWithTag(0, 0, -5);

            SetPartyIconState("Stay", "Stay");

            _shadeUI.ApplySetEnabled(0.25f * 1.5f);
            _uiOverlay.gameObject.SetActive(true);

            // The swap comes before the push: the loop state takes this state's slot, and the 0.5
            // * 1.5 = 0.75 second wait goes on top of it. The BattleContinue dialog therefore
            // opens only after that wait.
            State.Swap(StateContinueLoop_);

            PushStateWaitForDeltaSeconds(0.5f * 1.5f);
        }

        return result;
    }

    private StateStack.Result StateContinueLoop_()
    {
        // The phases of the continue loop: 0 reads the BattleContinue answer, 10 asks the server
        // for the continue item, 20 picks drink, gem or shop, 30 reads the confirmation, 40
        // applies the continue, 50 and 60 handle failures of the two requests, and 70 idles while
        // a request is in flight.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            // The dialog is pushed on the Begin pass. Phase 0 reads _dialog.Result on the passes
            // after the dialog state is gone. While the result is neither Yes nor No, phase 0
            // stays and checks again on each pass.
            PushStateDialog("BattleContinue", true);
            return result;
        }

        if (State.Phase == 0)
        {
            if (_dialog.Result == DialogCommon.Results.Yes)
            {
                State.Phase = 10;
            }
            else if (_dialog.Result == DialogCommon.Results.No)
            {
                State.Swap(StateContinueSure_);
            }
        }
        else if (State.Phase == 10)
        {
            State.Phase = 70; // Block next click.
            StartCoroutine(CoroutineGetContinueItem_(
                (error) =>
                {
                    // The coroutine's callback picks the next phase. Error_None leads to 20
                    // (choose how to pay), and any other code leads to 50 (error handling).
                    State.Phase = (error == ErrorCode.Error_None) ? 20 : 50;
                }
            ));
        }
        else if (State.Phase == 20)
        {
            State.Phase = 30;

            GameHelper.Log("/**** CheckGemorDrink Gem:" + UniqueComponent<gv>.Instance.My.Gem + " Drink:" + _continueItemCount);

            GameHelper.Log("/**** CheckTostring:" + UniqueComponent<gv>.Instance.My.Gem.ToString() + " Drink:" + _continueItemCount.ToString());
            // Drinks come first, and gems are offered only when the drink count is zero. For
            // example, 0 drinks and 3 gems show the gem dialog with "3" as its count. With 0
            // drinks and 0 gems the shop state takes over.
            if (_continueItemCount > 0) // Has drink.
            {
                // Only the drink dialog sets a height of 350. Phase 30 sets it back to 320 for the
                // dialogs that follow.
                _dialog.Height = 350;
                string name = GameData.GetLocalizedText("itemName_4", string.Empty);
                _dialog.SetMessageArgs(name, _continueItemCount.ToString());
                PushStateDialog("BattleContinueItemCon", true);
            }
            else if (UniqueComponent<gv>.Instance.My.Gem > 0) // Has gem.
            {
                string name = GameData.GetLocalizedText("itemName_1", string.Empty);
                _dialog.SetMessageArgs(name, UniqueComponent<gv>.Instance.My.Gem.ToString());
                PushStateDialog("BattleContinueItemCon", true);
            }
            else
            {
                // The shop state swaps StateContinueLoop_ back in when it is done. The loop then
                // starts again from its Begin pass, asks again and fetches the item count again.
                State.Swap(StateContinueShop_);
            }
        }
        else if (State.Phase == 30)
        {
            _dialog.Height = 320;
            if (_dialog.Result == DialogCommon.Results.Yes)
            {
                // Phase 70 is set before the coroutine starts, so the passes made while the
                // continue request is out do not read the Yes answer again.
                State.Phase = 70;

				if ( Director.IsLoggedIn )
				{
					GameHelper.Log( "gem " + UniqueComponent<gv>.Instance.My.Gem );
				}

                StartCoroutine(CoroutineContinue_(
                    (error) =>
                    {
                        State.Phase = (error == ErrorCode.Error_None) ? 40 : 60;
                    }
                ));
            }
            else if (_dialog.Result == DialogCommon.Results.No)
            {
                // Declining the item offer swaps the loop in for itself, so it goes back to its
                // BattleContinue dialog.
                State.Phase = 50;
                State.Swap(StateContinueLoop_);
            }
        }
        else if (State.Phase == 40)
        {
			if ( Director.IsLoggedIn )
			{
				GameHelper.Log( "gem " + UniqueComponent<gv>.Instance.My.Gem );
			}

            // On a successful continue, the controller revives the battle, a party unit is chosen
            // as the selected unit, and the pause UI, fast and auto buttons and overlay are
            // switched back to their in-battle states.
            _controller.ApplyContinue();
            _selectedUnit = SelectAnyPartyUnit();
            _player.ApplyRequestSequence(PLBtlUnit.SkillContinue);
            Director.SoundManager.Play("SE_continue");

            PlayTweenWithTagId("PauseEnter", false);

            _fastModeUI.gameObject.SetActive(true);
            _autoModeUI.gameObject.SetActive(true);
            _uiOverlay.gameObject.SetActive(false);

            if (_gameOverSpot != null)
            {
                _gameOverSpot.PlayWithTag(0, 18, 0);
            }

            _shadeUI.ApplySetDisabled();

            // The loop pulls itself and then pushes the save state with a 1 second wait on top.
            // The wait runs first, then StateSaveInterruptTurn_, and then whatever state was under
            // the loop carries on.
            State.Pull();

            State.Push(StateSaveInterruptTurn_); // Save again.

            _player.ApplyRequestSequence(PLBtlUnit.SkillContinue);
            PushStateWaitForDeltaSeconds(1f);
        }
        else if (State.Phase == 50)
        {
            // Phase 50 handles a failed item request. Retry goes back to phase 10 to send the
            // request again. In every case StateConnectionError is pushed on top, so the error is
            // shown before the chosen next step runs.
            var type = GetErrorDealing(_lastServerError);
            if (type == ErrorDealings.Retry)
            {
                State.Phase = 10;
            }
            else if (type >= ErrorDealings.Reboot)
            {
                // For Reboot or worse the phase moves to 51. No branch handles 51, so the loop
                // stays idle while the error state restarts the game.
                State.Phase += 1;
            }
            else if (type == ErrorDealings.Warning)
            {
                // A Warning starts the loop again from its BattleContinue dialog.
                State.Swap(StateContinueLoop_);
                State.Push(StateConnectionError);
            }
            State.Push(StateConnectionError);
        }
        else if (State.Phase == 60)
        {
            // Phase 60 handles a failed continue request. Retry goes back to phase 30, whose
            // branch sends the request again while _dialog.Result still reads Yes. Reboot or worse
            // moves on to 61, which no branch handles.
            var type = GetErrorDealing(_lastServerError);
            if (type == ErrorDealings.Retry)
            {
                State.Phase = 30;
            }
            else if (type >= ErrorDealings.Reboot)
            {
                State.Phase += 1;
            }
            else if (type == ErrorDealings.Warning)
            {
                State.Swap(StateContinueLoop_);
            }
            State.Push(StateConnectionError);
        }
        else if (State.Phase == 70) // Back to ground and reset the phase after the request done.
        {
        }

        return result;
    }

    private StateStack.Result StateContinueSure_()
    {
        // Confirms giving up. Yes plays the game-over effect and then closes the battle, and No
        // goes back to the continue offer.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            PushStateDialog("BattleContinueSure", true);
            return result;
        }

        if (State.Phase == 0)
        {
            if (_dialog.Result == DialogCommon.Results.Yes)
            {
                // Phase 1 has no branch, so the state idles until the game-over effect's exit
                // callback sets phase 10.
                State.Phase = 1;

                OneShotSSA os = OneShotSSA.Factory(_assetsPool, "SEF_gameover", null, true);
                if (os != null)
                {
                    os.transform.parent = _goUIRoot.transform;
                    os.transform.position = Vector3.zero;
                    os.transform.localScale = new Vector3(_uiScale, _uiScale, 1F);
                    os.Layer = GameHelper.UILayer;
                    os.RenderMode = OneShotSSA.RenderModes.Overlay;
                    os.ExitCallback = delegate() { State.Phase = 10; return false; };
                }

                // After giving up, the saved interrupt data is deleted when interrupt recording is
                // on.
                if (InterruptRecordEnabled)
                {
                    InterruptRecord.DeleteInterruptData();
                }
				
				Director.MusicManager.Enqueue("JINGLE_gameover");
            }
            else if (_dialog.Result == DialogCommon.Results.No)
            {
                State.Swap(StateContinueLoop_);
            }
        }
        else if (State.Phase == 10)
        {
            if (_gameOverSpot != null)
            {
                _gameOverSpot.PlayWithTag(0, 18, 0);
            }
            // The closing animation runs after its setup. CloseInit is pushed on top so it runs
            // first, then CloseMain plays the curtain and moves to QuestMenu. A raid fight given up
            // is reported as a won one is (StateStageClear_ sends end_raid and opens the raid menu).
            State.Swap(Director.GameData.MissionData is StartRaidResponse ? StateStageClear_ : StateCloseMain_);
            // Swap and then Push: the close or clear state takes this state's slot, and
            // StateCloseInit_ sits above it so it runs first.
            State.Push(StateCloseInit_);
        }

        return result;
    }

    private StateStack.Result StateContinueShop_()
    {
        // Offers the gem shop when the player has neither drinks nor gems.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            PushStateDialog("BattleContinueGemShop", true);
            return result;
        }

        if (State.Phase == 0)
        {
            if (_dialog.Result == DialogCommon.Results.Yes)
            {
                _gemShop.Open();
                // Phase 1 polls the shop's GameObject. OnDelClick deactivates it, and that ends
                // the poll and sends control back to the continue loop, which fetches the counts
                // again.
                State.Phase++;
            }
            else if (_dialog.Result == DialogCommon.Results.No)
            {
                State.Swap(StateContinueLoop_);
            }
        }
        else if (State.Phase == 1)
        {
            if (!_gemShop.gameObject.activeSelf)
            {
                State.Swap(StateContinueLoop_);
            }
        }

        return result;
    }

    private StateStack.Result StateBGMLoader_()
    {
        // Queues the music for this mission and pushes StateBGMLoader to load it. On the next
        // pass, which comes after that loader has been pulled, this state pulls itself.
        StateStack.Result result = StateStack.Result.Yield;

        GameData g = Director.GameData;
        StageInfo currentStage = g.GetMissionStageInfo();
        StartMissionResponse r = g.MissionData;
        Monster[] party = r.PartyMonsters;
        Enemy[][] enemies = r.EnemyMonsters;

        if (State.Begin)
        {
            bool bossExists = false;
            bool treasureExists = false;
            // Every enemy of every wave is scanned. Boss and RaidBoss count as boss music and
            // Treasure counts as treasure music. For example, waves [[Normal, Boss], [Treasure]]
            // queue normal, treasure, boss and then the game-over jingle.
            for (int i = 0; i < enemies.Length; ++i)
            {
                for (int j = 0; j < enemies[i].Length; ++j)
                {
                    Enemy enemy = enemies[i][j];
                    if (enemy.EnemyType == gv.EnemyType.Boss || enemy.EnemyType == gv.EnemyType.RaidBoss)
                    {
                        bossExists = true;
                    }
                    else if (enemy.EnemyType == gv.EnemyType.Treasure)
                    {
                        treasureExists = true;
                    }
                }
            }

            AddRequestBGM(_bgmNormal);

            if (treasureExists)
            {
                AddRequestBGM(_bgmTreasure);
            }
			
			if ( bossExists )
			{
				AddRequestBGM( _bgmBoss );
			}
			
			// The game-over jingle is loaded here with the rest, so StateContinueSure_ can enqueue
			// it later.
			AddRequestBGM( "JINGLE_gameover" );

            Director.TransitionBase.WakeUpFlag = true;
            State.Push(StateBGMLoader);
        }
        else
        {
            State.Pull();
        }

        return result;
    }

    private StateStack.Result StateSELoader_()
    {
        // Queues the fixed set of battle sound effects and pushes StateSELoader to load them. On
        // the next pass, after that loader is pulled, this state pulls itself.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            string[] rawSE = {
                "SE_battlestart",
                "SE_throw_ready",
                "SE_throw_maximum",
                "SE_throw_release",
                "SE_ballset",
                "SE_leaderskill",
                "SE_chain",
                "SE_itemget",
                "SE_item_invincible",
                "SE_item_growth",

                "SE_drop",
                "SE_challenge_clear",

                "SE_pause",
                "SE_wave_change",
                "SE_wave_side",
                "SE_bossalart",
                "SE_recovery01",
                "SE_continue",
            };

            foreach (string name in rawSE)
            {
                AddRequestSE(name);
            }

            State.Push(StateSELoader);
        }
        else
        {
            State.Pull();
        }

        return result;
    }

    protected StateStack.Result StateMonsterLoader_()
    {
        // Builds the list of unit models for the battle, pushes StateMonsterLoader to load it, and
        // on the pass after it returns moves the loaded prefabs into the asset pool.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            GameData g = Director.GameData;
            StartMissionResponse r = g.MissionData;
            Monster[] party = r.PartyMonsters;
            Enemy[][] enemies = r.EnemyMonsters;

            RegexOptions rOpt = RegexOptions.None;
            // The pattern is not anchored, so IsMatch accepts any effect type that contains a
            // match, such as "L1234_5_r6".
            Regex reLeaderSkill = new Regex(@"L\d{4}_\d_r\d", rOpt);

            // The request list is cleared first so that units from an earlier request are not
            // loaded again. The defence model is always the first entry.
            _requestUnits.Clear();
            AddRequestUnit("M9800_0_r0"); // This is defence.

            // One flag per element 0 to 5. Element 0 starts set, so its counter model is always
            // requested.
            int[] elemNames = new int[6] { 1, 0, 0, 0, 0, 0 };
            for (int i = 0; i < party.Length; ++i)
            {
                Monster m = party[i];
                AddRequestUnit(m.MonsterModelId);

                // Element values are folded into 0 to 5 with a modulo. For example, party elements
                // 2 and 8 both set slot 2, and together with slot 0 they request M0000_0_r0 and
                // M0000_2_r0.
                elemNames[m.Element % 6] = 1;

                if (!string.IsNullOrEmpty(m.LeaderSkillEffectType) && reLeaderSkill.IsMatch(m.LeaderSkillEffectType))
                {
                    // This effect type does not request itself. It requests its five variants _1
                    // to _5 instead.
                    if (m.LeaderSkillEffectType == "L1100_0_r0")
                    {
                        AddRequestUnit("L1100_1_r0");
                        AddRequestUnit("L1100_2_r0");
                        AddRequestUnit("L1100_3_r0");
                        AddRequestUnit("L1100_4_r0");
                        AddRequestUnit("L1100_5_r0");
                    }
                    else
                    {
                        AddRequestUnit(m.LeaderSkillEffectType);
                    }
                }
            }

            for (int i = 0; i < elemNames.Length; ++i)
            {
                if (elemNames[i] > 0)
                {
                    AddRequestUnit(string.Format("M0000_{0}_r0", i)); // Counter.
                }
            }

            for (int wave = 0; wave < enemies.Length; ++wave)
            {
                for (int index = 0; index < enemies[wave].Length; ++index)
                {
                    Enemy e = enemies[wave][index];
                    AddRequestUnit(e.MonsterModelId);
                    // _treasureExists is kept for after the load, when it decides whether the
                    // treasure tutorial is loaded.
                    if (e.EnemyType == gv.EnemyType.Treasure)
                    {
                        _treasureExists = true;
                    }
                }
            }

            State.Push(StateMonsterLoader);
        }
        else
        {
            // The pool's monster prefabs are replaced by the freshly cached units, and CachedUnits
            // is then emptied so the same list is not added twice.
            _assetsPool.MonsterPrefabs.Clear();
            _assetsPool.MonsterPrefabs.AddRange(CachedUnits);
            CachedUnits.Clear();

            State.Pull();

            // The tutorial loader is pushed after this state has pulled itself. It runs on top of
            // the state that was below this loader, and only until the treasure tutorial flag has
            // been set.
            if (_treasureExists && !Director.GameData.TutorialFlagAt(gv.TutorialStep.Treasure))
            {
                State.Push(StateTutorialLoader);
            }
        }

        return result;
    }

    protected StateStack.Result StateMonsterSnatch_()
    {
        // Asks the server for a test monster for each party member, then for one enemy, one
        // request at a time.
        StateStack.Result result = StateStack.Result.Yield;
        GameData g = Director.GameData;
        StartMissionResponse r = g.MissionData;
        Monster[] party = r.PartyMonsters;
        Enemy[][] enemies = r.EnemyMonsters;

        if (State.Begin)
        {
            // If server don't have the monster that been loaded, the game should crash at some places.
            _testMonsterWaves = 0;
            _testMonsterIndex = 0;
        }

        if (State.Phase == 0)
        {
            // When the index has passed the last party member, the index is reset and phase 10
            // takes over. An empty party goes straight to phase 10.
            if (_testMonsterIndex >= party.Length)
            {
                _testMonsterIndex = 0;
                State.Phase = 10;
            }
            else
            {
                // Phase 1 is set before the coroutine starts, so later passes wait instead of
                // sending another request. The callback picks 2 on success and 9 on failure.
                State.Phase = 1;
                StartCoroutine(CoroutineGetTestMonster_(
                    party[_testMonsterIndex].MonsterModelId, party[_testMonsterIndex].Level,
                    (error) =>
                    {
                        State.Phase = (error == ErrorCode.Error_None) ? 2 : 9;
                    }
                ));
            }
        }
        else if (State.Phase == 1) // Waiting for request done.
        {
        }
        else if (State.Phase == 2)
        {
            // Only a success moves on to the next party member. Failure phase 9 resets to phase 0
            // with the same index, so that member is asked for again.
            _testMonsterIndex++;
            State.Phase = 0;
        }
        else if (State.Phase == 9) // Failed to get test monster.
        {
            State.Phase = 0;
        }
        else if (State.Phase == 10)
        {
            State.Phase = 11;
            // The enemy request uses wave _testMonsterWaves and index _testMonsterIndex, which are
            // both 0 at this point.
            StartCoroutine(CoroutineGetTestMonster_(
                enemies[_testMonsterWaves][_testMonsterIndex].MonsterModelId, enemies[_testMonsterWaves][_testMonsterIndex].Level,
                (error) =>
                {
                    State.Phase = (error == ErrorCode.Error_None) ? 12 : 19;
                }
            ));
        }
        else if (State.Phase == 11) // Waiting for request done.
        {
        }
        else if (State.Phase == 12)
        {
        }
        else if (State.Phase == 19) // Failed to get test monster.
        {
        }

        // The state is pulled once the enemy check has ended, well (12) or not (19).
        if (State.Phase == 12 || State.Phase == 19)
        {
            State.Pull();
        }

        return result;
    }

    protected StateStack.Result StateBattleLoader_()
    {
        // Loads the curtain assets into _battleCache and builds the opening and closing curtain
        // effects from them.
        StateStack.Result result = StateStack.Result.Yield;

        ResourceCache cache = _battleCache;
        if (State.Phase == 0)
        {
            string[] singleCache = { "ui_curtain" };
            List<GameData.AssetInfo> assets = Director.GameData.CollectAssetInfoWithStrings(singleCache);
            // With no matching asset info there is nothing to download, and phase 2 builds the
            // curtains from what is already present.
            if (assets.Count > 0)
            {
                State.Phase = 1;

                // The load callback sets phase 2 on success and phase 9 on failure, so phase 1
                // only waits.
                cache.RequestAssetBundle(assets, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No,
                    delegate(bool success)
                    {
                        if (success)
                        {
                            State.Phase = 2;
                            GameHelper.Log("Curtain load success.");
                        }
                        else
                        {
                            State.Phase = 9;
                            GameHelper.Log("Curtain load failure.");
                        }
                    }
                );
            }
            else
            {
                State.Phase = 2;
            }
        }
        else if (State.Phase == 1) // Wait for loading.
        {
            // cache.Update is called on each pass while the bundle request is still out.
            cache.Update();

        }
        else if (State.Phase == 2)
        {
            _assetsPool.Refresh(cache);

            // _curtainOp and _curtainEd are built here. StatePreOpen_, StateOpening_,
            // StateCloseInit_ and StateCloseMain_ use them, so this phase must run before those
            // states.
            _curtainOp = SojournSSA.Factory(_assetsPool, "sef_loading_start", null, true);
            _curtainEd = SojournSSA.Factory(_assetsPool, "sef_loading_end", null, true);

            _curtainOp.transform.localScale = new Vector3(_uiScale, _uiScale, 1F);
            _curtainEd.transform.localScale = new Vector3(_uiScale, _uiScale, 1F);
            _curtainOp.PlayTimes = 1;
            _curtainEd.PlayTimes = 1;
            _curtainOp.Layer = GameHelper.UILayer;
            _curtainEd.Layer = GameHelper.UILayer;
            // The opening curtain uses the UserSetting render mode with render queue 3001, while
            // the closing curtain uses overlay mode. Both start inactive until their states switch
            // them on.
            _curtainOp.RenderMode = OneShotSSA.RenderModes.UserSetting;
            _curtainOp.RenderQ = 3001;
            _curtainEd.RenderMode = OneShotSSA.RenderModes.Overlay;
            _curtainOp.SetActive(false);
            _curtainEd.SetActive(false);

            State.Phase++;
        }
        else if (State.Phase == 3)
        {
            State.Pull();
        }
        else if (State.Phase == 9)
        {
            // The phase goes back to 0 before the error state is pushed, so the bundle is
            // requested again once StateConnectionError has been pulled.
            State.Phase = 0;

            SetServerError(ErrorCode.Error_File_Not_Found);

            State.Push(StateConnectionError);
        }

        return result;
    }

    private StateStack.Result StatePreOpen_()
    {
        // Prepares the opening: on Begin it shows the curtain, and on the next pass it activates
        // the stage, freezes the curtain animation and shows the tips, then pulls itself.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            _camera.ApplyPreOpenMode();

            _curtainOp.SetActive(true);
            
            return result;
        }

        StageObject.SetActive(true);
        Script_SpriteStudio_PartsRoot bg = _curtainOp.SSRoot;
        bg.AnimationPause(true);

        _goUITips.SetActive(true);

        State.Pull();

        return result;
    }

    private StateStack.Result StateOpening_()
    {
        // Starts the curtain that StatePreOpen_ froze and pulls itself once the animation stops
        // playing, so StatePreOpen_ must run first.
        StateStack.Result result = StateStack.Result.Yield;

        Script_SpriteStudio_PartsRoot bg = _curtainOp.SSRoot;
        if (State.Begin)
        {
            _camera.ApplyOpeningMode();

            _goUITips.SetActive(false);

            Director.SoundManager.Play("se_battlestart");
            bg.AnimationPause(false);
            return result;
        }

        // AnimationCheckPlay is polled on each pass. The curtain is hidden and the state pulled on
        // the first pass where it reports false.
        if (!bg.AnimationCheckPlay())
        {
            _curtainOp.SetActive(false);
            State.Pull();
        }

        return result;
    }

    private StateStack.Result StateCloseInit_()
    {
        // Shows the closing curtain frozen, then pulls itself and pushes a 0.75 second wait. That
        // wait runs before the state that was below, such as StateCloseMain_.
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            _camera.ApplyPreCloseMode();

            _curtainEd.SetActive(true);

            return result;
        }

        Script_SpriteStudio_PartsRoot bg = _curtainEd.SSRoot;
        bg.AnimationPause(true);

        State.Pull();

        PushStateWaitForDeltaSeconds(0.5f * 1.5f);

        return result;
    }

    private StateStack.Result StateCloseMain_()
    {
        StateStack.Result result = StateStack.Result.Yield;

        // Unfreezes the closing curtain and, once its animation has stopped, pushes the transition
        // to QuestMenu. This state does not pull itself.
        Script_SpriteStudio_PartsRoot bg = _curtainEd.SSRoot;
        if (State.Begin)
        {
            _camera.ApplyClosingMode();

            bg.AnimationPause(false);

            return result;
        }

        if (!bg.AnimationCheckPlay())
        {
            PushStateTransition("QuestMenu");
        }

        return result;
    }

    //--- coroutines ---

    private IEnumerator CoroutineContinue_(System.Action<ErrorCode> callback)
    {
        // The error is cleared before the request so that an old error does not count as this
        // request's result.
        ClearServerError(true);
        RequestHelper.continueMission(this);

        // The wait ends when onContinueMission sets _continueDone. A failure reply sets a server
        // error, not this flag, so the predicate alone does not end on failure.
        _continueDone = false;
        yield return StartCoroutine(CoroutineTimeOut(() => !_continueDone));

        // The callback gets _lastServerError. StateContinueLoop_ treats Error_None as success and
        // anything else as failure.
        callback(_lastServerError);

        yield break;
    }

    private IEnumerator CoroutineGetContinueItem_(System.Action<ErrorCode> callback)
    {
        ClearServerError(true);
        _getItemDone = false;
        // Item "4" is the drink that StateContinueLoop_ shows as itemName_4. onGetItem stores its
        // count in _continueItemCount and sets _getItemDone.
        RequestHelper.getItem(this, "4");

        yield return StartCoroutine(CoroutineTimeOut(() => !_getItemDone));
        callback(_lastServerError);

        yield break;
    }

    private IEnumerator CoroutineEndMission_(System.Action<ErrorCode> callback)
    {
        // Completes the battle report with the stage data and the controller state, then sends it
        // as end_raid for a raid fight and as end_mission otherwise.
        GameData g = Director.GameData;
        BattleReport report = g.MissionReport;
        report.SetStageInfo(g.MissionData.StageData, _controller);

        g.DumpMissionReport();

        ClearServerError(true);
        if (g.MissionData is StartRaidResponse)
        {
            // A raid fight reports the same result with the damage done to the raid boss.
            EndMissionRequest.Result s = report.StageInfo;
            // The damage sent is the raid boss unit's HpMax minus its current Hp. For example,
            // HpMax 10000 and Hp 6500 send 3500. The unit is the first enemy unit with IsRaid set.
            PLBtlUnit boss = _controller.EnemyUnits.Find(item => item.IsRaid);
            RequestHelper.endRaid(this, g.RaidData.RaidID, boss.HpMax - boss.Hp, new EndRaidRequest.Result { AreaId = s.AreaId, StageId = s.StageId,
                    FriendId = s.FriendId, Turn = s.Turn, Coin = s.Coin, BigCoin = s.BigCoin, MaxCombo = s.MaxCombo, ComboCount = s.ComboCount, ChainCount = s.ChainCount },
                report.Waves.ConvertAll(w => new EndRaidRequest.Wave { WaveGroupId = w.WaveGroupId, Index = w.Index }),
                report.Items.ConvertAll(i => new EndRaidRequest.Item { ItemId = i.ItemId }),
                report.Enemies.ConvertAll(e => new EndRaidRequest.KillEnemy { EnemyId = e.EnemyId, WaveGroupId = e.WaveGroupId, WaveIndex = e.WaveIndex,
                    PopIndex = e.PopIndex, EnemyType = e.EnemyType, DropType = e.DropType, Damage = e.Damage, KillNum = e.KillNum, Kill = e.Kill,
                    KillSkill = e.KillSkill, KillWeak = e.KillWeak, KillAssistant = e.KillAssistant, KillBigMonster = e.KillBigMonster }));
        }
        else
        {
            RequestHelper.endMission(this, report.StageInfo, report.Waves, report.Items, report.Enemies);
        }

        // onEndMission and onEndRaid both set _missionDone, so the same wait covers both requests.
        yield return StartCoroutine(CoroutineTimeOut(() => !_missionDone));
        callback(_lastServerError);

        yield break;
    }

    private IEnumerator CoroutineGetTestMonster_(string modelId, long level, System.Action<ErrorCode> callback)
    {
        // _testMonster is emptied first so that a reply to an earlier request does not end this
        // wait at once.
        _testMonster = null;
        ClearServerError(true);
        RequestHelper.getTestMonster(this, modelId, level);

        yield return StartCoroutine(CoroutineTimeOut(() =>
        {
            bool error = true;
            // The wait goes on while no monster has arrived and no server error has been
            // recorded. ClearServerError above makes sure an old error does not end the wait early.
            return _testMonster == null && IsServerError() != error;
        }));
        callback(_lastServerError);

        yield break;
    }

    //--- inherits ---

    public void onContinueMission(ContinueMissionResponse response)
    {
        // Called with the reply to continueMission. Setting _continueDone ends the wait in
        // CoroutineContinue_.
        GameHelper.Log("Continue success.");
        _continueDone = true;
    }

    public void onContinueMissionFailed(int errorCode)
    {
        GameHelper.Log("Continue failed(" + errorCode + ").");
        // The raw code is cast to ErrorCode and recorded, and GetErrorDealing later turns it into
        // Retry, Warning or Reboot handling.
        SetServerError((ErrorCode)errorCode);
    }

    public void onEndMission(EndMissionResponse response)
    {
        GameHelper.Log("End mission success.");

        // Outside the tutorial, when the party has an assistant unit, the friend record in the
        // response is overwritten with that unit's current monster data.
        PLBtlUnit assistant = PartyUnits.Find(item => item.IsAssistant);
        if (!Director.GameData.IsTutorial && assistant != null)
        {
            Monster m = assistant.MonsterData;
            OtherUser f = response.Friend;

            f.LeaderId = m.Id;
            f.LeaderMonsterId = m.MonsterId;
            f.LeaderMonsterModelId = m.MonsterModelId;
            f.LeaderType = m.Type;
            f.LeaderName = m.Name;
            f.LeaderTribe = m.Tribe;
            f.LeaderLevel = m.Level;
            f.LeaderMaxLevel = m.MaxLevel;
            f.LeaderExperience = m.Experience;
            f.LeaderNextExperience = m.NextExperience;
            f.LeaderExperienceRate = m.ExperienceRate;
            f.LeaderHp = m.Hp;
            f.LeaderHpAddition = m.HpAddition;
            f.LeaderAttack = m.Attack;
            f.LeaderAttackAddition = m.AttackAddition;
            f.LeaderDefence = m.Defence;
            f.LeaderDefenceAddition = m.DefenceAddition;
            f.LeaderPowerUpCount = m.PowerUpCount;
            f.LeaderSkillUpCount = m.SkillUpCount;
            f.LeaderElement = m.Element;
            f.LeaderRarity = m.Rarity;
            f.LeaderCost = m.Cost;
            f.LeaderGear = m.Gear;
            f.TapSkillId = m.TapSkillId;
            f.TapSkillName = m.TapSkillName;
            f.TapSkillType = m.TapSkillType;
            f.TapSkillDescription = m.TapSkillDescription;
            f.AiSkillId = m.AiSkillId;
            f.AiSkillName = m.AiSkillName;
            f.AiSkillType = m.AiSkillType;
            f.AiSkillDescription = m.AiSkillDescription;
            f.LeaderSkillId = m.LeaderSkillId;
            f.LeaderSkillName = m.LeaderSkillName;
            f.LeaderSkillDescription = m.LeaderSkillDescription;
            f.LeaderSkillEffectType = m.LeaderSkillEffectType;
            f.LeaderSkillEffectType2 = m.LeaderSkillEffectType2;
            f.LeaderSkillEffectType3 = m.LeaderSkillEffectType3;
            f.LeaderSkillEffectValue = m.LeaderSkillEffectValue;
            f.LeaderSellPrice = m.SellPrice;
            f.LeaderMaterialExperience = m.MaterialExperience;
            f.LibraryIndex = m.LibraryIndex;
        }

        // The response is stored before _missionDone is set, so whatever the wait lets through
        // next finds MissionResult already filled.
        Director.GameData.MissionResult = response;
        _missionDone = true;
    }

    public void onEndMissionFailed(int errorCode)
    {
        GameHelper.Log("End mission failed(" + errorCode + ").");
        SetServerError((ErrorCode)errorCode);
    }

    public void onEndRaid(EndRaidResponse response)
    {
        GameHelper.Log("End raid success.");
        _missionDone = true;
    }

    public void onEndRaidFailed(int errorCode)
    {
        GameHelper.Log("End raid failed(" + errorCode + ").");
        SetServerError((ErrorCode)errorCode);
    }

    public void onGetTestMonster(GetTestMonsterResponse response)
    {
        GameHelper.Log("Get test monster success.");
        // Storing the response ends the wait in CoroutineGetTestMonster_, whose predicate checks
        // _testMonster for null.
        _testMonster = response;
    }

    public void onGetTestMonsterFailed(int errorCode)
    {
        GameHelper.Log("Get test monster failed(" + errorCode + ").");
        SetServerError((ErrorCode)errorCode);
    }


    public void onGetItem(Item result)
    {
        // Count is cast to int for _continueItemCount, which phase 20 compares with zero to decide
        // on the drink offer.
        _getItemDone = true;
        _continueItemCount = (int)result.Count;
    }


    private void OnYesClick()
    {
        GameHelper.Log("Yes clicked.");
    }

    private void OnNoClick()
    {
        GameHelper.Log("No clicked.");
    }

    private void OnDelClick()
    {
        // Closing the shop deactivates its GameObject, and that is what StateContinueShop_ phase 1
        // waits for.
        _gemShop.gameObject.SetActive(false);
    }

    private StateStack.Result StateAutoBattle_()
    {
        // One auto-battle step: it probes around the ball, then swaps in StatePull_ when the
        // search reports back.
        StateStack.Result result = StateStack.Result.Yield;

        if(State.Phase == 0)
        {
            // AutoBattleSearch writes its result to _isTapClicked and then calls back with true,
            // which moves on to Phase 2. It runs to its end inside StartCoroutine, so Phase 1 is
            // set first, or it would overwrite the callback's Phase 2.
            State.Phase = 1;
            StartCoroutine(AutoBattleSearch( (b) => { //After search
                if( b ){
                    State.Phase = 2;
                }
            }));
            // The power gauge gets a touch that begins at the gauge's own position, right after
            // the search has been started.
            _powerGauge.ApplyTouchBegin(_powerGauge.gameObject.transform.position);
        }
        else if(State.Phase == 1){
            //Wait search return
        }
        else if( State.Phase == 2){
            // Swapping replaces this state with StatePull_ instead of stacking it, so the auto
            // step does not run again until it is pushed once more.
            _stateStack.Swap(StatePull_);
        }
        return result;
    }


    IEnumerator AutoBattleSearch(System.Action<bool> callback){
        RaycastHit2D hitResult;

        // The ball is made only when it is thrown, so before the throw there is nothing to probe
        // around and the search is done at once.
        if (_ball == null)
        {
            callback(true);
            yield break;
        }

        // The probe points lie 30 * _uiScale away diagonally (up-right, down-right and down-left)
        // around the ball, plus the ball's centre. With _uiScale 2 the offset is 60. The loop
        // reads only the first three points.
        Vector2[] position = new Vector2[] { new Vector2(_ball.transform.position.x+(_uiScale * 30),
                                                         _ball.transform.position.y+(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x+(_uiScale * 30),
                                                         _ball.transform.position.y-(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x-(_uiScale * 30),
                                                         _ball.transform.position.y-(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x,_ball.transform.position.y) };
        RegexOptions rOpt = RegexOptions.None;
        // With no selected unit the probe looks for party objects. Otherwise it looks for enemy
        // objects.
        bool range = _selectedUnit == null ? true : false;

        AutoSearchData ash = new AutoSearchData();
        ash.naviCharFlg = false;
        ash.naviItemFlg = true;
        ash.whatObj = 0;
        ash.breakFlg = false;
        ash.hitPosition = new Vector3(0,0,0);
        ash.hitRect = 0;
        ash.hitTapSkill = false;

        bool enemyHit = false;

        //We check are there near enemies?
        for (int aaa = 0; aaa < 3; aaa++ )
        {
            // Each ray is cast upward from its probe point, with a length of _uiScale, on
            // GameHelper.RaycastLayerMask.
            hitResult = Physics2D.Raycast(position[aaa], Vector2.up, _uiScale, GameHelper.RaycastLayerMask);
            if( !range )
            {
                // A hit counts when its collider's grandparent is named with "Enemy" at the start
                // and is not "Counter". The grandparent's name decides the side.
                if( hitResult.collider != null && hitResult.collider.transform.parent.parent.name != "Counter" )
                {
                    Regex reEnemy = new Regex(@"^Enemy", rOpt);
                    if( reEnemy.IsMatch((hitResult.collider.transform.parent.parent).name) )
                    {
                        // Any matching hit sets enemyHit. SkillGapField only decides whether the
                        // remaining probe points are skipped.
                        if( SkillGapField(position[0],hitResult.transform.position) )
                        {
                            enemyHit = true;
                            break;
                        }
                        enemyHit = true;
                    }
                }
            }
            else
            {
                if( hitResult.collider != null )
                {
                    Regex reParty = new Regex(@"^Party", rOpt);
                    if( reParty.IsMatch((hitResult.collider.transform.parent.parent).name))
                    {
                        if( SkillGapField(position[0],hitResult.transform.position) )
                        {
                            enemyHit = true;
                            break;
                        }
                        enemyHit = true;
                    }
                }
            }
        }
        // The search always reports true, so StateAutoBattle_ always moves on to phase 2. The
        // result itself travels in _isTapClicked.
        _isTapClicked = enemyHit;
        callback(true);
        yield break;
    }


    private void AutoTapSkill()
    {
        // Does nothing outside auto battle mode.
        if( !_isAutoBattle )
        {
            return;
        }

        RegexOptions rOpt = RegexOptions.None;

        bool range = _selectedUnit == null ? true : false;
        // Uses the same probe points as AutoBattleSearch but reads _ball without a null check, so
        // _ball must be set when auto battle is on.
        Vector2[] position = new Vector2[] { new Vector2(_ball.transform.position.x+(_uiScale * 30),
                                                         _ball.transform.position.y+(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x+(_uiScale * 30),
                                                         _ball.transform.position.y-(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x-(_uiScale * 30),
                                                         _ball.transform.position.y-(_uiScale * 30)),
                                             new Vector2(_ball.transform.position.x,_ball.transform.position.y) };
        AutoSearchData ash = new AutoSearchData();
        ash.naviCharFlg = false;
        ash.naviItemFlg = true;
        ash.whatObj = 0;
        ash.breakFlg = false;
        ash.hitPosition = new Vector3(0,0,0);
        ash.hitRect = 0;
        ash.hitTapSkill = false;

        bool enemyHit = false;

        //We check are there near enemies?
        for (int aaa = 0; aaa < 3; aaa++ )
        {
            RaycastHit2D hitResult = Physics2D.Raycast(position[aaa], Vector2.up,_uiScale, GameHelper.RaycastLayerMask);
            if( !range )
            {
                if( hitResult.collider != null )
                {
                    Regex reEnemy = new Regex(@"^Enemy", rOpt);
                    if( reEnemy.IsMatch((hitResult.collider.transform.parent.parent).name) )
                    {
                        if( SkillGapField(position[0],hitResult.transform.position) )
                        {
                            // Here a match that passes SkillGapField returns at once, and
                            // _isTapClicked keeps its earlier value.
                            return;
                        }
                        enemyHit = true;
                    }
                }
            }
            else
            {
                if( hitResult.collider != null )
                {
                    Regex reParty = new Regex(@"^Party", rOpt);
                    if( reParty.IsMatch((hitResult.collider.transform.parent.parent).name))
                    {
                        if( SkillGapField(position[0],hitResult.transform.position) )
                        {
                            return;
                        }
                        enemyHit = true;
                    }
                }
            }
        }
        // Reached only when no hit passed SkillGapField. It records whether any matching hit was
        // found at all.
        _isTapClicked = enemyHit;

    }
}
