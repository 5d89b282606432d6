/*
 * Turns a long press on a ranking cell's button into opening that row's details, and cancels
 * presses that turn into scrolls. OnPress records the scroll view position and sets the time the
 * hold must outlast. Update fires once that time passes, provided the button is still held and the
 * view has not moved, then clears the pressed state so one hold fires only once. The action plays
 * the shared button tween; when the tween finishes, the row is selected and DetailsBaseUpdateFlag
 * is raised.
 */
using UnityEngine;

namespace Dalledex.BattleRanking{
	[RequireComponent(typeof(UIButton))]
	public class RankingHoldPressBtn : MonoBehaviour {
		private GameObject parent;
		private float _NextTime;
		private RankingMenuData _rankingmenuData;
		
		[SerializeField] private string _seName;
		
		private bool _Pressed;
		[SerializeField] private float _IntervalAction = 0.5f;

		[SerializeField] private bool _CallActionFirstPress = false;

		
		private bool _pressNotScroll = true;
		private Vector3 _scrollPos = new Vector3();
		
		void Awake ()
		{
			parent = transform.parent.gameObject;
		}
		
		public bool Pressed { get { return _Pressed; } }
		
		void Start () {
			_rankingmenuData = GameObject.Find ("RankingMenuData").GetComponent<RankingMenuData> ();
		}
		
		void Update ()
		{
			if (_Pressed && _pressNotScroll && _NextTime < Time.realtimeSinceStartup)
			{
				_NextTime = Time.realtimeSinceStartup + _IntervalAction;
				ReturnSortieDetailsBtnClick();
				_Pressed = false;
			}
			
			// Any change in the scroll view's x or y since the press cancels the action for the
			// rest of that hold.
			if ( _Pressed && _pressNotScroll ) {
				UIDragScrollView drag = GetComponent<UIDragScrollView>();
				if(drag != null && drag.scrollView != null){
					if(( _scrollPos.x != drag.scrollView.transform.localPosition.x ) ||
					   ( _scrollPos.y != drag.scrollView.transform.localPosition.y )){
						_pressNotScroll = false;
					}
				}
			}
		}
		
		void OnPress (bool pressed)
		{
			UIDragScrollView drag = GetComponent<UIDragScrollView>();
			if ( pressed ) {
				if(drag != null && drag.scrollView != null){
					_pressNotScroll = true;
					_scrollPos.x = drag.scrollView.transform.localPosition.x;
					_scrollPos.y = drag.scrollView.transform.localPosition.y;
				}else{
					_pressNotScroll = true;
				}
				
			}else{
				// Releasing always cancels, so a tap shorter than _IntervalAction never reaches
				// the action.
				_pressNotScroll = false;
			}
			
			_Pressed = pressed;
			_NextTime = Time.realtimeSinceStartup + _IntervalAction;
			
		}

		public void ReturnSortieDetailsBtnClick(){
			TapReaction tap = this .GetComponent <TapReaction > ();
			if ( tap != null ){
				tap.SetRelease ();
			}

			TweenScale ts = _rankingmenuData.SetBtnClickAnime (this.gameObject);
			ts.ResetToBeginning();
			ts.Play ();
			EventDelegate.Add (ts.onFinished, new EventDelegate.Callback (ReturnSortieDetailsBtnClickEnd));
		}

		private void ReturnSortieDetailsBtnClickEnd()
		{
			_rankingmenuData.SetMaskDisp(false);
			_rankingmenuData.SePlay(_seName);
			
			SceneRankingMenu sce = GameObject.Find ("RankingMenu").GetComponent<SceneRankingMenu> ();
			sce.root_id = 2;

			// Dropping the first 11 characters removes the "RankingCell" prefix GenerateList gives
			// each cell, leaving the index into RankingList; the parent's name must have that
			// form.
			string obj = parent.name.Substring (11);
			int num = int.Parse (obj);

			// The selection is replaced, so it always holds just this one row.
			_rankingmenuData.SelectRanking.Clear ();						//以前の選択したランキングをクリア
			_rankingmenuData.SelectRanking.Add (_rankingmenuData.RankingList [num]);
			_rankingmenuData.DetailsBaseUpdateFlag = true;

		}

	}

}
