/*
 * Opens the details for a ranking row when the row is held for _IntervalAction seconds without the
 * list scrolling. OnPress records the scroll view's position and the time. While pressed, Update
 * fires once that time passes and, each frame, marks the press as a scroll if the view has moved;
 * releasing earlier cancels it. The click plays the shared button tween and, when the tween
 * finishes, selects the row's entry and switches SceneRankingMenu to DETAILS.
 */
using UnityEngine;
using System;
using Dalledex.Model;

namespace Dalledex.PVPRanking
{
	[RequireComponent(typeof(UIButton))]
	public class RankingHoldPressBtn : MonoBehaviour
	{
		[SerializeField] private float _IntervalAction = 0.5f;
		private GameObject parent;
		[SerializeField] private string _seName;

		[SerializeField] private bool _CallActionFirstPress;

		private float _NextTime;
		private RankingMenuData _rankingmenuData;
		private bool _Pressed = false;

		private bool _pressNotScroll = true;
		private Vector3 _scrollPos = new Vector3();

		private void Awake()
		{
			parent = this.transform.parent.gameObject;
		}

		public bool Pressed
		{
			get
			{
				return _Pressed;
			}
		}

		// Use this for initialization
		void Start () {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData> ();
		}
		
		// Update is called once per frame
		void Update () {
			if (_Pressed)
			{
				if (_pressNotScroll)
				{
					// Real time is used, so the hold does not depend on Time.timeScale; _Pressed
					// is cleared so one hold fires only once.
					if (_NextTime < Time.realtimeSinceStartup)
					{
						_NextTime = Time.realtimeSinceStartup + _IntervalAction;
						ReturnSortieDetailsBtnClick();
						_Pressed = false;
					}
				}
			}

			// This runs after the firing check, so movement seen in the same frame as the timeout
			// does not stop it.
			if (_Pressed)
			{
				if (_pressNotScroll)
				{
					UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
					if (dragScrollView != null)
					{
						if (dragScrollView.scrollView != null)
						{
							if (_scrollPos.x != dragScrollView.scrollView.transform.localPosition.x ||
							    _scrollPos.y != dragScrollView.scrollView.transform.localPosition.y)
							{
								_pressNotScroll = false;
							}
						}
					}
				}
			}
		}

		/**
		 * 押された
		 */
		private void OnPress(bool pressed)
		{
			UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
			if (pressed)
			{
				if (dragScrollView != null)
				{
					if (dragScrollView.scrollView != null)
					{
						_pressNotScroll = true;
						_scrollPos.x = dragScrollView.scrollView.transform.localPosition.x;
						_scrollPos.y = dragScrollView.scrollView.transform.localPosition.y;
					}
					else
					{
						_pressNotScroll = true;
					}
				}
				else
				{
					_pressNotScroll = true;
				}
			}
			else
			{
				// A release clears both flags, so a tap shorter than the interval never fires.
				_pressNotScroll = false;
			}

			_Pressed = pressed;
			_NextTime = Time.realtimeSinceStartup + _IntervalAction;
		}

		public void ReturnSortieDetailsBtnClick() {

			//ボタンをタップを解除
			TapReaction tapReaction = GetComponent<TapReaction>();
			if (tapReaction != null)
			{
				tapReaction.SetRelease();
			}

			// タップしたアニメーションを始める
			var tween = _rankingmenuData.SetBtnClickAnime (gameObject);
			tween.ResetToBeginning ();
			tween.Play ();

			// アニメーションが終わったらイベントを受ける処理を追加する
			EventDelegate.Add (tween.onFinished, ReturnSortieDetailsBtnClickEnd);
		}

		// アニメーション終了後のイベント
		private void ReturnSortieDetailsBtnClickEnd()
		{
			_rankingmenuData.SetMaskDisp(false);
			_rankingmenuData.SePlay (_seName);

			// モード変更
			var sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			sce.root_id = (int)SceneRankingMenu.Ranking_ROOT_ID.DETAILS;

			// RankingCell has 11 characters, so a parent named RankingCell7 gives 7, the index
			// GenerateList used for that entry.
			string targetname = parent.name.Substring (11);
			int targetid = Int32.Parse(targetname);
			_rankingmenuData.SelectRanking.Clear();
			_rankingmenuData.SelectRanking.Add(_rankingmenuData.RankingList[targetid]);
			_rankingmenuData.DetailsBaseUpdateFlag = true;
		}
	}
}
