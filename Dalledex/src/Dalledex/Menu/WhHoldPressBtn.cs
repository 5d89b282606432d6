/*
 * Opens a monster's details when its icon is held down. OnPress records the scroll view position
 * and a deadline _IntervalAction seconds ahead. Update fires the action once when the deadline
 * passes, as long as the press is still held and the scroll view has not moved. Firing plays the
 * click tween; its finish callback loads the icon's monster into MonsterBoxData and switches the
 * route to the details screen.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Dalledex.Menu
{
	[RequireComponent(typeof(UIButton))]
	public class WhHoldPressBtn : MonoBehaviour
	{
		[SerializeField]
		private float _IntervalAction = 0.5f;

		[SerializeField]
		private bool _CallActionFirstPress;

		[SerializeField]
		private string _seName;

		private float _NextTime;

		private MonsterBoxData _monsterData;

		private bool _Pressed;

		/// <summary>
		/// Becomes false on release or when the scroll view drifts, which cancels the pending hold.
		/// </summary>
		private bool _pressNotScroll = true;

		private Vector3 _scrollPos = default(Vector3);

		public bool Pressed => _Pressed;

		private void Start()
		{
			GameObject val = GameObject.Find("MonsterBoxData");
			_monsterData = val.GetComponent<MonsterBoxData>();
		}

		private void Update()
		{
			if (_Pressed && _pressNotScroll && _NextTime < Time.realtimeSinceStartup)
			{
				// _Pressed is cleared, so each press fires at most once. A press at t = 10.0 with
				// the default 0.5 interval fires on the first frame after 10.5.
				_NextTime = Time.realtimeSinceStartup + _IntervalAction;
				_Pressed = false;
				ReturnMonsterDetailsBtnClickHp();
			}
			if (!_Pressed || !_pressNotScroll)
			{
				return;
			}
			UIDragScrollView component = GetComponent<UIDragScrollView>();
			if (component != null && component.scrollView != null)
			{
				Vector3 scrollLocalPos = component.scrollView.transform.localPosition;
				// Movement of more than 0.5 on x or y since the press counts as scrolling. A y of
				// 200 that becomes 200.6 cancels the hold.
				if (_scrollPos.x > scrollLocalPos.x + 0.5f || _scrollPos.x < scrollLocalPos.x - 0.5f || _scrollPos.y > scrollLocalPos.y + 0.5f || _scrollPos.y < scrollLocalPos.y - 0.5f)
				{
					_pressNotScroll = false;
				}
			}
		}

		private void OnPress(bool pressed)
		{
			// During the tutorial, presses are dropped and any pending hold is cleared.
			if (_monsterData.TutorialFlag)
			{
				_Pressed = false;
				return;
			}
			UIDragScrollView component = GetComponent<UIDragScrollView>();
			_pressNotScroll = true;
			if (pressed)
			{
				if (component != null && component.scrollView != null)
				{
					_scrollPos.x = component.scrollView.transform.localPosition.x;
					_scrollPos.y = component.scrollView.transform.localPosition.y;
				}
			}
			else
			{
				_pressNotScroll = false;
			}
			_Pressed = pressed;
			_NextTime = Time.realtimeSinceStartup + _IntervalAction;
		}

		public void ReturnMonsterDetailsBtnClickHp()
		{
			TapReaction component = GetComponent<TapReaction>();
			if (component != null)
			{
				// TapReaction is released first so the icon doesn't stay in its pressed look.
				component.SetRelease();
			}
			TweenScale val = _monsterData.SetBtnClickAnime(gameObject);
			val.ResetToBeginning();
			val.Play();
			EventDelegate.Add(val.onFinished, new EventDelegate.Callback(ReturnMonsterDetailsBtnClickHpEnd));
			if (GetComponent<MonsterIconData>().BaseMonster != null)
			{
				_monsterData.SePlay(_seName);
			}
		}

		private void ReturnMonsterDetailsBtnClickHpEnd()
		{
			_monsterData.SetMaskDisp(false);
			// Icons with no BaseMonster only hide the mask; no state changes.
			if (GetComponent<MonsterIconData>().BaseMonster != null)
			{
				SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
				_monsterData.DetaileMonsterIconObj = gameObject;
				_monsterData.DetailsMonster = GetComponent<MonsterIconData>().BaseMonster;
				_monsterData.PowerUpResultFlag = true;
				_monsterData.OnServerNewReset_();
				component.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_DETAILS;
			}
		}
	}
}
