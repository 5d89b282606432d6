/*
 * Runs a timed skill-up show. SetStart spawns the selected monster's model and starts MonsterIn.
 * Update counts Director.DeltaTime down and steps to SkillUp and then EndLoop. A tap through
 * OnPress jumps to NextWait, and when that runs out the menu moves on to SKILLUP_RESULT. The model
 * lives in MonsterBoxData.DetaileMonsterObj, which each step reads.
 */
using UnityEngine;
using Dalledex.Engine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Skill-up presentation, a sibling of PowerUpDirectCreate: the monster appears, plays the
	/// skill level-up sound when its skill rose, poses, and after a tap (or a tap that skips ahead)
	/// the root moves on to SKILLUP_RESULT.
	/// </summary>
	public class SkillUpDirectCreate : MonoBehaviour {

		/// <summary>
		/// OnPress compares with &gt;=, so NextWait and None must stay the last two members, in
		/// this order.
		/// </summary>
		public enum SkillUpTimeLine
		{
			MonsterIn = 0,
			SkillUp,
			EndLoop,
			NextWait,

			None,
		}
		private SkillUpTimeLine _timeLineId = SkillUpTimeLine.None;
		private float _delayTime = 0.0f;
		private float _timeLineMonsterIn = 1.3f;
		private float _timeLineSkillUp = 1.6666f;
		private float _timeLineNext = 1.1f;

		private MonsterBoxData _monsterData;
		private string _seMboxWazalv = "se_mbox_wazalvup";
		private Vector3 _directPos = new Vector3(0.0f, -1.6f, -10.0f);

		/** 表示開始 */
		public void SetStart()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			GameObject prefab = (_monsterData.SelectMonster != null) ? SingletonBase<AssetsController>.Instance.GetMonsterPrefab(_monsterData.SelectMonster.MonsterModelId) : null;
			if(prefab != null)
			{
				_monsterData.DetaileMonsterObj = Instantiate(prefab, _directPos, Quaternion.Euler(0, 0, 0)) as GameObject;
				PLBtlUnit btlUnit = _monsterData.DetaileMonsterObj.GetComponent<PLBtlUnit>();
				btlUnit.rigidbody2D.isKinematic = true;
				btlUnit.IsStandalone = true;
				btlUnit.ApplyAttachSequence(PLObjUnit.SkillIdle, true);
				btlUnit.Scale = _monsterData.MonsterScale;
				_monsterData.DetaileMonsterObj.transform.localPosition = _directPos;
			}
			else
			{
				// Without a model the timeline still runs; MonsterSequence and the NextWait move
				// then skip it.
				_monsterData.DetaileMonsterObj = null;
			}
			_delayTime = _timeLineMonsterIn;
			_timeLineId = SkillUpTimeLine.MonsterIn;
		}

		private void MonsterSequence(string sequence)
		{
			if(_monsterData.DetaileMonsterObj != null)
			{
				_monsterData.DetaileMonsterObj.GetComponent<PLBtlUnit>().ApplyAttachSequence(sequence, true);
			}
		}

		void Update()
		{
			// Neither state counts down: EndLoop holds the pose until a tap, and None covers both
			// the time before SetStart and the time after the hand-off.
			if(_timeLineId == SkillUpTimeLine.None || _timeLineId == SkillUpTimeLine.EndLoop)
			{
				return;
			}
			_delayTime -= Director.DeltaTime;
			if(_delayTime > 0.0f)
			{
				return;
			}
			switch(_timeLineId)
			{
				case SkillUpTimeLine.MonsterIn:
					// The sound needs an old record and a higher count, e.g. 3 to 4; equal counts
					// or no OldMonster give the pose without it.
					if(_monsterData.OldMonster != null && _monsterData.SelectMonster.SkillUpCount > _monsterData.OldMonster.SkillUpCount)
					{
						Director.SoundManager.Play(_seMboxWazalv, 1.0f);
					}
					MonsterSequence(PLBtlUnit.SkillWin);
					_delayTime = _timeLineSkillUp;
					_timeLineId = SkillUpTimeLine.SkillUp;
					break;

				case SkillUpTimeLine.SkillUp:
					_timeLineId = SkillUpTimeLine.EndLoop;
					break;

				case SkillUpTimeLine.NextWait:
					// Setting None stops both Update and OnPress, so the hand-off runs only once.
					_delayTime = 0.0f;
					_timeLineId = SkillUpTimeLine.None;
					MonsterSequence(PLObjUnit.SkillEnter);
					if(_monsterData.DetaileMonsterObj != null)
					{
						_monsterData.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10.0f);
					}
					SceneMonsterBox sceneMonsterBox = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
					sceneMonsterBox.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_RESULT;
					break;
			}
		}

		/// <summary>
		/// A tap at the end goes on to the result; a tap before it leaves at once.
		/// </summary>
		private void OnPress(bool isDown)
		{
			if(!isDown || _timeLineId >= SkillUpTimeLine.NextWait)
			{
				return;
			}
			// At EndLoop the hand-off waits 1.1. From MonsterIn or SkillUp the delay is 0, so the
			// next frame hands off, and any sound or SkillWin pose still pending is skipped.
			_delayTime = (_timeLineId == SkillUpTimeLine.EndLoop) ? _timeLineNext : 0.0f;
			_timeLineId = SkillUpTimeLine.NextWait;
		}
	}
}
