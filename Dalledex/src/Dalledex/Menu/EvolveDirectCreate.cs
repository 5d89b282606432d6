/*
 * Runs the evolution presentation as a timed state machine. SetStart must come first: it looks up
 * the shared MonsterBoxData, shows OldMonster and starts the clock. Update counts _delayTime down
 * by Director.DeltaTime and, at each zero, steps from MonsterIn to Evolve to Win, swapping in
 * SelectMonster with the evolve sound on the way. At EndLoop the timeline waits for OnPress, which
 * moves it to NextWait; that step poses the monster on the left and sets the MonsterBox scene's
 * root_id.
 */
using UnityEngine;
using Dalledex.Engine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Evolution presentation, a sibling of PowerUpDirectCreate: the monster before evolution
	/// appears, turns into the evolved one with the evolve sound, poses, and after a tap (or a
	/// tap that skips ahead) the root moves on to EVOLVE_RESULT.
	/// </summary>
	public class EvolveDirectCreate : MonoBehaviour {

		/// <summary>
		/// Order matters: OnPress ignores every value from NextWait on, so None must stay last and
		/// NextWait after EndLoop.
		/// </summary>
		public enum EvolveTimeLine
		{
			MonsterIn = 0,
			Evolve,
			Win,
			EndLoop,
			NextWait,

			None,
		}
		/// <summary>
		/// None keeps Update idle until SetStart runs.
		/// </summary>
		private EvolveTimeLine _timeLineId = EvolveTimeLine.None;
		private float _delayTime = 0.0f;
		/// <summary>
		/// Waits in seconds; with no tap, SetStart reaches EndLoop after about 1.3 + 1.6666 + 1.0 =
		/// 3.97 s.
		/// </summary>
		private float _timeLineMonsterIn = 1.3f;
		private float _timeLineEvolve = 1.6666f;
		private float _timeLineWin = 1.0f;
		private float _timeLineNext = 1.1f;

		private MonsterBoxData _monsterData;
		private string _seMboxEvolve = "se_mbox_evolve";
		private Vector3 _directPos = new Vector3(0.0f, -1.6f, -10.0f);

		/** 表示開始 */
		public void SetStart()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			_monsterData.DetaileMonsterObj = MonsterCreate(_monsterData.OldMonster);
			_delayTime = _timeLineMonsterIn;
			_timeLineId = EvolveTimeLine.MonsterIn;
		}

		private GameObject MonsterCreate(Dalledex.Model.Monster monster)
		{
			// Gives null when there is no monster or no prefab, so every user of DetaileMonsterObj
			// checks it for null.
			GameObject prefab = (monster != null) ? SingletonBase<AssetsController>.Instance.GetMonsterPrefab(monster.MonsterModelId) : null;
			if(prefab == null)
			{
				return null;
			}
			GameObject obj = Instantiate(prefab, _directPos, Quaternion.Euler(0, 0, 0)) as GameObject;
			PLBtlUnit btlUnit = obj.GetComponent<PLBtlUnit>();
			// Kinematic keeps physics from moving the monster off its placed position.
			btlUnit.rigidbody2D.isKinematic = true;
			btlUnit.IsStandalone = true;
			btlUnit.ApplyAttachSequence(PLObjUnit.SkillIdle, true);
			btlUnit.Scale = _monsterData.MonsterScale;
			obj.transform.localPosition = _directPos;
			return obj;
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
			if(_timeLineId == EvolveTimeLine.None || _timeLineId == EvolveTimeLine.EndLoop)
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
				case EvolveTimeLine.MonsterIn:
					// The monster before evolution is replaced by the evolved one.
					if(_monsterData.DetaileMonsterObj != null)
					{
						DestroyImmediate(_monsterData.DetaileMonsterObj, true);
					}
					_monsterData.DetaileMonsterObj = MonsterCreate(_monsterData.SelectMonster);
					Director.SoundManager.Play(_seMboxEvolve, 1.0f);
					_delayTime = _timeLineEvolve;
					_timeLineId = EvolveTimeLine.Evolve;
					break;

				case EvolveTimeLine.Evolve:
					MonsterSequence(PLBtlUnit.SkillWin);
					_delayTime = _timeLineWin;
					_timeLineId = EvolveTimeLine.Win;
					break;

				case EvolveTimeLine.Win:
					// EndLoop makes Update return early, so the win pose holds until a tap.
					_timeLineId = EvolveTimeLine.EndLoop;
					break;

				case EvolveTimeLine.NextWait:
					_delayTime = 0.0f;
					// None ends the timeline, so this step runs only once.
					_timeLineId = EvolveTimeLine.None;
					MonsterSequence(PLObjUnit.SkillEnter);
					if(_monsterData.DetaileMonsterObj != null)
					{
						_monsterData.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10.0f);
					}
					SceneMonsterBox sceneMonsterBox = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
					sceneMonsterBox.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_RESULT;
					break;
			}
		}

		/// <summary>
		/// A tap at the end goes on to the result; a tap before it skips to the evolved monster
		/// and leaves at once.
		/// </summary>
		private void OnPress(bool isDown)
		{
			// Releases and taps once leaving are ignored, so a second tap cannot restart the wait.
			if(!isDown || _timeLineId >= EvolveTimeLine.NextWait)
			{
				return;
			}
			if(_timeLineId == EvolveTimeLine.EndLoop)
			{
				_delayTime = _timeLineNext;
			}
			else
			{
				// Tapped before the swap, the evolved monster is made here without the evolve
				// sound; in Evolve or Win it is already shown.
				if(_timeLineId == EvolveTimeLine.MonsterIn)
				{
					if(_monsterData.DetaileMonsterObj != null)
					{
						DestroyImmediate(_monsterData.DetaileMonsterObj, true);
					}
					_monsterData.DetaileMonsterObj = MonsterCreate(_monsterData.SelectMonster);
				}
				// A zero delay lets the next Update finish NextWait at once.
				_delayTime = 0.0f;
			}
			_timeLineId = EvolveTimeLine.NextWait;
		}
	}
}
