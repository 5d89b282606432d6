/*
 * Runs a result screen that animates a monster's stats from starting values (OldMonster) to target
 * values (SelectMonster), both read from the shared MonsterBoxData object. Start clones two UI
 * prefabs, and Update then drives a mode-based state machine: the experience gauge fills, each
 * gained level adds HP and attack with a pause, any rise in the addition values is shown, and the
 * final totals are displayed. OldMonster is changed in place as the animation advances. Levels are
 * stepped one at a time because LevelUpModeEnd raises PowerUpResultFlag, which makes Update call
 * SetBaseData again for the next level. SetLevelUpEnd jumps straight to the final state, and
 * GetLevelUpEndMode reports when the sequence is done.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu {
	public class PowerUpResultSetBase : MonoBehaviour {

		/// <summary>
		/// Seconds of real time that each level-up or addition pop-up stays on screen before the
		/// next step.
		/// </summary>
		private float _IntervalAction = 1.0f;
		/// <summary>
		/// Horizontal pixels per digit used to push the ExpNextFont caption left of the
		/// remaining-exp number; _fontXOfs2 does the same for the level caption.
		/// </summary>
		private int _fontXOfs  = 16;
		private int _fontXOfs2 = 18;
		/// <summary>
		/// Applied to the InfoLv group only when the current level has one digit, so a short number
		/// is not left off-centre.
		/// </summary>
		private Vector3 _lvFontPosOfs = new Vector3(-16.0f, 0.0f, 0.0f);

		private MonsterBoxData _monsterData;
		private ExpGauge _gauge;
		private bool _gaugeUpEnd;
		/// <summary>
		/// Gain applied per step: the growth-table difference for one level, or later the addition
		/// difference. The *All pair holds the totals shown at the end.
		/// </summary>
		private long _lvUpAddHp;
		private long _lvUpAddAtk;
		private long _lvUpAddHpAll;
		private long _lvUpAddAtkAll;
		/// <summary>
		/// Deadline in Time.realtimeSinceStartup, so the pauses are not affected by Time.timeScale.
		/// </summary>
		private float _NextTime;
		private NguiSimpleNumber _expNumber;
		/// <summary>
		/// Experience span that the on-screen counter interpolates across while the gauge fills.
		/// </summary>
		private long _startExp;
		private long _endExp;

		/// <summary>
		/// Countdown until the next count-up sound. It is reset to zero in SetBaseData so the first
		/// gauge frame plays the sound at once.
		/// </summary>
		private float _delaySeTime = 0.0f;
		private float _timeSeCount = 0.1f;
		private string _seCountUp = "se_countup";
		private string _jingleLevelUp = "jingle_levelup";

		/// <summary>
		/// Modes run in declaration order, with branches back to GAUGE_UP for each further level.
		/// ALL_END has no case in Update, so the machine idles there.
		/// </summary>
		public enum LVUP_MODE{
			GAUGE_UP = 0,
			LEVEL_UP_START,
			LEVEL_UP_END,
			AddUpStart,
			AddUpEnd,
			ALL_END,
		};
		private LVUP_MODE _lvup_mode;

		private GameObject _powerUpResultBgCloneObj;
		private GameObject _powerUpResultParamCloneObj;

		[SerializeField]
		private GameObject _powerUpResultBgObj;
		[SerializeField]
		private GameObject _powerUpResultParamObj;

		// MonoBehaviour Functions
		// ------------------------------------------------------------
		void Start () {
			// MonsterBoxData must already exist in the scene when Start runs, or Find returns null
			// and this line throws.
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			_powerUpResultBgCloneObj = NGUITools.AddChild(gameObject, _powerUpResultBgObj);
			// The clone keeps the prefab's name, so any lookup of it by name works the same as for
			// the prefab.
			_powerUpResultBgCloneObj.name = _powerUpResultBgObj.name;
			_powerUpResultParamCloneObj = NGUITools.AddChild(gameObject, _powerUpResultParamObj);
			_powerUpResultParamCloneObj.name = _powerUpResultParamObj.name;
		}

		void Update () {
			// The flag is cleared before SetBaseData runs, so one request sets up exactly one
			// gauge pass. LevelUpModeEnd raises it again to chain the next level.
			if(_monsterData.PowerUpResultFlag){
				_monsterData.PowerUpResultFlag = false;
				SetBaseData ();
			}

			switch(_lvup_mode){
				case LVUP_MODE.GAUGE_UP:
					LevelUpModeGaugeUp();
					break;
				case LVUP_MODE.LEVEL_UP_START:
					LevelUpModeStart ();
					break;
				case LVUP_MODE.LEVEL_UP_END:
					LevelUpModeEnd ();
					break;
				case LVUP_MODE.AddUpStart:
					LevelUpAddStStart ();;
					break;
				case LVUP_MODE.AddUpEnd:
					LevelUpAddStEnd ();
					break;
			}
		}

		/// <summary>
		/// Fills every label from OldMonster and SelectMonster and chooses the gauge range. The
		/// first call after LevelUpUpdateFlag is false takes the else branch, which shows the whole
		/// change and then sets the flag. Later calls (one per extra level) take the first branch
		/// and animate a single level from an empty gauge.
		/// </summary>
		private void SetBaseData(){
			_lvup_mode = LVUP_MODE.GAUGE_UP;
			_delaySeTime = 0.0f;

			//-----------MONSTER PARAM
			GameObject obj;
			UILabel label;
			Vector3 fontPos;
			Vector3 numPos;
			int length;

			//Attack
			obj = _powerUpResultParamCloneObj.transform.FindChild("AtkFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Attack.ToString ();

			//Hp
			obj = _powerUpResultParamCloneObj.transform.FindChild("HpFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Hp.ToString ();

			//Cost
			obj = _powerUpResultParamCloneObj.transform.FindChild("CostFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.Cost.ToString ();

			//TapIcon
			obj = _powerUpResultParamCloneObj.transform.FindChild("Tapicon1").gameObject;
			GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterTapIconSetSprite(obj,_monsterData.SelectMonster);

			//Level
			obj = _powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNowNumFont").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Level.ToString ();
			// The digit count drives layout. For example, level 12 has length 2, so LvNowFont is
			// moved to 36 pixels left of the number.
			length = label.text.Length;
			var obj2 = _powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNowFont").gameObject;
			fontPos = obj.transform.localPosition;
			numPos = obj2.transform.localPosition;
			fontPos.x -= _fontXOfs2 * length;
			numPos.x = fontPos.x;
			obj2.transform.localPosition = numPos;

			obj = _powerUpResultParamCloneObj.transform.FindChild("InfoLv").gameObject;
			if(length == 1){
				obj.transform.localPosition = _lvFontPosOfs;
			}else{
				obj.transform.localPosition = Vector3.zero;
			}

			obj = _powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvMaxFont").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = "/" + _monsterData.SelectMonster.MaxLevel.ToString ();

			//Attack Addition
			if(_monsterData.OldMonster.AttackAddition > 0){
				obj = _powerUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _monsterData.OldMonster.AttackAddition.ToString ();
			}else{
				_powerUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
			}

			//Hp Addition
			if(_monsterData.OldMonster.HpAddition > 0){
				obj = _powerUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _monsterData.OldMonster.HpAddition.ToString ();
			}else{
				_powerUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
			}

			//----------MONSTER GAUGE PARAM
			_expNumber =_powerUpResultParamCloneObj.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			var nextexpNum = _powerUpResultParamCloneObj.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			_expNumber.Digits = 9;
			nextexpNum.Digits = 9;

			obj = _powerUpResultParamCloneObj.transform.FindChild("ExpNextNumFont").gameObject;
			label = obj.GetComponent<UILabel>();
			// A NextExperience of 0 shows 0 instead of a negative remainder. SetBaseData elsewhere
			// treats that value as the end of the table, with the gauge drawn full.
			if(_monsterData.SelectMonster.NextExperience == 0){
				label.text = _monsterData.SelectMonster.NextExperience.ToString ();
			}else{
				label.text = (_monsterData.SelectMonster.NextExperience - _monsterData.SelectMonster.Experience).ToString ();
			}
			length = label.text.Length;
			obj2 = _powerUpResultParamCloneObj.transform.FindChild("ExpNextFont").gameObject;
			fontPos = obj.transform.localPosition;
			numPos = obj2.transform.localPosition;
			fontPos.x -= _fontXOfs * length;
			numPos.x = fontPos.x;
			obj2.transform.localPosition = numPos;

			_gauge = _powerUpResultParamCloneObj.transform.FindChild("ResultGauge").gameObject.GetComponent<ExpGauge>();

			//Gauge再生
			if(_monsterData.LevelUpUpdateFlag){
				_gauge.StartGauge = 0.0f;

				// Not yet at the target level: the counter runs from this level's NeedExperience
				// to the next level's, and the gauge fills completely.
				if(_monsterData.OldMonster.Level != _monsterData.SelectMonster.Level ){
					MonsterGrowth monsterLvUpData = _monsterData.GetMonsterLvUpData(_monsterData.OldMonster.Level + 1);
					MonsterGrowth monsterLvUpData2 = _monsterData.GetMonsterLvUpData(_monsterData.OldMonster.Level);
					_lvUpAddHp = monsterLvUpData.Hp - monsterLvUpData2.Hp;
					_lvUpAddAtk = monsterLvUpData.Attack - monsterLvUpData2.Attack;
					_expNumber.Value = (int)monsterLvUpData2.NeedExperience;
					nextexpNum.Value = (int)monsterLvUpData.NeedExperience;
					_startExp = monsterLvUpData2.NeedExperience;
					_endExp = monsterLvUpData.NeedExperience;
					_gauge.EndGauge = 100.0f;

				}else{
					long expStart = _monsterData.GetMonsterNowStartExp(_monsterData.SelectMonster);
					_expNumber.Value = (int)expStart;
					nextexpNum.Value = (int)_monsterData.SelectMonster.NextExperience;
					_startExp = expStart;
					_endExp   = _monsterData.SelectMonster.NextExperience;
					if(_monsterData.SelectMonster.NextExperience == 0){
						_gauge.EndGauge = 100.0f;
					}else if(_monsterData.SelectMonster.Experience == 0){
						_gauge.StartUnderGauge = 0.1f;
					}else{
						// Percentage of the way through the current level. For example, expStart
						// 100, NextExperience 300 and Experience 250 give 150 / 2.0 = 75.
						_gauge.EndGauge = (float)((_monsterData.SelectMonster.Experience - expStart) / (( _monsterData.SelectMonster.NextExperience - expStart )/100.0));
					}
				}
			}else{
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
				obj.SetActive(false);
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
				obj.SetActive(false);

				// First pass: totals start at zero and are rebuilt from the difference between
				// SelectMonster and OldMonster.
				_lvup_mode = LVUP_MODE.GAUGE_UP;
				_gaugeUpEnd = true;
				_monsterData.LevelUpUpdateFlag = true;
				_lvUpAddAtk = _lvUpAddHp = _lvUpAddAtkAll = _lvUpAddHpAll = 0;

				if(_monsterData.OldMonster.Level != _monsterData.SelectMonster.Level ){
					long expStart = _monsterData.GetMonsterNowStartExp(_monsterData.OldMonster);
					_startExp = expStart;
					_endExp   = _monsterData.OldMonster.NextExperience;
					// The gauge starts where the old experience sat inside its level and runs to
					// 100. Reaching 100 triggers the first level-up step.
					_gauge.StartGauge = (float)(( _monsterData.OldMonster.Experience - expStart ) / (( _monsterData.OldMonster.NextExperience - expStart )/100.0));
					_gauge.EndGauge   = 100.0f;

					MonsterGrowth monsterLvUpData = _monsterData.GetMonsterLvUpData(_monsterData.OldMonster.Level + 1);
					MonsterGrowth monsterLvUpData2 = _monsterData.GetMonsterLvUpData(_monsterData.OldMonster.Level);
					_lvUpAddHp = monsterLvUpData.Hp - monsterLvUpData2.Hp;
					_lvUpAddAtk = monsterLvUpData.Attack - monsterLvUpData2.Attack;
					_expNumber.Value = (int)_monsterData.OldMonster.Experience;
					nextexpNum.Value = (int)_monsterData.OldMonster.NextExperience;

					_powerUpResultParamCloneObj.transform.FindChild("InfoLv/ResultArrow").gameObject.SetActive(true);
					_powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNextFont").gameObject.SetActive(true);
					obj =_powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNextNumFont").gameObject;
					obj.SetActive(true);
					label = obj.GetComponent<UILabel>();
					label.text = _monsterData.SelectMonster.Level.ToString ();

					// Overall HP and attack gain across every level, shown by LevelUpEndParam once
					// all steps finish.
					_lvUpAddHpAll = _monsterData.SelectMonster.Hp - _monsterData.OldMonster.Hp;
					_lvUpAddAtkAll = _monsterData.SelectMonster.Attack - _monsterData.OldMonster.Attack;
				}else{
					_expNumber.Value = (int)_monsterData.OldMonster.Experience;
					nextexpNum.Value = (int)_monsterData.SelectMonster.NextExperience;

					_powerUpResultParamCloneObj.transform.FindChild("InfoLv/ResultArrow").gameObject.SetActive(false);
					_powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNextFont").gameObject.SetActive(false);
					_powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNextNumFont").gameObject.SetActive(false);
					long expStart = _monsterData.GetMonsterNowStartExp(_monsterData.SelectMonster);
					_startExp = expStart;
					_endExp   = _monsterData.SelectMonster.NextExperience;
					if(_monsterData.SelectMonster.Experience == 0){
						_gauge.StartGauge = 0.0f;
					}else if(_monsterData.SelectMonster.NextExperience == 0){
						// With no next level the gauge starts at 99.9 against an end of 100, so it
						// still has a small distance to travel.
						_gauge.StartGauge = 99.9f;
					}else{
						_gauge.StartGauge = (float)(( _monsterData.OldMonster.Experience - expStart ) / (( _monsterData.SelectMonster.NextExperience - expStart )/100.0));
					}

					if(_monsterData.SelectMonster.NextExperience == 0){
						_gauge.EndGauge = 100.0f;
					}else if(_monsterData.SelectMonster.Experience == 0){
						_gauge.StartUnderGauge = 0.1f;
					}else{
						_gauge.EndGauge   = (float)(( _monsterData.SelectMonster.Experience - expStart ) / (( _monsterData.SelectMonster.NextExperience - expStart )/100.0));
					}
				}
			}
		}

		/// <summary>
		/// Runs every frame in GAUGE_UP. StartGauge is read as the current fill percentage, and the
		/// exp counter follows it. For example, a span of 100 to 300 at StartGauge 25 shows 100 +
		/// 50 = 150.
		/// </summary>
		private void LevelUpModeGaugeUp(){
			//gauge
			if(_monsterData.OldMonster.Level != _monsterData.SelectMonster.Level && _gauge != null){
				// Full for this level: OldMonster.Level is bumped here, which is what later makes
				// it equal SelectMonster.Level and ends the loop.
				if(_gauge.StartGauge >= _gauge.EndGauge){
					_monsterData.OldMonster.Level++;
					_expNumber.Value = (int)_endExp;
					_lvup_mode = LVUP_MODE.LEVEL_UP_START;
					Director.SoundManager.Play(_jingleLevelUp, 1.0f);
				}else{
					_delaySeTime -= Director.DeltaTime;
					// Plays the count-up sound at most once every _timeSeCount seconds (0.1) while
					// the gauge moves.
					if(_delaySeTime <= 0.0f){
						_delaySeTime = _timeSeCount;
						Director.SoundManager.Play(_seCountUp, 1.0f);
					}

					long expValue = _endExp - _startExp;
					expValue = (long)(_gauge.StartGauge*expValue/100.0f);
					_expNumber.Value = (int)(_startExp + expValue);
				}
			}else if(_monsterData.OldMonster.Level == _monsterData.SelectMonster.Level && _gauge != null){
				// At the target level the counter snaps to the exact final experience.
				// LevelUpAddParamCheck then leaves GAUGE_UP, so this branch runs once.
				if(_gauge.StartGauge >= _gauge.EndGauge && _gaugeUpEnd){
					_expNumber.Value = (int)_monsterData.SelectMonster.Experience;
					LevelUpAddParamCheck();
				}else{
					_delaySeTime -= Director.DeltaTime;
					if(_delaySeTime <= 0.0f){
						_delaySeTime = _timeSeCount;
						Director.SoundManager.Play(_seCountUp, 1.0f);
					}

					long expValue = _endExp - _startExp;
					expValue = (long)(_gauge.StartGauge*expValue/100.0f);
					_expNumber.Value = (int)(_startExp + expValue);
				}
			}
		}

		/// <summary>
		/// Applies one level's gain, then clamps. On the last level, or if a step overshoots, the
		/// values are set to SelectMonster's exact figures, so rounding in the growth table cannot
		/// leave them off.
		/// </summary>
		private void LevelUpModeStart(){
			//hp & attack
			_monsterData.OldMonster.Hp += _lvUpAddHp;
			if(_monsterData.OldMonster.Hp > _monsterData.SelectMonster.Hp ||
			   _monsterData.OldMonster.Level == _monsterData.SelectMonster.Level ){
				_monsterData.OldMonster.Hp = _monsterData.SelectMonster.Hp;
			}
			_monsterData.OldMonster.Attack += _lvUpAddAtk;
			if(_monsterData.OldMonster.Attack > _monsterData.SelectMonster.Attack ||
			   _monsterData.OldMonster.Level == _monsterData.SelectMonster.Level ){
				_monsterData.OldMonster.Attack = _monsterData.SelectMonster.Attack;
			}

			GameObject obj = _powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNowNumFont").gameObject;
			UILabel label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Level.ToString ();
			Vector3 fontPos, numPos;
			var length = label.text.Length;
			var obj2 = _powerUpResultParamCloneObj.transform.FindChild("InfoLv/LvNowFont").gameObject;
			fontPos = obj.transform.localPosition;
			numPos = obj2.transform.localPosition;
			fontPos.x -= _fontXOfs2 * length;
			numPos.x = fontPos.x;
			obj2.transform.localPosition = numPos;

			// Same single-digit offset rule as in SetBaseData, applied again because the level may
			// have gone from one digit to two.
			obj = _powerUpResultParamCloneObj.transform.FindChild("InfoLv").gameObject;
			if(length == 1){
				obj.transform.localPosition = _lvFontPosOfs;
			}else{
				obj.transform.localPosition = Vector3.zero;
			}

			obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _lvUpAddHp.ToString () + "UP";
			obj.SetActive(true);

			obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _lvUpAddAtk.ToString () + "UP";
			obj.SetActive(true);

			obj = _powerUpResultParamCloneObj.transform.FindChild("AtkFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Attack.ToString ();
			// Each changed number pops from 1.2 scale back to 1 over half a second.
			var scaleTween = TweenScale.Begin(obj,0.5f,Vector3.one);
			scaleTween.from = new Vector3(1.2f,1.2f,1.2f);
			scaleTween.method = UITweener.Method.BounceIn;

			obj = _powerUpResultParamCloneObj.transform.FindChild("HpFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.Hp.ToString ();
			scaleTween = TweenScale.Begin(obj,0.5f,Vector3.one);
			scaleTween.from = new Vector3(1.2f,1.2f,1.2f);
			scaleTween.method = UITweener.Method.BounceIn;

			_NextTime = Time.realtimeSinceStartup + _IntervalAction;

			_lvup_mode = LVUP_MODE.LEVEL_UP_END;
		}

		private void LevelUpModeEnd(){
			if(_NextTime < Time.realtimeSinceStartup){
				_NextTime = 0.0f;
				GameObject obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
				obj.SetActive(false);
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
				obj.SetActive(false);

				// Finishes only when the target level is also the maximum level. Otherwise another
				// SetBaseData pass runs, even at the target level, so the gauge shows progress
				// inside it before the additions step.
				if(_monsterData.OldMonster.Level == _monsterData.SelectMonster.Level &&
				   _monsterData.SelectMonster.MaxLevel == _monsterData.OldMonster.Level	){
					LevelUpAddParamCheck ();
				}else{
					//続きを実行
					_monsterData.PowerUpResultFlag = true;
				}
			}
		}

		/// <summary>
		/// Shows the accumulated totals as "NUP" labels, or hides a label whose total is not
		/// positive.
		/// </summary>
		private void LevelUpEndParam(){
			GameObject obj;
			UILabel label;

			if(_lvUpAddHpAll > 0){
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _lvUpAddHpAll.ToString () + "UP";
				obj.SetActive(true);
			}else{
				_powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject.SetActive(false);
			}

			if(_lvUpAddAtkAll > 0){
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _lvUpAddAtkAll.ToString () + "UP";
				obj.SetActive(true);
			}else{
				_powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Goes into the two-step addition animation only if either addition value rose. Otherwise
		/// it finalizes at once and moves to ALL_END.
		/// </summary>
		private void LevelUpAddParamCheck(){
			//addition flag check
			if(_monsterData.SelectMonster.AttackAddition > _monsterData.OldMonster.AttackAddition ||
			   _monsterData.SelectMonster.HpAddition > _monsterData.OldMonster.HpAddition){
				_lvup_mode = LVUP_MODE.AddUpStart;
			}else{
				LevelUpAddParamEnd ();
				LevelUpEndParam ();
				_lvup_mode = LVUP_MODE.ALL_END;
			}
		}

		/// <summary>
		/// Adds any rise in the addition values onto the totals. For example, a level gain of 30 HP
		/// plus HpAddition rising from 2 to 5 gives a final 33.
		/// </summary>
		private void LevelUpAddParamEnd(){
			GameObject obj;
			UILabel label;

			if(_monsterData.SelectMonster.AttackAddition > _monsterData.OldMonster.AttackAddition){
				_lvUpAddAtkAll += _monsterData.SelectMonster.AttackAddition - _monsterData.OldMonster.AttackAddition;
				obj = _powerUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _monsterData.SelectMonster.AttackAddition.ToString ();
			}
			if(_monsterData.SelectMonster.HpAddition > _monsterData.OldMonster.HpAddition){
				_lvUpAddHpAll += _monsterData.SelectMonster.HpAddition - _monsterData.OldMonster.HpAddition;
				obj = _powerUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _monsterData.SelectMonster.HpAddition.ToString ();
			}
		}

		/// <summary>
		/// Reuses the per-step gain fields for the addition differences, shows them as "UP" labels
		/// and pops the new addition values. The pause is the same as for a level-up.
		/// </summary>
		private void LevelUpAddStStart() {
			_lvUpAddAtk = _monsterData.SelectMonster.AttackAddition - _monsterData.OldMonster.AttackAddition;
			_lvUpAddHp = _monsterData.SelectMonster.HpAddition - _monsterData.OldMonster.HpAddition;

			GameObject obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
			UILabel label = obj.GetComponent<UILabel>();
			label.text = _lvUpAddHp.ToString () + "UP";
			obj.SetActive(true);

			obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _lvUpAddAtk.ToString () + "UP";
			obj.SetActive(true);

			obj = _powerUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.AttackAddition.ToString ();
			var scaleTween = TweenScale.Begin(obj,0.5f,Vector3.one);
			scaleTween.from = new Vector3(1.2f,1.2f,1.2f);
			scaleTween.method = UITweener.Method.BounceIn;

			obj = _powerUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.HpAddition.ToString ();
			scaleTween = TweenScale.Begin(obj,0.5f,Vector3.one);
			scaleTween.from = new Vector3(1.2f,1.2f,1.2f);
			scaleTween.method = UITweener.Method.BounceIn;

			_NextTime = Time.realtimeSinceStartup + _IntervalAction;
			_lvup_mode = LVUP_MODE.AddUpEnd;
		}

		/// <summary>
		/// After the pause, hides the step labels and runs the same finalizing calls as the
		/// no-addition path in LevelUpAddParamCheck.
		/// </summary>
		private void LevelUpAddStEnd(){
			if(_NextTime < Time.realtimeSinceStartup){
				_NextTime = 0.0f;
				GameObject obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpHpFont1").gameObject;
				obj.SetActive(false);
				obj = _powerUpResultParamCloneObj.transform.FindChild("AddLvUpAtkFont1").gameObject;
				obj.SetActive(false);

				LevelUpAddParamEnd ();
				LevelUpEndParam();
				_lvup_mode = LVUP_MODE.ALL_END;
			}
		}

		// public Functions
		public void SetLevelUpEnd(){
			_monsterData.OldMonster.Level   = _monsterData.SelectMonster.Level;
			_monsterData.OldMonster.Hp      = _monsterData.SelectMonster.Hp;
			_monsterData.OldMonster.Attack  = _monsterData.SelectMonster.Attack;
			SetBaseData();

			long expStart = _monsterData.GetMonsterNowStartExp(_monsterData.SelectMonster);
			// Overrides whatever starting counter value SetBaseData chose, so the final experience
			// is shown.
			_expNumber.Value = (int)_monsterData.SelectMonster.Experience;

			LevelUpAddParamEnd ();
			LevelUpEndParam ();
			_lvup_mode = LVUP_MODE.ALL_END;
			if(_monsterData.SelectMonster.Level < _monsterData.SelectMonster.MaxLevel){
				// Same percentage formula as in SetBaseData. At MaxLevel the gauge is drawn full
				// instead.
				float size = (float)(( _monsterData.SelectMonster.Experience - expStart ) / (( _monsterData.SelectMonster.NextExperience - expStart )/100.0));
				_gauge.EndGauge   = size;
				_gauge.StartGauge = size;
			}else{
				float size = 100.0f;
				_gauge.EndGauge   = size;
				_gauge.StartGauge = size;
			}

			// With a full gauge this leaves StartGauge at 99.9, the same start value SetBaseData
			// uses when NextExperience is 0.
			_gauge.StartGauge -= 0.1f;
		}

		/// <summary>
		/// True only in ALL_END, the one mode in which Update does no further work.
		/// </summary>
		public bool GetLevelUpEndMode(){
			if(_lvup_mode == LVUP_MODE.ALL_END){
				return true;
			}
			return false;
		}
	}
}
