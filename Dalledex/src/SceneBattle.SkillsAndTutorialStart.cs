/*
 * Handles three jobs for the battle scene: tap-skill hit colliders, leader-skill presentations and
 * the scripted throwing tutorial. Hit colliders are copies of a template object taken from a
 * unit's alias table. They are placed at each unit's center locator and scaled against their
 * parent, and every old copy is destroyed before a new set is made. The three leader-skill states
 * share one phase machine: it queries the controller once per timing (stage, wave, turn), shows at
 * most two results, then resets the continued-skill display and pulls itself off the state stack.
 * The tutorial begins in StateTutorialInit_, which arranges units from the saved progress and sets
 * _tutorialPhase. StateTutorialRoot_ maps that phase to a step state, and the 01 and 02 steps
 * repeat a guided pull until the release matches the scripted force.
 */
using UnityEngine;
using Dalledex.Network;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;

using Dalledex.Engine;
using Dalledex.Battle;

public partial class SceneBattle : SceneDalledexBase,
	ContinueMissionListener.IEventListener,
	EndMissionListener.IEventListener,
	GetTestMonsterListener.IEventListener,
	TutorialListener.IEventListener,
	Dalledex.Network.DB.IGetItemListener
{

        	/// <summary>
        	/// Rebuilds the tap-skill colliders: each unit whose GameObject name starts with
        	/// "Enemy" or "Party" gets one child named "AutoCollider", turned 180 degrees on Y when
        	/// the unit is flipped.
        	/// </summary>
        	void SetTapSkillAutoCollider(){
	            //全てのAutoColliderオブジェクトを削除してから生成する
				RegexOptions option = new RegexOptions();
				// Clearing first keeps a repeated call from stacking a second collider under a
				// unit that already has one.
				DeleateCollider();

				GameObjects goMap = GameHelper.CollectGameObjects(_goUnits);
				Regex reg = new Regex("^AutoCollider$", option);
				goMap = GameHelper.CollectGameObjects(_goUnits);
				List<GameObject> targetList = goMap.FindAll( item => reg.IsMatch(item.name));

				//Enemy全てにAutoColliderを付ける
				reg = new Regex("^Enemy", option);
				targetList = goMap.FindAll( item => reg.IsMatch(item.name));
				foreach (GameObject eTarget in targetList)
				{
					float angle = eTarget.transform.GetComponent<PLBtlUnit>().IsFlipped ? 180f : 0f;
					// The spawn point is the unit's "Locator/Center_flat" child, so every unit
					// matched by the name pattern needs that child path.
					GameObject goHitCollider = Instantiate(GetAutoCollider(), eTarget.transform.FindChild("Locator/Center_flat").position, Quaternion.Euler(0f, angle, 0f)) as GameObject;
					goHitCollider.name="AutoCollider";
									
					goHitCollider.transform.parent = eTarget.transform;
					// Dividing by the parent's Y scale cancels a uniform parent scale: a template
					// scale of 1 under a unit scaled 2 gives a local scale of 0.5, so the
					// collider's world size stays 1.
					goHitCollider.transform.localScale = GetAutoCollider().transform.localScale / eTarget.transform.localScale.y;
				}

				//Party全てにAutoColliderを付ける
				reg = new Regex("^Party", option);
				targetList = goMap.FindAll( item => reg.IsMatch(item.name));
				foreach (GameObject pTarget in targetList) {
					float angle = pTarget.transform.GetComponent<PLBtlUnit>().IsFlipped ? 180f : 0f;
					GameObject goHitCollider = Instantiate(GetAutoCollider(), pTarget.transform.FindChild("Locator/Center_flat").position, Quaternion.Euler(0f, angle, 0f)) as GameObject;
					goHitCollider.name="AutoCollider";
					
					goHitCollider.transform.parent = pTarget.transform;
					// Party colliders cancel the parent scale the same way, so their world
					// size stays the prefab size.
					goHitCollider.transform.localScale = GetAutoCollider().transform.localScale / pTarget.transform.localScale.y;
				}	
        	}
    
		/// <summary>
		/// Returns true when a field-layer collider lies between the ball and the hit object. It
		/// casts five rays toward hitObjPos: one from each corner of a 1 by 1 square centred on the
		/// ball, and one from the ball itself.
		/// </summary>
		bool SkillGapField(Vector2 ballPos, Vector3 hitObjPos) {
		int iJudgeValue = 0; //%

		Vector2 gapBallPB = ballPos - new Vector2(hitObjPos.x, hitObjPos.y);
		// With iJudgeValue at 0 this offset is zero, so the probes sit exactly at ballPos ±0.5 on
		// each axis and at ballPos.
		Vector2 gapBallPBRatio = gapBallPB * iJudgeValue;

		Vector2[] posChecks = new Vector2[5] {
			new Vector2(ballPos.x + 0.5f + gapBallPBRatio.x, ballPos.y + 0.5f + gapBallPBRatio.y), //Right Upper
			new Vector2(ballPos.x - 0.5f + gapBallPBRatio.x, ballPos.y + 0.5f + gapBallPBRatio.y),  //Left Upper
			new Vector2(ballPos.x - 0.5f + gapBallPBRatio.x, ballPos.y - 0.5f + gapBallPBRatio.y),   //Left Under
			new Vector2(ballPos.x + 0.5f + gapBallPBRatio.x, ballPos.y - 0.5f + gapBallPBRatio.y), //Right Under
			new Vector2(ballPos.x + gapBallPBRatio.x, ballPos.y + gapBallPBRatio.y) //Center
		};

		for (int i = 0; i < 5; i++) {
			Vector2 posCenter = (Vector2)hitObjPos;

			Vector2 dir = posCenter - posChecks[i];
			// Each ray is only as long as the distance to the target centre, so a field collider
			// behind the target does not count.
			bool bCheck = Physics2D.Raycast(posChecks[i], dir.normalized, dir.magnitude, GameHelper.FieldLayerMask).collider != null;
			// Returns on the first blocked ray; true needs one hit, while false needs all five
			// rays clear.
			if (bCheck == true) {
				return true;
			}
		}

		return false;
	}

        	/// <summary>
        	/// Chooses the template for tap-skill colliders. It reads the "Auto_Collider" alias
        	/// from the selected unit, or from _autoCollider when no unit is selected, and falls
        	/// back to TapSkillHitCollider when the alias is absent.
        	/// </summary>
        	GameObject GetAutoCollider(){
	            /** フィールドにある当たり判定用オブジェクト名。 */
	            const string AutoHitObjName = "Auto_Collider";
	            if(_selectedUnit ==null) {
		           var aliases = _autoCollider.Aliases.GetTable();
		           UnityEngine.Object goColObj = null;
		           if(aliases.TryGetValue(AutoHitObjName, out goColObj)){
			        	// The 'as' cast yields null when the aliased object is not a GameObject,
			        	// and that null is returned as-is without the fallback.
			        	return goColObj as GameObject;
		           }
					return TapSkillHitCollider;
	            }else  {
		           var aliases = _selectedUnit.Aliases.GetTable();
		           UnityEngine.Object goColObj = null;
		           if(aliases.TryGetValue(AutoHitObjName, out goColObj)){
			            return goColObj as GameObject;
		           }
					return TapSkillHitCollider;
	            }
        	}
        
	    /// <summary>
	    /// Destroys every object named exactly "AutoCollider" found under _goUnits, leaving each
	    /// unit without a tap-skill collider until SetTapSkillAutoCollider runs again.
	    /// </summary>
	    void DeleateCollider(){
			RegexOptions option = new RegexOptions();
			GameObjects goMap = GameHelper.CollectGameObjects(_goUnits);
			Regex reg = new Regex("^AutoCollider$", option);
			List<GameObject> targetList = goMap.FindAll( item => reg.IsMatch(item.name));
 			foreach (GameObject obj in targetList)
			{
					Destroy(obj);
			}
	    }
	
		/// <summary>
		/// Leader-skill presentation for the stage timing. State.Phase steps 0 to 3, with two
		/// phases for each of the first two results. Phases jump by 10 when a result is missing, so
		/// control falls through to the cleanup at the end.
		/// </summary>
		StateStack.Result StateOnceSkill_()
		{
			// The tutorial never shows leader skills; the state removes itself and returns
			// Continue.
			if( _isTutorial == true ) {
				State.Pull();
				return StateStack.Result.Continue;
			}

			if( State.Begin == true )
			{
				// The result is kept in _leaderSkillResult so later calls of this state read it
				// across phases; a null result skips every phase.
				_leaderSkillResult = _controller.CheckLeaderSkillExecParam( BattleController.LeaderSkill.ExecTimings.Stage, null, 0, 0 );
				if( _leaderSkillResult != null ) {
					SetPartyIconState ("Home","Home" ,false );
				}

				// Every branch that pushes a wait returns Yield. The next phase runs on a later
				// call, after the wait.
				PushStateWaitForSeconds( 0.3f );
				return StateStack.Result.Yield;
			}
			else if( _leaderSkillResult == null )
			{
			}
			else if( State.Phase == 0 )
			{
				// 先頭なし
				if( _leaderSkillResult.Count < 1 ) {
					// Adding 10 moves Phase past every branch, so this call falls through to the
					// cleanup at the end of the method.
					State.Phase += 10;
				}
				// 先頭演出
				else {
					Director.SoundManager.Play( "SE_leaderskill", 1f );

					// Only the icon of the unit that fired the skill is set to "Select" while its
					// description and value are shown.
					SetPartyIconState( "Select", "Home", _leaderSkillResult[0].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[0].LeaderSkillDescription, _leaderSkillResult[0].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 1 )
			{
				// 全体バフ演出
				int i = 0;
				// Icon effects are staggered 0.15 s per target unit. Inside one unit, each of the
				// three effect types that returns true pushes that unit's next effect 0.15 s
				// later.
				foreach( PLBtlUnit unit in _leaderSkillResult[0].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType2, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType3, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				// The wait counts targets only: 4 targets give 4 × 0.15 + 0.3 = 0.9 s. The extra
				// 0.15 s steps inside one unit are not added here.
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}
			else if( State.Phase == 2 )
			{
				// A second result is optional; only indexes 0 and 1 are ever presented, so entries
				// after the second are not shown.
				if( _leaderSkillResult.Count < 2 ) {
					State.Phase += 10;
				}
				else
				{
					Director.SoundManager.Play( "SE_leaderskill", 1f );

					SetPartyIconState( "Select", "Home", _leaderSkillResult[1].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[1].LeaderSkillDescription, _leaderSkillResult[1].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 3 )
			{
				// 全体バフ演出
				int i = 0;
				foreach( PLBtlUnit unit in _leaderSkillResult[1].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType2, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType3, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}
			
			// リーダースキルの連続付与値をリセット
			SetContinuedLeaderSkill( true );
			
			// Reached from Phase 4, from a jump by 10, or from a null result. It returns Yield
			// rather than Continue.
			State.Pull();
			return StateStack.Result.Yield;
		}
	
		/// <summary>
		/// Same phase machine as StateOnceSkill_, but it queries the Wave timing. It walks the same
		/// phases, waits and cleanup.
		/// </summary>
		StateStack.Result StateWaveSkill_()
		{
			if( _isTutorial == true )
			{
				State.Pull();
				return StateStack.Result.Continue;
			}
			
			if( State.Begin == true )
			{
				// The stage result stored earlier in _leaderSkillResult is overwritten here, since
				// all three leader-skill states share that field.
				_leaderSkillResult = _controller.CheckLeaderSkillExecParam(  BattleController.LeaderSkill.ExecTimings.Wave, null, 0, 0 );
				if( _leaderSkillResult != null ){
					SetPartyIconState ("Home","Home" ,false );
				}

				PushStateWaitForSeconds( 0.3f );
				return StateStack.Result.Yield;
			}
			else if( _leaderSkillResult == null )
			{
			}
			else if( State.Phase == 0 )
			{
				// 先頭なし
				if( _leaderSkillResult.Count < 1 ) {
					State.Phase += 10;
				}
				// 先頭演出
				else {
					Director.SoundManager.Play( "SE_leaderskill", 1f );

					SetPartyIconState( "Select", "Home", _leaderSkillResult[0].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[0].LeaderSkillDescription, _leaderSkillResult[0].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 1 )
			{
				// 全体バフ演出
				int i = 0;
				foreach( PLBtlUnit unit in _leaderSkillResult[0].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType2, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType3, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				// Same timing rule as the stage state: one 0.15 s step per target plus 0.3 s.
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}					
			else if( State.Phase == 2 )
			{
				if( _leaderSkillResult.Count < 2 ) {
					State.Phase += 10;
				}
				else
				{
					Director.SoundManager.Play( "SE_leaderskill", 1f );
					
					SetPartyIconState( "Select", "Home", _leaderSkillResult[1].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[1].LeaderSkillDescription, _leaderSkillResult[1].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 3 )
			{
				// 全体バフ演出
				int i = 0;
				foreach( PLBtlUnit unit in _leaderSkillResult[1].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType2, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType3, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}
			
			// リーダースキルの連続付与値をリセット
			SetContinuedLeaderSkill( true );
			
			State.Pull();
			return StateStack.Result.Yield;
		}
	
		/// <summary>
		/// Same phase machine again, for the Turn timing; the icon reset, waits and cleanup are
		/// unchanged.
		/// </summary>
		StateStack.Result StateTurnSkill_()
		{
			if( _isTutorial == true )
			{
				State.Pull();
				return StateStack.Result.Continue;
			}
			
			if( State.Begin == true )
			{
				// The shared _leaderSkillResult is overwritten once each time this state begins.
				_leaderSkillResult = _controller.CheckLeaderSkillExecParam( BattleController.LeaderSkill.ExecTimings.Turn, null, 0, 0 );
				if( _leaderSkillResult != null ){
					SetPartyIconState ("Home","Home" ,false );
				}

				PushStateWaitForSeconds( 0.3f );
				return StateStack.Result.Yield;
			}
			else if( _leaderSkillResult == null )
			{
			}
			else if( State.Phase == 0 )
			{
				// 先頭なし
				if( _leaderSkillResult.Count < 1 ) {
					State.Phase += 10;
				}
				// 先頭演出
				else {
					Director.SoundManager.Play( "SE_leaderskill", 1f );

					SetPartyIconState( "Select", "Home", _leaderSkillResult[0].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[0].LeaderSkillDescription, _leaderSkillResult[0].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 1 )
			{
				// 全体バフ演出
				int i = 0;
				foreach( PLBtlUnit unit in _leaderSkillResult[0].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType2, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[0].LeaderSkillEffectType3, _leaderSkillResult[0].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}					
			else if( State.Phase == 2 )
			{
				if( _leaderSkillResult.Count < 2 ) {
					State.Phase += 10;
				}
				else
				{
					Director.SoundManager.Play( "SE_leaderskill", 1f );
					
					SetPartyIconState( "Select", "Home", _leaderSkillResult[1].ExecUnit.UnitIndex, false );
					_leaderSkillUI.ApplyEnterText( _leaderSkillResult[1].LeaderSkillDescription, _leaderSkillResult[1].LeaderSkillEffectValue );
					State.Phase += 1;
					PushStateWaitForSeconds( 0.5f );
					return StateStack.Result.Yield;
				}
			}
			else if( State.Phase == 3 )
			{
				// 全体バフ演出
				int i = 0;
				foreach( PLBtlUnit unit in _leaderSkillResult[1].TargetUnits )
				{
					float waitTime = i * 0.15f;
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType2, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					if( SetPartyIconLeaderSkillEffect( unit.UnitIndex, _leaderSkillResult[1].LeaderSkillEffectType3, _leaderSkillResult[1].LeaderSkillEffectValue, waitTime ) ) { waitTime += 0.15f; }
					i++;
				}
				
				// With 3 targets the wait is 3 × 0.15 + 0.3 = 0.75 s before the second-result
				// phase ends.
				float totalWaitTime = ( i * 0.15f ) + 0.3f;
				
				State.Phase ++;
				PushStateWaitForSeconds( totalWaitTime );
				return StateStack.Result.Yield;
			}
			
			// リーダースキルの連続付与値をリセット
			SetContinuedLeaderSkill( true );
			
			State.Pull();
			return StateStack.Result.Yield;
		}
		
		/// <summary>
		/// Passes the flag to the BattlePartyIcon of every unit in PartyUnits. Each unit's
		/// IconObject must carry that component.
		/// </summary>
		void SetContinuedLeaderSkill( bool _view )
		{
			foreach( PLBtlUnit unit in PartyUnits ) {
				BattlePartyIcon icon = unit.IconObject.GetComponent<BattlePartyIcon>();
				icon.SetContinuedLeaderSkill( _view );
			}
		}
	
		/// <summary>
		/// Drives the tutorial hand and tap marker. Both objects are created once from
		/// TutorialResource and reused on later calls.
		/// </summary>
		void SetTutorialFingerAnime_( string trigger ) {
		 	if(_tutorialFinger == null)
		     {
		         GameObject go = Director.TutorialResource.GetResource<GameObject>("TutorialFinger");
		         if(go != null)
		         {
		             _tutorialFinger = Instantiate(go) as GameObject;
		         }
		     }

		     if(_tutorialTap == null)
		     {
		         GameObject go = Director.TutorialResource.GetResource<GameObject>("TutorialTap");
		         if(go != null)
		         {
		             _tutorialTap = Instantiate(go) as GameObject;
		         }
		     }

		     // If either resource could not be loaded the call does nothing, so no trigger is
		     // sent.
		     if(_tutorialFinger == null)
		     {
		         return;
		     }

		     if(_tutorialTap == null)
		     {
		         return;
		     }

			// The tap marker is hidden on every call, and only "Tap00" shows it again.
			_tutorialTap.SetActive(false);
		    // "Pull00" and "Tap00" move the finger to a fixed spot. Any other trigger, such as
		    // "Idle", leaves it where it was.
		    if(trigger=="Pull00"){
		         _tutorialFinger.transform.position = new Vector3(-2.3f, 0f, 0f);
		    }else if(trigger=="Tap00"){
		        _tutorialFinger.transform.position = new Vector3(0f, -0.5f, 0f);
				_tutorialTap.transform.position = new Vector3(0f, 1f, 0f);
				_tutorialTap.SetActive(true);
		    }
		     
		    // The trigger is sent only when the finger object has an Animator.
		    Animator com = _tutorialFinger.GetComponent<Animator>();
		    if(com != null)
		    {
		        com.SetTrigger( trigger );
		    }
		}
	
	   /// <summary>
	   /// Creates the single tutorial collider from the given unit's "Auto_Collider" alias. The
	   /// previous one is always removed first, so at most one exists.
	   /// </summary>
	   void AttachTutorialCollider_( PLBtlUnit party,int index, bool isEnemy = true )
	    {
		    DetachTutorialCollider_();

		    // ゲームオブジェクトの当たり判定オブジェクト取得
		    string AutoHitObjName = "Auto_Collider";
		
		    var aliases = party.Aliases.GetTable();
		    // Without the alias the method returns after the detach, so no tutorial collider
		    // remains.
		    if( aliases.ContainsKey(AutoHitObjName) == false )
		    {
		        return;
		    }
		
		    UnityEngine.Object goColObj = aliases[AutoHitObjName];
			GameObject colObj =  Instantiate(goColObj) as GameObject;
			//set position
			if(isEnemy)
			{
				// For enemies, index is compared with PopId; for party units (isEnemy false), it
				// is compared with UnitIndex.
				PLBtlUnit targetUnit = EnemyUnits.Find( item => item.PopId == index);
				colObj.transform.position = targetUnit.transform.position;
			}else{
				PLBtlUnit targetUnit = PartyUnits.Find( item => item.UnitIndex == index);
				colObj.transform.position = targetUnit.transform.position;
			}
		    
		    // The copy is not parented to the unit, so it keeps the world position taken here even
		    // if the unit moves.
		    _tutorialCollider = colObj;
	    }
	
	   void DetachTutorialCollider_()
	    {
		    // Unity's Object bool conversion also treats an already destroyed collider as false.
		    if( _tutorialCollider )
		    {

			    GameObject.Destroy( _tutorialCollider );
					_tutorialCollider = null;
		    }
	    }
	
	    /// <summary>
	    /// Sets up a tutorial battle from the saved TutorialProgress. It pulls itself off the stack
	    /// before the setup, so it runs once.
	    /// </summary>
	    StateStack.Result StateTutorialInit_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			int level = 0;
			State.Pull();

			int progress = Director.GameData.TutorialProgress;
			// Progress 1 leaves the units and _tutorialPhase untouched and adds no level.
			if(progress == 1)
			{
				// do nothing
			}
			else if(progress == 2)
			{
				//2
				_tutorialPhase = 10;
				
				// level counts ApplyGetExpItem calls at the end: 5 here, 10 for progress 3, 15 for
				// progress 4 or more.
				level = 5;

				//敵倒す
				PLBtlUnit killUnit = EnemyUnits.Find( item => item.PopId == 1);
				if(killUnit != null) {
					// Setting Hp to 0 only when the enemy exists. The enemy with PopId 2 below is
					// used without that check.
					killUnit.Hp=0;
				}
				
				killUnit = EnemyUnits.Find( item => item.PopId == 2);
				killUnit.transform.position = new Vector3(20.0f,1.45f,0f);
				
				//味方配置
				_selectedUnit.Hp = _selectedUnit.Hp-1;
				_selectedUnit.IsActive = true;
				_selectedUnit.IsSpawned = true;
				_selectedUnit.KeyChain = false;
				_selectedUnit.ReqChain = false;
				_selectedUnit.CanChain = false;
				_selectedUnit.transform.position = new Vector3(18.5f,1.015f,0f);
				_selectedUnit.ApplyRequestSequence( PLObjUnit.SkillIdle );	

				// Reselects the same unit by index so the selection state matches its new
				// position.
				_selectedUnit = SelectAnyPartyUnit( _selectedUnit.UnitIndex, false );
				PushStateWaitForSeconds( 0.5f );
			}
			else if(progress == 3)
			{
				//3
				_tutorialPhase = 20;
				
				level = 10;

				// The HP bar of enemy PopId 10 is made visible and brought to full scale.
				PLBtlUnit revealUnit = EnemyUnits.Find( item => item.PopId == 10);
				revealUnit.LifeGauge.IsHpBarStop = false;
				revealUnit.LifeGauge.transform.localScale = Vector3.one;
			}else if(progress >= 4){
				//4
				_controller.WaveTurn = 1;
				_tutorialPhase = 24;
				
				level = 15;

				//味方配置
				_selectedUnit.Hp = _selectedUnit.Hp-1;
				_selectedUnit.IsActive = true;
				_selectedUnit.IsSpawned = true;
				_selectedUnit.KeyChain = false;
				_selectedUnit.ReqChain = false;
				_selectedUnit.CanChain = false;
				_selectedUnit.transform.position = new Vector3(18.5f,1.515f,0f);
				_selectedUnit.ApplyRequestSequence( PLObjUnit.SkillIdle );

				_selectedUnit = SelectAnyPartyUnit( _selectedUnit.UnitIndex, false );

				PLBtlUnit enemyWithCore = EnemyUnits.Find( item => item.PopId == 10);
				enemyWithCore.transform.position = new Vector3(21.4f,1.515f,0f);
				// For progress 4 or more, the enemy with PopId 10 starts 34 HP below its maximum.
				enemyWithCore.Hp = enemyWithCore.HpMax - 34;
				enemyWithCore.LifeGauge.IsHpBarStop = false;
				enemyWithCore.LifeGauge.transform.localScale = Vector3.one;
			}

			// Counts level down to 0. Each pass applies one experience item, so progress 2 gives
			// five.
			for( ; level>0; level-- )
			{
				_controller.ApplyGetExpItem();
			}

			return result;
		}
	
		/// <summary>
		/// Maps _tutorialPhase to a step state. Phases 1, 11 and 21 share StateTutorial01_, and
		/// phases 3, 13 and 23 share StateTutorial03_.
		/// </summary>
		StateStack.Result StateTutorialRoot_()
		{
			StateStack.Result result = StateStack.Result.Continue;

			if( _tutorialPhase == 0 )
			{
				State.Swap( StateTutorial00_ );
			}
			else if( _tutorialPhase == 1 )
			{
				State.Swap( StateTutorial01_ );
			}
			else if( _tutorialPhase == 3 )
			{
				State.Swap( StateTutorial03_ );
			}
			else if( _tutorialPhase == 10 )
			{
				State.Swap( StateTutorial10_ );
			}
			else if( _tutorialPhase == 11 )
			{
				State.Swap( StateTutorial01_ );
			}
			else if( _tutorialPhase == 13 )
			{
				State.Swap( StateTutorial03_ );
			}
			else if( _tutorialPhase == 20 )
			{
				State.Swap( StateTutorial20_ );
			}
			else if( _tutorialPhase == 21 )
			{
				State.Swap( StateTutorial01_ );
			}
			else if( _tutorialPhase == 23 )
			{
				State.Swap( StateTutorial03_ );
			}
			else if( _tutorialPhase == 24 )
			{
				State.Swap( StateTutorial24_ );
			}
			else
			{
				_isTutorial = false;
				State.Swap( StateIdle_ );
			}

			return result;
		}
	
		/// <summary>
		/// First tutorial step. It shows two message pages, then pushes the pull step on top of
		/// itself.
		/// </summary>
		StateStack.Result StateTutorial00_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if( State.Begin )
			{
				// Multi-touch stays off for the guided steps, so input comes from one pointer.
				MultiTouch = false;
				_camera.ApplyPullMode( 0f );
			}

			if( State.Phase == 0 )
			{
				List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
				pages.Add( new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialBattle00", "UI_OK", "UI_CANCEL") );
				pages.Add( new NaviMessageBox.Page("tutorial_battle_03", "TutorialBattle01", false, "UI_OK", "UI_CANCEL") );
				
				State.Phase++;
				// Phase is raised before the message state is pushed, so the next call goes
				// straight to phase 1.
				PushStateNaviMessage( pages );
			}
			else if( State.Phase == 1 )
			{
				// Setting the phase to 1 selects the first target force in StateTutorial01_.
				_tutorialPhase = 1;
				State.Push(StateTutorial01_);
			}

			return result;
		}

		/// <summary>
		/// Waits for the player to touch the power gauge. On entry it sets the target throw for the
		/// current phase and shows the guide.
		/// </summary>
		StateStack.Result StateTutorial01_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			
			if( State.Begin )
			{
				SetTutorialFingerAnime_("Pull00");
				
				_autoTimeScale = 1f;
				_camera.ApplyScrollMode();
				_camera.EnemyBounds = CalcEnemyBounds();
				// Target forces: phase 1 is (7.8, 6.3); phase 11 is (8.8, 4.8); phase 21 is (7.5,
				// 6.1). Any other phase keeps the previous _tutorialForce.
				if( _tutorialPhase == 1 ) {
					_tutorialForce = new Vector3( (7.5f + 0.3f), 6f + 0.3f, 0f );
				}else if( _tutorialPhase == 11 ) {
					_tutorialForce = new Vector3( (8.5f + 0.3f), 4.5f + 0.3f, 0f );
				}else if( _tutorialPhase == 21 ) {
					_tutorialForce = new Vector3( 7.5f, 6.1f, 0f );
				}
				_guideUI.Force = _tutorialForce;
				
				_powerGauge.ApplyModeIdle();
				
				_guideUI.SetActive(true);
				
				// Party icons are active only when the camera is on the party side; otherwise they
				// all stay in "Stay".
				if( _camera.IsPartySide ) {
					SetPartyIconState ("Select","Home" ,true );
				}
				else {
					SetPartyIconState ("Stay","Stay",false );
					
				}
	
				if( _nowWeakPoint != null)
				{
					_nowWeakPoint.SetActive(true);
				}
	
				_goUITap.SetActive(false);
				_goUIBall.SetActive(true);
			}
			
			if( !IsMouseHold )
			{
				State.Phase = 1;
			}
			
			if( IsMouseHold )
			{
				Vector2 pos = MousePosition;

				// Only a touch that the gauge accepts as a start moves on. The finger switches to
				// "Idle" and StateTutorial02_ replaces this state in the same call.
				if( _powerGauge.QueryTouchBegin(pos) )
				{
					SetTutorialFingerAnime_("Idle");
					_powerGauge.ApplyTouchBegin(pos);
					_camera.GoodsBounds = CalcGoodsBounds();
					State.Swap( StateTutorial02_ );
					return StateStack.Result.Continue;
				}
			}

			return result;
		}
	
		/// <summary>
		/// Tracks the guided pull: phase 0 waits for a usable pull, phase 1 aims and checks the
		/// release, and phase 91 resets and returns to StateTutorial01_.
		/// </summary>
		StateStack.Result StateTutorial02_()
		{
			StateStack.Result result = StateStack.Result.Yield;

		if( State.Begin==true)
		{
			_camera.ApplyPullMode(0f);
		}

		if( State.Phase == 0 )
		{
			// Letting go before the pull starts goes to the reset in phase 91.
			if( !IsMouseHold ){
					State.Phase = 91;
					return result;	// 何もなし
			}
			
			Vector2 pos = MousePosition;
			
			// The pull starts only after the gauge accepts the move and reports PullEnabled; the
			// ready sound plays at that point.
			if( _powerGauge.ApplyTouchMove(pos) && _powerGauge.PullEnabled )
			{
				Director.SoundManager.Play( "se_throw_ready", 1f );
				
				_player.ApplyRequestSequence( PLBtlUnit.SkillPull );
				SetPartyIconPullState ("Select","Stay" ,true );
				State.Phase = 1;
			}
		}
		else if( State.Phase == 1 )
		{
			if( IsMouseHold )
			{
				float ratio = _powerGauge.Ratio;
				// State.Count makes the full-power sound play once per pull, the first time Ratio
				// goes above 0.95.
				if( State.Count == 0 && ratio > 0.95f ) {
					Director.SoundManager.Play( "se_throw_maximum", 1f );
					State.Count = 1;
				}

				Vector2 pos = MousePosition;
				if( _powerGauge.ApplyTouchMove(pos) )
				{
					_camera.ArrowScale = _powerGauge.Ratio;
					// The player tilts by a quarter of the gauge angle: 40 degrees on the gauge
					// gives 10 degrees on Z.
					Vector3 angle = new Vector3( 0f, 0f, _powerGauge.Angle * 0.25f );
					_player.OffsetObject.transform.localEulerAngles = angle;
				}
				else
				{
					// A move the gauge rejects cancels the pull through phase 91.
					State.Phase = 91;
				}
				
			}
			else
			{
				float length = _powerGauge.Length;
				float angle = _powerGauge.Angle;

				//fullFlick
				float dirValue = Vector3.Dot( _powerGauge.Force.normalized, _tutorialForce.normalized );
				// Accepted when the pull is longer than 0.5 and |dot| > 0.8, which is within about
				// 36.9 degrees of the target direction or of its opposite.
				if( length > 0.5f && Mathf.Abs(dirValue)>0.8f )
				{
					// The throw always uses the scripted force times BallMass, not the player's
					// pull, so the tutorial outcome is fixed.
					_throwForce = _tutorialForce * _controller.BallMass;
					
					// The step moves 1 to 3, 11 to 13 and 21 to 23, so StateTutorialRoot_ later
					// picks StateTutorial03_ for each.
					if( _tutorialPhase == 1 ) {
						_tutorialPhase = 3;
					}else if( _tutorialPhase == 11 ) {
						_tutorialPhase = 13;
					}else if( _tutorialPhase == 21 ) {
						_tutorialPhase = 23;
					}
					State.Swap( StateTutorial03_ );
				}
				else
				{
					State.Phase = 91;
				}
			}
		}
		else if( State.Phase == 91 )
		{
			// Reset path: camera, gauge, player pose and icons go back to idle before the pull
			// step restarts.
			_camera.ApplyPushMode();
			_powerGauge.ApplyModeIdle();
			
			_player.ApplyRequestSequence( PLObjUnit.SkillIdle );
			_player.OffsetObject.transform.localEulerAngles = Vector3.zero;
			SetPartyIconState ("Select","Home" ,true );
			
			// StateTutorial01_ replaces this state, and a 0.25 s wait is pushed before it runs.
			State.Swap(StateTutorial01_);
			PushStateWaitForSeconds( 0.25f );
		}

		return result;
		}
}
