/*
 * Runs the monster box menu buttons. Each public handler checks its guards, then starts a press
 * tween from MonsterBoxData.SetBtnClickAnime, plays the sound named by _seName and sets _btnOn.
 * The real effect waits in a private ...End method, which the handler registers on the tween's
 * onFinished. The End methods switch the screen by setting SceneMonsterBox.root_id and write
 * selections, sort modes and update flags into the shared MonsterBoxData; some also edit team
 * slots through Director.GameData or call an OnServer method. Start must run first, because every
 * handler goes through the two objects it looks up by name. OnNoTapCheck and OnNoGragOutCheck
 * decide whether the TapReaction on the same object takes press and drag-out input.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;

namespace Dalledex.Menu
{
	/// <summary>
	/// Each instance has its own _btnOn, _seName and _naviIconObj. The press lock therefore applies
	/// to one button object only: two different buttons using this component can each have a press
	/// in flight at the same time.
	/// </summary>
	public class MonsterMenuBtnClick : MonoBehaviour
	{
		// 管理オブジェクト
		private MonsterBoxData _monsterData;
		// モンスター封印シーン
		private SceneMonsterBox _scene;
		/// <summary>
		/// Set to true by a handler once its tween has started, and cleared by the matching End
		/// method or by one of its early-return warning paths. While it is true, every public
		/// handler returns at once, so repeated taps during the animation start no second tween and
		/// queue no second End.
		/// </summary>
		private bool _btnOn = false;

		// ナビゲータアイコン
		[SerializeField]
		private GameObject _naviIconObj;

		// SE名
		[SerializeField]
		private string _seName;

		void Start()
		{
			// Both lookups go by GameObject name. If an object is missing, Find returns null and
			// the GetComponent call throws here, which leaves _monsterData or _scene null for
			// every later handler.
			_monsterData = (GameObject.Find("MonsterBoxData")).GetComponent<MonsterBoxData>();
			_scene = (GameObject.Find("MonsterBox")).GetComponent<SceneMonsterBox>();
		}

		/// <summary>
		/// 一覧ボタンが押された
		/// </summary>
		public void PartyDetailsBtnClick()
		{
			// The tutorial check comes before the _btnOn check, so during the tutorial this button
			// gives no feedback at all: no tween, no sound, no lock.
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			// The press sequence used by every handler. SetBtnClickAnime hands back the TweenScale
			// for this object; ResetToBeginning rewinds it so a second press replays from the
			// start instead of continuing from the finished state; Play starts it.
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			// The state change is deferred to onFinished, so the screen only switches after the
			// press animation has completed. The sound on the next line plays immediately at press
			// time.
			EventDelegate.Add(tweenScale.onFinished, PartyDetailsBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// 一覧ボタンが押された
		/// </summary>
		void PartyDetailsBtnClickEnd()
		{
			// The End methods all start with this guard. Any End call that arrives while no press
			// of this object is pending does nothing, so a stale or repeated onFinished cannot
			// switch screens twice.
			if(!_btnOn)
			{
				return;
			}
			// Returns to the party details screen and clears PartyChangeFlag, which the member
			// edits further down (take-off, change, swap) set to true.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			_monsterData.PartyChangeFlag = false;
			_btnOn = false;
		}	

		/// <summary>
		/// メンバーチェンジ戻るボタンが押された
		/// </summary>
		public void PartyDetailsMemberBackBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyDetailsMemberBackBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// メンバーチェンジ戻るボタンが押された
		/// </summary>
		void PartyDetailsMemberBackBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			// Same target screen as the list button, but this path leaves PartyChangeFlag as it is
			// and only calls OnServerNewReset_.
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// 一覧のNEWが押された
		/// </summary>
		public void PartyNewFlagDetailsBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyNewFlagDetailsBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// 一覧のNEWが押された
		/// </summary>
		void PartyNewFlagDetailsBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Combines both previous End methods: it clears PartyChangeFlag and also calls
			// OnServerNewReset_.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			_monsterData.PartyChangeFlag = false;
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}
	
		/// <summary>
		/// 編成メニューアイコンが押された
		/// </summary>
		public void PartyMonsterMenuDetailsBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyMonsterMenuDetailsBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// 編成メニューアイコンが押された
		/// </summary>
		void PartyMonsterMenuDetailsBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			// The party to open is read from the MonsterIconData on this same button.
			// SelectPartyId set here is the party that the cost check and the member edits below
			// operate on.
			_monsterData.SelectPartyId = (base.GetComponent<MonsterIconData>()).PartyId;
			_monsterData.PartyUpdateFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// 戻る(モンスターメニュー)ボタンが押された
		/// </summary>
		public void ReturnMonsterMenuBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMonsterMenuBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// 戻る(モンスターメニュー)ボタンが押された
		/// </summary>
		void ReturnMonsterMenuBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Setting MONSTER_MENU together with the four flags below is the common "back to
			// monster menu" reset; the NEW-mode variant that follows differs only by its extra
			// OnServerNewReset_ call.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_MENU;
			_monsterData.MonsterMenuUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortIllustratedFlag = false;
			_monsterData.PromotionUpdateFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// 戻る(モンスターメニュー)ボタンが押された(New表示モード,NEW管理削除付き)
		/// </summary>
		public void ReturnNewFlagMonsterMenuBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnNewFlagMonsterMenuBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// 戻る(モンスターメニュー)ボタンが押された(New表示モード,NEW管理削除付き)
		/// </summary>
		void ReturnNewFlagMonsterMenuBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_MENU;
			_monsterData.MonsterMenuUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortIllustratedFlag = false;
			_monsterData.PromotionUpdateFlag = true;
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// チェンジボタン押下
		/// </summary>
		public void ReturnMonsterMenuEnterBtnClick()
		{
			if(_btnOn)
			{
				return;
			}
	
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMonsterMenuEnterBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		/// チェンジボタン押下
		/// </summary>
		void ReturnMonsterMenuEnterBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// コスト制限オーバーチェック
			long costTotal ;
			for(int i = 0; i < 3; ++i)
			{
				costTotal = 0;
				for(int j = 0; j < 5; ++j)
				{
					// Adds up Cost over slots 0 to 4 of the party in SelectPartyId; an empty slot
					// returns null and adds nothing. Example: slots costing 10, 12, empty, 8 and 5
					// give 35.
					Monster monDate = Director.GameData.GetTeamMonsterAt(_monsterData.SelectPartyId,j);
					if(monDate != null)
					{
						costTotal += monDate.Cost;
					}
				}

				// Compared against the Cost of Instance.My on UniqueComponent<gv>. With 35 against
				// 30 the press is released, the mask hidden and the WarningCostOver dialog shown,
				// and the method returns before OnServerChangePartyMonster_, so the party is not
				// sent and the screen stays where it was.
				if(costTotal > UniqueComponent<gv>.Instance.My.Cost)
				{
					_btnOn = false;
					_monsterData.SetMaskDisp(false);
					_scene.WarningDisp(true,"WarningCostOver");
					return;
				}
			}
			// Reached only when no total exceeded the limit. The party change is sent first, then
			// the monster menu flags are raised and the screen is switched back to MONSTER_MENU.
			_monsterData.OnServerChangePartyMonster_();
			_monsterData.MonsterMenuUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortIllustratedFlag = false;
			_monsterData.PromotionUpdateFlag = true;
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_MENU;
			_btnOn = false;
		}
		 
		/// <summary>
		/// メンバー選択からの戻るボタン
		/// </summary>
		public void ReturnMemberSelBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMemberSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// メンバー選択からの戻るボタン
		/// </summary>
		void ReturnMemberSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Entering member selection for an occupied slot. The monster, party and slot are
			// copied from this icon's MonsterIconData, and a non-null SelectMonster is what later
			// makes ReturnMemberChangeBtnClickEnd swap or confirm instead of placing directly.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PartySel;
			_monsterData.SelectMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
			_monsterData.SelectPartyId = (base.GetComponent<MonsterIconData>()).PartyId;
			_monsterData.SelectPartySlotId = (base.GetComponent<MonsterIconData>()).PartySlotId;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.SortUpdateFlag = true;
			// SortMonsters runs now with SortPlace already set to PartySel, so the list is ordered
			// for party selection before the screen is drawn.
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// メンバー選択からの戻るボタン(品種変更)
		/// </summary>
		public void ReturnMemberSelToTopBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMemberSelToTopBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// メンバー選択からの戻るボタン(品種変更)
		/// </summary>
		void ReturnMemberSelToTopBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Same state as the previous End method, plus PartyUpdateFlag.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_SEL;
			_monsterData.SelectPartyId = (base.GetComponent<MonsterIconData>()).PartyId;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PartySel;
			_monsterData.PartyUpdateFlag = true;
			_monsterData.SelectMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
			_monsterData.SelectPartyId = (base.GetComponent<MonsterIconData>()).PartyId;
			_monsterData.SelectPartySlotId = (base.GetComponent<MonsterIconData>()).PartySlotId;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// メンバー追加
		/// </summary>
		public void ReturnMemberAddBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMemberAddBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// メンバー追加
		/// </summary>
		void ReturnMemberAddBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PartySel;
			// A null SelectMonster marks this as filling an empty slot.
			// ReturnMemberChangeBtnClickEnd then writes the chosen monster straight into
			// SelectPartySlotId instead of going to the change confirmation.
			_monsterData.SelectMonster = null;
			_monsterData.SelectPartyId = (base.GetComponent<MonsterIconData>()).PartyId;
			_monsterData.SelectPartySlotId = (base.GetComponent<MonsterIconData>()).PartySlotId;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_btnOn = false;
		}
		
		/// <summary>
		/// パーティメンバー非表示
		/// </summary>
		public void PartyMemberTakeoffBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyMemberTakeoffBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// パーティメンバー非表示
		/// </summary>
		void PartyMemberTakeoffBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			// Writing null into the slot chosen earlier (SelectPartyId, SelectPartySlotId) empties
			// it. PartyChangeFlag is then set, and the list-style buttons above clear it again.
			Director.GameData.SetTeamMonsterAt(_monsterData.SelectPartyId,_monsterData.SelectPartySlotId, null);
			_monsterData.PartyUpdateFlag = true;
			_monsterData.PartyChangeFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// メンバー選択の変更
		/// </summary>
		public void ReturnMemberChangeBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMemberChangeBtnClickEnd);		
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// メンバー選択の変更
		/// </summary>
		void ReturnMemberChangeBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// The tapped icon's monster becomes ChangeMonster. The branches below depend on
			// PartyUseMonster for it in the selected party and on whether a slot monster was
			// selected when member selection was entered.
			_monsterData.ChangeMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
			if(_monsterData.PartyUseMonster(_monsterData.ChangeMonster.Id,_monsterData.SelectPartyId))
			{
				// When PartyUseMonster is true there are two cases. With no slot monster (the add
				// path), ChangeMonster is written into the slot at once. With a slot monster, the
				// flow moves to MEMBER_CHANGE, and the slot is only written when
				// PartyMemberChangeEnterBtnClickEnd runs.
				if(_monsterData.SelectMonster == null)
				{
					_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
					Director.GameData.SetTeamMonsterAt(_monsterData.SelectPartyId,_monsterData.SelectPartySlotId,_monsterData.ChangeMonster);
					_monsterData.PartyUpdateFlag = true;
					_monsterData.PartyChangeFlag = true;
				}
				else
				{
					_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_CHANGE;
					_monsterData.PartyChangeUpdateFlag = true;
				}
			}
			else if(_monsterData.SelectMonster != null && _monsterData.SelectMonster.Id != _monsterData.ChangeMonster.Id)
			{
				_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
				Director.GameData.SetTeamMonsterAt(_monsterData.SelectPartyId,_monsterData.GetPartyUseMonsterSlotNo(_monsterData.ChangeMonster.Id,_monsterData.SelectPartyId),_monsterData.SelectMonster);
				Director.GameData.SetTeamMonsterAt(_monsterData.SelectPartyId,_monsterData.SelectPartySlotId,_monsterData.ChangeMonster);
				_monsterData.PartyUpdateFlag = true;
				_monsterData.PartyChangeFlag = true;
			}
			else
			{
				// Covers tapping the same monster that is already selected, and the false case
				// with nothing selected: no team change, the mask is just hidden.
				_monsterData.SetMaskDisp(false);
			}
			_btnOn = false;
		}

		/// <summary>
		/// メンバーチェンジの決定
		/// </summary>
		public void PartyMemberChangeEnterBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyMemberChangeEnterBtnClickEnd);			
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// メンバーチェンジの決定
		/// </summary>
		void PartyMemberChangeEnterBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Commits the ChangeMonster that ReturnMemberChangeBtnClickEnd stored, into the party
			// and slot recorded when member selection was entered.
			Director.GameData.SetTeamMonsterAt(_monsterData.SelectPartyId,_monsterData.SelectPartySlotId,_monsterData.ChangeMonster);
			_monsterData.PartyUpdateFlag = true;
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS;
			_monsterData.PartyChangeFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// メンバーチェンジのキャンセル
		/// </summary>
		public void PartyMemberChangeCancelBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, PartyMemberChangeCancelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

	
		/// <summary>
		/// メンバーチェンジのキャンセル
		/// </summary>
		void PartyMemberChangeCancelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Cancel only goes back to member selection. ChangeMonster and the recorded party and
			// slot stay as they are, so the next tap there starts over with the same slot.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PartySel;
			_btnOn = false;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		public void ReturnPowerUpSelBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		void ReturnPowerUpSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Full reset for choosing a power-up base. The selected base, the material lists, the
			// number objects, the snapshot list and the coin cost are all cleared, then the list
			// is re-sorted for PowerUpBase.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpBase;
			_monsterData.SelectMonster = null;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SelectMonstersDummy.Clear();
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.NeedCoinNum = 0;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へキャンセルボタン
		/// </summary>
		public void ReturnPowerUpSelCancelBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpSelCancelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へキャンセルボタン
		/// </summary>
		void ReturnPowerUpSelCancelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Lighter version of the previous reset. It clears the same selection state and cost
			// but does not set the icon or sort flags, re-sort or call OnServerNewReset_.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpBase;
			_monsterData.SelectMonster = null;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SelectMonstersDummy.Clear();
			_monsterData.NeedCoinNum = 0;
			_btnOn = false;
		}

		/// <summary>
		/// 進化・強化素材モンスター選択から確認へ戻るボタン
		/// </summary>
		public void ReturnPowerUpConBackBtnClick()
		{
			// While a warning dialog object exists on the scene, this back button ignores presses,
			// even before the _btnOn check.
			if(_scene.WarningObj != null)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpConBackBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化素材モンスター選択から確認へ戻るボタン
		/// </summary>
		void ReturnPowerUpConBackBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_SEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpBase;
			// MonsterBoxCommon is fetched from the same "MonsterBoxData" object at each call.
			MonsterBoxCommon obj = (GameObject.Find("MonsterBoxData")).GetComponent<MonsterBoxCommon>();
			_monsterData.SelectMonstersDummy.Clear();
			// Each number icon must be reset and its MonsterListId set to -1 before SelectNumObj
			// is cleared further down; clearing first would leave the icons showing stale
			// selections with no list left to reach them.
			foreach(GameObject TempObj in _monsterData.SelectNumObj)
			{
				obj.MonsterIconSetDefault(TempObj);
				TempObj.GetComponent<PowerUpMatSelSetIcon>().MonsterListId = -1;
			}
			_monsterData.NeedCoinNum = 0;
			// The chained assignments zero all five preview values (attack and HP up and add, plus
			// experience) so the confirm screen starts from nothing.
			_monsterData.GetAtkUp = _monsterData.GetHpUp = _monsterData.GetExpNum = 0;
			_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SelectMonster = null;
			_monsterData.SortUpdateFlag = true;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.SortMonsters();
			_btnOn = false;
		}	

		/// <summary>
		///	進化・強化ベースモンスター選択へ進むボタン
		/// </summary>
		public void ReturnPowerUpSelConfirmBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpSelConfirmBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へ進むボタン
		/// </summary>
		void ReturnPowerUpSelConfirmBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Moving on to confirm. The base monster is taken from this icon, and
			// IconConfUpdateFlag is raised for the confirm icons.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM;
			_monsterData.SelectMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
			_monsterData.IconConfUpdateFlag = true;
			_btnOn = false;
	
		}

		/// <summary>
		///	強化結果画面の決定ボタン
		/// </summary>
		public void ReturnPowerUpConfirmBtnClick()
		{
			if(_btnOn)
			{
				return;
			}
	
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpConfirmBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	強化結果画面の決定ボタン
		/// </summary>
		void ReturnPowerUpConfirmBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
	
			// 専用サーバー通信
			_monsterData.OnServerGetMonsterGrowthPowerUp();

			// These flags are raised right after the growth request on the line above, and the
			// screen is switched to POWERUP_CONFIRM last.
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.IconUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;	// 強化結果画面						
			_btnOn = false;
		}

		/// <summary>
		///	進化・強化素材モンスター選択結果画面の戻るボタン
		/// </summary>
		public void ReturnPowerUpMatSelEnterBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpMatSelEnterBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化・強化素材モンスター選択結果画面の戻るボタン
		/// </summary>
		void ReturnPowerUpMatSelEnterBtnClickEnd()
		{		
			if(!_btnOn)
			{
				return;
			}
			// Commits the material choice. The current SelectMonsters is copied into
			// SelectMonstersDummy, so a later back press restores to this state rather than the
			// older one.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;
			_monsterData.SelectMonstersDummy.Clear();
			foreach(var TempMonster in _monsterData.SelectMonsters)
			{
				_monsterData.SelectMonstersDummy.Add(TempMonster);
			}
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;
			_monsterData.IconUpdateFlag = true;
			_btnOn = false;

		}

		/// <summary>
		/// 進化・強化素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		public void ReturnPowerUpMatSelBackBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpMatSelBackBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		void ReturnPowerUpMatSelBackBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.NeedCoinNum = 0;	
			// Restores the materials saved in SelectMonstersDummy. Example: entering material
			// selection with [A, B] saves [A, B]; adding C gives [A, B, C]; this back press clears
			// the list and refills it to [A, B]. NeedCoinNum is zeroed here, not recalculated.
			foreach(var TempMonster in _monsterData.SelectMonstersDummy)
			{
				_monsterData.SelectMonsters.Add(TempMonster);
			}	
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;
			_monsterData.IconUpdateFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// 素材モンスター選択
		/// </summary>
		public void ReturnPowerUpMatSelBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpMatSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 素材モンスター選択
		/// </summary>
		void ReturnPowerUpMatSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Snapshot taken on entering material selection. This is the state that
			// ReturnPowerUpMatSelBackBtnClickEnd falls back to.
			_monsterData.SelectMonstersDummy.Clear();
			foreach(var TempMonster in _monsterData.SelectMonsters)
			{
				_monsterData.SelectMonstersDummy.Add(TempMonster);
			}
			_monsterData.PowerUpMatUpdateFlag = true;
			_monsterData.PowerUpMatSelUpdateFlag = true;
			_monsterData.MonsterMatIconResetFlag = true;
			_monsterData.SortUpdateFlag = true;
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_MATSEL;
			// SortPlace is set before SortMonsters so the list is ordered for material picking.
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpMat;
			_monsterData.SortMonsters();
			_btnOn = false;
		}

		/// <summary>
		///	強化結果画面
		/// </summary>
		public void ReturnPowerUpResultBtnClick()
		{
			if(_btnOn)
			{
				return;
			}	

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnPowerUpResultBtnClickEnd);

			// ナビゲータアイコンセット
			if(_naviIconObj != null)
			{
				// The navigator icon is ended at press time, before the tween finishes and before
				// the rarity check, so it ends even if a warning stops the power-up.
				NaviIconCreate navi = _naviIconObj.GetComponent<NaviIconCreate>();
				navi.SetNaviIconEnd();
			}
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	強化結果画面
		/// </summary>
		void ReturnPowerUpResultBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}

			// 変数に結果を保存
			if(_monsterData.SelectMonsters.Count > 0)
			{ // 素材選択されている
				// レア素材が入っていたら警告
				foreach(var TempMonster in _monsterData.SelectMonsters)
				{
					// A single material with Rarity of 3 or more stops the power-up. Example:
					// rarities 1, 2, 3 trigger on the third; the warning is shown,
					// RareIconUpdateFlag is raised and the method returns before PowerUpResultFlag
					// or the server call.
					if(TempMonster.Rarity >= 3)
					{ 
						_btnOn = false;
		
						_monsterData.SetMaskDisp(false);
						_monsterData.RareIconUpdateFlag = true;
						_scene.WarningDisp(true,"WarningPowerUpRare");
						return;
					}
				}	
				// Set only after every material passed the rarity check. The strengthen request
				// and the switch to POWERUP_DIRECT follow.
				_monsterData.PowerUpResultFlag = true;
				// 専用サーバー通信
				_monsterData.OnServerStrengthenMonster_();
				_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_DIRECT;	// 演出開始画面
			}
			else
			{ // 素材選択されていない
				// No materials selected: no server call and no screen change, only the
				// WarningNoMonster dialog.
				_monsterData.SetMaskDisp(false);
				_scene.WarningDisp(true,"WarningNoMonster");
			}
			_btnOn = false;

		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		public void ReturnEvolveBaseSelBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveBaseSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		void ReturnEvolveBaseSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Same shape as ReturnPowerUpSelBtnClickEnd, but for the evolve base list. Only
			// SelectMonster is cleared here; the material lists are left untouched.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_BASESEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.EvolveBase;
			_monsterData.SelectMonster = null;
			_monsterData.SortUpdateFlag = true;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へキャンセルボタン
		/// </summary>
		public void ReturnEvolveBaseSelCancelBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveBaseSelCancelBtnClickEnd);	
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へキャンセルボタン
		/// </summary>
		void ReturnEvolveBaseSelCancelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Cancel back to the evolve base list. It sets no flags and does not re-sort.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_BASESEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.EvolveBase;
			_monsterData.SelectMonster = null;
			_btnOn = false;
		}

		/// <summary>
		/// 進化・強化素材選択
		/// </summary>
		public void ReturnEvolveConfirmBtnClick()
		{
			// Checked before _btnOn. A base monster whose EvolutionCoin is zero or less makes this
			// button inert: no tween, no sound, no lock.
			Monster monDate = (base.GetComponent<MonsterIconData>()).BaseMonster;
			if(monDate.EvolutionCoin <= 0)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveConfirmBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化素材選択
		/// </summary>
		void ReturnEvolveConfirmBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// BaseMonster is read again at end time, not carried over from the press.
			Monster monDate = (base.GetComponent<MonsterIconData>()).BaseMonster;
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM;
			_monsterData.SelectMonster = monDate;
			_monsterData.EvolveAfterUpdateFlag = true;
			_monsterData.EvolveIconUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;	
			_monsterData.OnServerNewReset_();		
			_btnOn = false;
		}

		/// <summary>
		///	進化結果画面の決定ボタン
		/// </summary>
		public void ReturnEvolveResultBtnClick()
		{
			if(_btnOn)
			{
				return;
			}
	
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveResultBtnClickEnd);

			// ナビゲータアイコンセット
			if(_naviIconObj != null)
			{
				NaviIconCreate navi = _naviIconObj.GetComponent<NaviIconCreate>();
				navi.SetNaviIconEnd();
			}
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化結果画面の戻るボタン
		/// </summary>
		void ReturnEvolveResultBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// サーバーに問い合わせる
			_monsterData.OnServerEvolveMonster_();
			// Reached right after OnServerEvolveMonster_ is called on the line above. The screen
			// then switches to EVOLVE_DIRECT, and PowerUpResultFlag is raised as on the power-up
			// and skill-up result paths.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_DIRECT;
			_monsterData.PowerUpResultFlag = true;
			_btnOn = false;
		}

		/// <summary>
		/// 売却選択画面の決定ボタンクリック
		/// </summary>
		public void ReturnSellMonsterEnterBtnClick()	
		{
			if(_btnOn)
			{
				return;
			}	
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSellMonsterEnterBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 売却選択画面の決定ボタンクリック
		/// </summary>
		void ReturnSellMonsterEnterBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// This End never changes root_id. With materials selected it always ends in a dialog:
			// WarningSellRare if any has Rarity of 3 or more, otherwise WarningSell. With none
			// selected it only releases the button and hides the mask.
			if(_monsterData.SelectMonsters.Count > 0)
			{ // 素材選択されている	
				// レア素材が入っていたら警告
				foreach(var TempMonster in _monsterData.SelectMonsters)
				{
					if(TempMonster.Rarity >= 3)
					{
						_btnOn = false;
						_monsterData.RareIconUpdateFlag = true;
						_scene.WarningDisp(true,"WarningSellRare");
						return;
					}
				}
				_btnOn = false;
				_monsterData.RareIconUpdateFlag = true;
				_scene.WarningDisp(true,"WarningSell");
			}
			else
			{ // 素材選択されていない
				_btnOn = false;
				_monsterData.SetMaskDisp(false);
			}
		}

		/// <summary>
		/// モンスター売却へ遷移
		/// </summary>
		public void ReturnSellMonsterBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSellMonsterBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// モンスター売却へ遷移
		/// </summary>
		void ReturnSellMonsterBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Entering the sell screen. Both sale totals and all selections are zeroed before the
			// list is re-sorted for Sell.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SELL_MONSTER;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.Sell;
			_monsterData.SellCoinNum = 0;
			_monsterData.SellGeaNum = 0;
			_monsterData.SelectMonster = null;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		///	進化      
		/// </summary>
		public void ReturnEvolveItemBoxBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveItemBoxBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化      
		/// </summary>
		void ReturnEvolveItemBoxBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_ITEMBOX;
			// Opens the evolve item box. EvolveItemUpdateFlag is cleared while
			// EvolveIconUpdateFlag is raised.
			_monsterData.EvolveItemUpdateFlag = false;
			_monsterData.EvolveIconUpdateFlag = true;
			_btnOn = false;
		}

		/// <summary>
		///	モンスターリストへ戻る
		/// </summary>
		public void ReturnMonsterListBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMonsterListBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	モンスターリストへ戻る
		/// </summary>
		void ReturnMonsterListBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			// Returns to the monster list sorted in MonsterList mode. Unlike most other back
			// paths, the selection lists are left as they are.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_LIST;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.MonsterList;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.MonsterBaseIconResetFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		public void ReturnSkillUpBaseSelBtnClick()
		{
			// This entry is gated on SkillUpOpenFlag instead of TutorialFlag. While skill-up is
			// not open the button does nothing.
			if(!_monsterData.SkillUpOpenFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpBaseSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化ベースモンスター選択へ戻るボタン
		/// </summary>
		void ReturnSkillUpBaseSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpBase;
			_monsterData.PartyMemberUpdateFlag = true;
			_monsterData.MonsterBaseIconResetFlag = true;

			_monsterData.SelectMonster = null;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SelectMonstersDummy.Clear();
			_monsterData.NeedCoinNum = 0;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		/// 進化・強化素材モンスター選択から確認へ戻るボタン
		/// </summary>
		public void ReturnSkillUpConBackBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpConBackBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 進化・強化素材モンスター選択から確認へ戻るボタン
		/// </summary>
		void ReturnSkillUpConBackBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpBase;
			_monsterData.SelectMonster = null;
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.SelectMonstersDummy.Clear();
			_monsterData.NeedCoinNum = 0;
			// Unlike the power-up back path, GetExpNum is not reset here; only attack and HP up
			// and add are zeroed.
			_monsterData.GetAtkUp = _monsterData.GetHpUp = 0;
			_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
			_btnOn = false;
		}

		/// <summary>
		///	進化・強化ベースモンスター選択へ進むボタン
		/// </summary>
		public void ReturnSkillUpConfirmBtnClick()
		{
			if(_btnOn)
			{
				return;
			}
			// Here _btnOn is checked first. During the tutorial the press then goes through only
			// when the TapReaction on this object has no NoTapSignalObj.
			if(_monsterData.TutorialFlag)
			{
				TapReaction tapReaction = base.GetComponent<TapReaction>();
				if(tapReaction.NoTapSignalObj != null)
				{ // 押せないようにしている
					return;
				}
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpConfirmBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}	

		/// <summary>
		///	強化結果画面の決定ボタン
		/// </summary>
		void ReturnSkillUpConfirmBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM;
			// Enters skill-up confirm with this icon's monster as base. The material, button and
			// icon flags are raised together so the whole confirm screen is rebuilt.
			_monsterData.SelectMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
			_monsterData.PowerUpMatUpdateFlag = true;
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.PowerUpMatSelUpdateFlag = true;	
			_monsterData.EnterBtnUpdateFlag = true;
			_monsterData.IconConfUpdateFlag = true;
			_monsterData.OnServerNewReset_();
			_btnOn = false;
		}

		/// <summary>
		///	スキルアップ素材モンスター選択結果画面への戻るボタン
		/// </summary>
		public void ReturnSkillUpMatSelBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpMatSelBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	スキルアップ素材モンスター選択結果画面への戻るボタン
		/// </summary>
		void ReturnSkillUpMatSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_MATSEL;
			_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpMat;
			// Snapshot for the skill-up material list, the counterpart of the power-up one,
			// restored by ReturnSkillUpMatSelBackBtnClickEnd.
			_monsterData.SelectMonstersDummy.Clear();
			foreach(var TempMonster in _monsterData.SelectMonsters)
			{
				_monsterData.SelectMonstersDummy.Add(TempMonster);
			}
			_monsterData.PowerUpMatUpdateFlag = true;
			_monsterData.PowerUpMatSelUpdateFlag = true;
			_monsterData.MonsterMatIconResetFlag = true;
			_monsterData.SortUpdateFlag = true;
			_monsterData.SortMonsters();
			_btnOn = false;
		}

		/// <summary>
		/// 素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		public void ReturnSkillUpMatSelEnterBtnClick()
		{
			if(_btnOn)
			{
				return;
			}
			
			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpMatSelEnterBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// 素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		void ReturnSkillUpMatSelEnterBtnClickEnd()
		{		
			if(!_btnOn)
			{
				return;
			}
			// Commits the materials by copying them into SelectMonstersDummy again, then returns
			// to SKILLUP_CONFIRM with SkillUpBaseUpdateFlag among the refresh flags.
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM;
			_monsterData.SelectMonstersDummy.Clear();
			foreach(var TempMonster in _monsterData.SelectMonsters)
			{
				_monsterData.SelectMonstersDummy.Add(TempMonster);
			}
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.SkillUpBaseUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;
			_monsterData.IconConfUpdateFlag  = true;
			_btnOn = false;
		}

		/// <summary>
		/// スキルアップ素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		public void ReturnSkillUpMatSelBackBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpMatSelBackBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		/// スキルアップ素材モンスター選択結果画面からの戻るボタン
		/// </summary>
		void ReturnSkillUpMatSelBackBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM;
			_monsterData.MonsterMatUpdateFlag = true;
			// Clears the lists and the preview values first, then refills SelectMonsters from the
			// snapshot, so only the saved materials remain.
			_monsterData.SelectMonsters.Clear();
			_monsterData.SelectNumObj.Clear();
			_monsterData.NeedCoinNum = 0;
			_monsterData.GetAtkUp = _monsterData.GetHpUp = 0;
			_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
			foreach(var TempMonster in _monsterData.SelectMonstersDummy)
			{
				_monsterData.SelectMonsters.Add(TempMonster);
			}
			_monsterData.MonsterMatUpdateFlag = true;
			_monsterData.EnterBtnUpdateFlag = true;
			_monsterData.IconConfUpdateFlag = true;
			_btnOn = false;
		}

		/// <summary>
		///	スキルアップ素材モンスター選択結果画面
		/// </summary>
		public void ReturnSkillUpResultBtnClick()
		{
			if(_btnOn)
			{
				return;
			}	

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnSkillUpResultBtnClickEnd);

			// ナビゲータアイコンセット
			if(_naviIconObj != null)
			{
				NaviIconCreate navi = _naviIconObj.GetComponent<NaviIconCreate>();
				navi.SetNaviIconEnd();
			}
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	スキルアップ素材モンスター選択結果画面
		/// </summary>
		void ReturnSkillUpResultBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}

			// 変数に結果を保存
			if(_monsterData.SelectMonsters.Count > 0)
			{ // 素材選択されている
				// レア素材が入っていたら警告
				foreach(var TempMonster in _monsterData.SelectMonsters)
				{
					// Same threshold as power-up and sell: any material with Rarity of 3 or more
					// shows WarningSkillUpRare and returns before the server call.
					if(TempMonster.Rarity >= 3)
					{
						_monsterData.RareIconUpdateFlag = true;
						_monsterData.SetMaskDisp(false);
						_btnOn = false;				
						_scene.WarningDisp(true,"WarningSkillUpRare");
						return;
					}
				}
				// 専用サーバー通信
				_monsterData.OnServerSkillUpMonster_();
				// The screen switches to SKILLUP_DIRECT after OnServerSkillUpMonster_ has been
				// called on the line above, then PowerUpResultFlag is raised.
				_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_DIRECT;	// 強化内容演出開始画面
				_monsterData.PowerUpResultFlag = true;
			}
			else
			{ // 素材選択されていない
				_monsterData.SetMaskDisp(false);
				_scene.WarningDisp(true,"WarningNoMonster");
			}
			_btnOn = false;
		}

		/// <summary>
		///	図鑑画面へ遷移
		/// </summary>
		public void ReturnIllustratedSelBtnClick()
		{
			if(_monsterData.TutorialFlag)
			{
				return;
			}	

			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnIllustratedSelBtnClickEnd);

			_monsterData.SePlay(_seName);
			// 図鑑通信
			_monsterData.OnServerGetMonsterLibrary();

			// The library request on the line above is made at press time, not in the End method,
			// so it runs while the press animation plays; the End method only switches to
			// ILLUSTRATED_SEL.
			_btnOn = true;
		}

		/// <summary>
		///	図鑑画面へ遷移
		/// </summary>
		void ReturnIllustratedSelBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}
			_scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL;
			_btnOn = false;
		}

		/// <summary>
		///	進化素材の入手ダイアログ表示
		/// </summary>
		public void ReturnEvolveGetIconBtnClick()
		{
			if(_btnOn)
			{
				return;
			}	

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnEvolveGetIconBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		/// <summary>
		///	進化素材の入手ダイアログ表示
		/// </summary>
		void ReturnEvolveGetIconBtnClickEnd()
		{
			if(!_btnOn)
			{
				return;
			}	

			// The lock is released and the mask hidden before the dialog data is set. The item
			// sprite name comes from this object's UISprite, and the item id comes from the parent
			// GameObject's name through GetItemMaterialId.
			_btnOn = false;
			_monsterData.SetMaskDisp(false);
			_monsterData.SelectEvolveItemName = GetComponent<UISprite>().spriteName;
			_monsterData.EvolveGetItemUpdateFlag = true;
			_monsterData.EvolveGetItemId = _monsterData.GetItemMaterialId(this.transform.parent.gameObject.name);
			_scene.WarningDisp(true,"EvolveGetItemDialog");
		}

		/// <summary>
		///	モンスター詳細
		/// </summary>
		public void ReturnMonsterDetailsBtnClick()
		{
			if(_btnOn)
			{
				return;
			}

			TweenScale tweenScale = _monsterData.SetBtnClickAnime(base.gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, ReturnMonsterDetailsBtnClickEnd);
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		 	
		/// <summary>
		///	モンスター詳細
		/// </summary>
		void ReturnMonsterDetailsBtnClickEnd()
		{
			// The BaseMonster null check wraps the _btnOn check. When the icon holds no monster,
			// the screen does not change; the tap is released and the mask hidden.
			if((base.GetComponent<MonsterIconData>()).BaseMonster != null)
			{
				if(!_btnOn)
				{
					return;
				}
				// Looks up the scene again by the same "MonsterBox" name that Start used, instead
				// of reading _scene.
				SceneMonsterBox scene = (GameObject.Find("MonsterBox")).GetComponent<SceneMonsterBox>();
				scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_DETAILS;
				_monsterData.DetailsMonster = (base.GetComponent<MonsterIconData>()).BaseMonster;
				// PowerUpResultFlag is also raised here when the details screen opens, as on the
				// result paths.
				_monsterData.PowerUpResultFlag = true;
				_monsterData.OnServerNewReset_();
				_btnOn = false;
			}
			else if(_btnOn)
			{
				_btnOn = false;
				_monsterData.SetMaskDisp(false);
			}
		}


		/// <summary>
		/// 押されてもいいかチェック
		/// </summary>
		public void OnNoTapCheck(bool isPressed)
		{
			// Both checks read the TapReaction on this object. When the tutorial or the closed
			// skill-up case applies, they hand off to SetAllEnable and return before the _btnOn
			// test.
			TapReaction tapReaction = base.GetComponent<TapReaction>();
			// チュートリアル中の場合
			if(_monsterData.TutorialFlag)
			{
				// 押しっぱなしでモーションを止めてはいけないボタン以外を一律押せないようにする
				if(base.gameObject.name != "SkillUpButton")
				{
					tapReaction.SetAllEnable();
					return;
				}
			}

			// クエストが開放されていない
			if(!_monsterData.SkillUpOpenFlag && base.gameObject.name == "SkillUpButton")
			{
				tapReaction.SetAllEnable();
				return;
			}

			// While a press is in flight, isPressed is not passed on, so SetPressCheck only sees
			// input for idle buttons.
			if(_btnOn)
			{
				return;
			}
			tapReaction.SetPressCheck(isPressed);
		}

		/// <summary>
		/// 押されてもいいかチェック
		/// </summary>
		public void OnNoGragOutCheck()
		{
			// Same decision order as OnNoTapCheck, tutorial first, then the skill-up gate, then
			// _btnOn, but it ends in SetDragOut for a drag leaving the button.
			TapReaction tapReaction = base.GetComponent<TapReaction>();
			// チュートリアル中の場合
			if(_monsterData.TutorialFlag)
			{
				// 押しっぱなしでモーションを止めてはいけないボタン以外を一律押せないようにする
				if(base.gameObject.name != "SkillUpButton")
				{
					tapReaction.SetAllEnable();
					return;
				}
			}

			// クエストが開放されていない
			if(!_monsterData.SkillUpOpenFlag && base.gameObject.name == "SkillUpButton")
			{
				tapReaction.SetAllEnable();
				return;
			}

			if(_btnOn)
			{
				return;
			}
			tapReaction.SetDragOut();
		}
	}
}
