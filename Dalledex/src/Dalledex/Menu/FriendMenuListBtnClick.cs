/*
 * Handles a tap on one row of the friend list. After the shared click tween finishes, the chosen
 * friend's entry in SortFriendList is copied into the Info fields of FriendMenuData. Two one-shot
 * flags are then raised for the detail view and the count display, and root_id on SceneFriendMenu
 * is set to 2. The row is identified only by the digits at the end of its GameObject name.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuListBtnClick : MonoBehaviour {
	
		private FriendMenuData _friendmenuData;
		private GameObject obj;
	
        [SerializeField]
        private string _seName;

		void Awake()
		{
			// obj is cached in Awake so the click handler can read the row's name later.
			this.obj = this.gameObject;
			
			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

		}

		public void FriendListInGameDetailBtnClickAnim()
		{
			TweenScale tween = _friendmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			// The detail logic is attached to the tween's onFinished, so it runs after the press
			// animation rather than on the tap itself.
			EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(FriendListInGameDetailBtnClick));
		}

		public void FriendListInGameDetailBtnClick () {

			// DetailUpdateFlag is polled and cleared by FriendMenuSearchResultUI. Raising it
			// before the copy below is harmless because that poll happens in a later Update, after
			// this method returns.
			_friendmenuData.DetailUpdateFlag = true;

			_friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);

			// Asks the in-game friend count labels to refresh on their next LateUpdate.
			_friendmenuData.FriendCountMaxViewFlag = true;


			// objオブジェクトの名前の最後数字取得
			string key = obj.name.Substring(10);
			// Substring(10) drops the first ten characters of the name. For a ten-character prefix
			// followed by "12", index is 12. int.Parse throws if the rest is not a whole number,
			// and the index must fall inside SortFriendList.
			int index = int.Parse(key);

			// These Info fields are the only source ShowDetail reads from, so every value the
			// detail panel shows must be copied here.
			_friendmenuData.InfoFriendCode = _friendmenuData.SortFriendList[index].FriendCode;
			_friendmenuData.InfoFriendUserID = _friendmenuData.SortFriendList[index].UserId;
			_friendmenuData.InfoFriendName = _friendmenuData.SortFriendList[index].Name;
			_friendmenuData.InfoFriendMessage = _friendmenuData.SortFriendList[index].Message;
			_friendmenuData.InfoFriendLevel = _friendmenuData.SortFriendList[index].Level;
			_friendmenuData.InfoFriendRank = _friendmenuData.SortFriendList[index].PartyRank;

			_friendmenuData.InfoFriendIsFriend = _friendmenuData.SortFriendList[index].IsFriend;

			_friendmenuData.InfoLeaderMonsterModelId = _friendmenuData.SortFriendList[index].LeaderMonsterModelId;
			_friendmenuData.InfoLeaderName = _friendmenuData.SortFriendList[index].LeaderName;
			_friendmenuData.InfoLeaderLevel = _friendmenuData.SortFriendList[index].LeaderLevel;
			_friendmenuData.InfoLeaderRarity = _friendmenuData.SortFriendList[index].LeaderRarity;
			_friendmenuData.InfoLeaderMaxLevel = _friendmenuData.SortFriendList[index].LeaderMaxLevel;
			// LeaderType is cast to long because ShowDetail switches on InfoLeaderType as a long.
			_friendmenuData.InfoLeaderType = (long)_friendmenuData.SortFriendList[index].LeaderType;
			_friendmenuData.InfoLeaderHp = _friendmenuData.SortFriendList[index].LeaderHp;
			_friendmenuData.InfoLeaderAtk = _friendmenuData.SortFriendList[index].LeaderAttack;
			_friendmenuData.InfoLeaderCost = _friendmenuData.SortFriendList[index].LeaderCost;
			_friendmenuData.InfoLeaderAttackSkillId = _friendmenuData.SortFriendList[index].LeaderSkillName;
			_friendmenuData.InfoLeaderAttackDescription = _friendmenuData.SortFriendList[index].LeaderSkillDescription;
			_friendmenuData.Infoleader_tapskill_id = _friendmenuData.SortFriendList[index].TapSkillId;
			_friendmenuData.Infoleader_LeaderSkillEffectValue = _friendmenuData.SortFriendList[index].LeaderSkillEffectValue;

			SceneFriendMenu friendmenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
			friendmenu.root_id = 2;


		}


	}
}
