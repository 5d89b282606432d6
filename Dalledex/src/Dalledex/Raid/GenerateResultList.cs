/*
 * Fills the result grid with one cell per attacker of the selected raid boss, showing name and
 * damage. Each cell's friend request button gets that attacker's UserId. The participant count and
 * the no-result label are then updated. Update rebuilds when AttackResultListUpdateFlag is false
 * and sets it true, so a refresh is requested by clearing the flag.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Raid {
	public class GenerateResultList : MonoBehaviour {
		
		GameObject sc;
		GameObject grd;

		//Cell関連
		public GameObject ResultObj;

		//参照用変数
		RaidMenuData _raidmenuData;

		//カウント用
		int nextId;

		//参加人数のカウント
		long joinNum;

		GameObject noResultObject;

		void Awake()
		{
			sc = this.gameObject;
			grd = sc.transform.Find("ResultGrid").gameObject;
			
			nextId = 0;
			joinNum = 0;
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(_raidmenuData.AttackResultListUpdateFlag == false)
			{
				_raidmenuData.AttackResultListUpdateFlag = true;

				DeleteCell();
				GenerateList();
			}
		}

		public void GenerateList()
		{
			//選択しているボスのIDを取る
			int selectRaidMonster = _raidmenuData.SelectRaidMonster;
			// Throws if SelectRaidMonster is outside RaidInfo. Only attackers whose BossId equals
			// this Id get a cell.
			string bossID = _raidmenuData.RaidInfo[selectRaidMonster].Id;
			//加算情報の初期化
			nextId = 0;
			joinNum = 0;

			//ボタン生成
			foreach(RaidAttackerInfo Info in _raidmenuData.RaidAttackerInfo)
			{
				if (bossID != Info.BossId)
				{
					continue;
				}
				//Cell生成
				GameObject cell = (GameObject)GameObject.Instantiate(ResultObj, Vector3.zero, Quaternion.identity);
				cell.transform.parent = this.transform;
				cell.transform.localScale = Vector3.one;
				
				// transform.parent keeps the world transform, so the cell enters the grid at this
				// object's world scale.
				cell.transform.parent = grd.transform;
				cell.name = "ResultBtn" + nextId.ToString();
				
				RaidMenuMemberFrirendRequestBtn frirendRequestBtn = (RaidMenuMemberFrirendRequestBtn)cell.transform.FindChild("FriendRequestBtn").GetComponent<RaidMenuMemberFrirendRequestBtn>();
				frirendRequestBtn.friendID = Info.UserId;

				//プレイヤーの名前を表示
				UILabel playerLabel = (UILabel)cell.transform.Find("PlayerNameFont").GetComponent<UILabel>();
				playerLabel.text = Info.UserName;
				
				//与ダメージを表示
				UILabel damageNumLabel = (UILabel)cell.transform.Find("DamageNumFont").GetComponent<UILabel>();
				
				// Cast to int, then grouped; for example, 1234567 becomes 1,234,567 where the
				// culture groups with commas.
				int damageCount = (int)Info.Damage;
				
				string damageNum = string.Format("{0:#,0}", damageCount);
				damageNumLabel.text = damageNum;
				
				nextId++;

				joinNum++;
			}
			
			//ScrollView更新
			UIGrid grid = grd.GetComponent("UIGrid") as UIGrid;
			grid.Reposition();
			
			sc.GetComponentInChildren<UIScrollView>().ResetPosition();
			
			SetParticipantsNumber();
			
			// Cached on first use, because GameObject.Find skips inactive objects and this label
			// is deactivated below whenever there are results.
			if(noResultObject == null) noResultObject = GameObject.Find("ResultNoAttackFont");
			if(joinNum == 0)
			{
				noResultObject.SetActive(true);
			}
			else
			{
				noResultObject.SetActive(false);
			}
		}
		
		void SetParticipantsNumber()
		{
			GameObject joinbg = GameObject.Find("ResultParticipantsBG").gameObject;
			UILabel joinLabel = (UILabel)joinbg.transform.Find("ParticipantsNumFont").GetComponent<UILabel>();
			
			long joinString = joinNum;
			
			joinLabel.text = joinString.ToString();
		}

		public void DeleteCell()
		{
			if(this.grd != null)
			{
				Transform t = grd.transform;

				// Ends because NGUITools.Destroy detaches child 0 from the grid at once.
				while (t.childCount > 0)
				{
					NGUITools.Destroy(t.GetChild(0).gameObject);
				}
			}
		}
	}
}
