/*
 * Slides a panel open or closed with one info button, and clears all chosen skill-up materials
 * with a reset button. Both click handlers play the scale tween that MonsterBoxData hands out, and
 * they do their real work only in the tween's finish callback. The slide toggle keeps its open or
 * closed state in _btnFlag. The reset clears the selection lists, the coin count and the stat
 * gains that the material icons build up in MonsterBoxData. _monsterData is looked up in Start, so
 * clicks must come after Start has run.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Dalledex.Menu
{
	public class SkillUpMatSelInfoBtn : MonoBehaviour
	{
		[SerializeField]
		private Vector3 _startSlidPos = new Vector3(0f, 0f, 0f);

		[SerializeField]
		private Vector3 _endSlidPos = new Vector3(0f, 0f, 0f);

		[SerializeField]
		private string _seName;

		private bool _btnFlag;

		/// <summary>
		/// Shared selection and cost state, found by the "MonsterBoxData" object name.
		/// </summary>
		private MonsterBoxData _monsterData;

		/// <summary>
		/// Added to both slide positions' y only when Director.ScreenHeight is exactly 768. For
		/// example, a _startSlidPos y of 0 becomes -60.
		/// </summary>
		private float _ipadOfsY = -60f;

		private void Start()
		{
			GameObject val = GameObject.Find("MonsterBoxData");
			_monsterData = val.GetComponent<MonsterBoxData>();
		}

		public void SlidInfoBtnClick()
		{
			// EventDelegate.Set replaces any callbacks already on onFinished, so when the tween
			// ends only the slide handler runs.
			TweenScale val = _monsterData.SetBtnClickAnime(gameObject);
			val.ResetToBeginning();
			val.Play();
			EventDelegate.Set(val.onFinished, new EventDelegate.Callback(SlidInfoBtnClickEnd));
		}

		private void SlidInfoBtnClickEnd()
		{
			_monsterData.SetMaskDisp(false);
			// The panel that moves is this button's parent; the button itself only turns.
			GameObject gameObject = transform.parent.gameObject;
			Vector3 localPosition = gameObject.transform.localPosition;
			Vector3 localEulerAngles = transform.localEulerAngles;
			// _btnFlag starts false, so the first finished click goes to the else branch. That
			// branch shows RecommendBtn, snaps the panel to the end position, turns the button to
			// 90 degrees and tweens to the start position. The next click reverses each step.
			if (_btnFlag)
			{
				gameObject.transform.FindChild("RecommendBtn").gameObject.SetActive(false);
				localPosition = _startSlidPos;
				localPosition.y += (Director.ScreenHeight == 768) ? _ipadOfsY : 0f;
				gameObject.transform.localPosition = localPosition;
				localEulerAngles.z = 270f;
				transform.localEulerAngles = localEulerAngles;
				localPosition = _endSlidPos;
				localPosition.y += (Director.ScreenHeight == 768) ? _ipadOfsY : 0f;
				TweenPosition val2 = TweenPosition.Begin(gameObject, 0.2f, localPosition);
				// from is set to the position just snapped to, so the 0.2 second tween always runs
				// between the two fixed positions, even if an earlier tween was stopped partway.
				val2.from = gameObject.transform.localPosition;
				val2.method = UITweener.Method.EaseIn;
				_btnFlag = false;
			}
			else
			{
				gameObject.transform.FindChild("RecommendBtn").gameObject.SetActive(true);
				localPosition = _endSlidPos;
				localPosition.y += (Director.ScreenHeight == 768) ? _ipadOfsY : 0f;
				gameObject.transform.localPosition = localPosition;
				localEulerAngles.z = 90f;
				transform.localEulerAngles = localEulerAngles;
				localPosition = _startSlidPos;
				localPosition.y += (Director.ScreenHeight == 768) ? _ipadOfsY : 0f;
				TweenPosition val3 = TweenPosition.Begin(gameObject, 0.2f, localPosition);
				val3.from = gameObject.transform.localPosition;
				val3.method = UITweener.Method.EaseIn;
				_btnFlag = true;
			}
		}

		public void ResetInfoBtnClick()
		{
			TweenScale val = _monsterData.SetBtnClickAnime(gameObject);
			val.ResetToBeginning();
			val.Play();
			EventDelegate.Set(val.onFinished, new EventDelegate.Callback(ResetInfoBtnClickEnd));
			// The sound plays at click time, not when the tween finishes.
			_monsterData.SePlay(_seName);
		}

		private void ResetInfoBtnClickEnd()
		{
			_monsterData.SetMaskDisp(false);
			MonsterBoxCommon common = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			// Each selected icon has its look reset and its MonsterListId set back to -1, so a
			// later tap on it counts as a new selection and not a removal.
			foreach (GameObject current in _monsterData.SelectNumObj)
			{
				common.MonsterIconSetDefault(current);
				current.GetComponent<SkillUpMatSelSetIcon>().MonsterListId = -1;
			}
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			// Coins and gains are zeroed here, not subtracted per icon as ResetIcon does, because
			// the whole selection is dropped at once.
			_monsterData.NeedCoinNum = 0L;
			long num = 0L;
			_monsterData.GetAtkUp = num;
			_monsterData.GetHpUp = num;
			_monsterData.GetAtkAdd = num;
			_monsterData.GetHpAdd = num;
			_monsterData.PowerUpMatUpdateFlag = true;
		}
	}
}
