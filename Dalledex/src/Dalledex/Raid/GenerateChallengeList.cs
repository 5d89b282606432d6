/*
 * Fills the challenge grid with one cell per attacker of the selected raid boss, then updates the
 * participant count and the no-attacker label. Update rebuilds whenever AttackListUpdateFlag is
 * false and sets it back to true, so other code requests a refresh by clearing the flag.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Raid {
	public class GenerateChallengeList : MonoBehaviour {
		
		GameObject sc;
		GameObject grd;

		//Cell関連
		public GameObject ChallengeObj;

		//参照用変数
		RaidMenuData _raidmenuData;
		
		//カウント用
		int nextId;

		//参加人数のカウント
		long joinNum;

		//「まだ誰も挑戦してません」オブジェクト
		GameObject noAttackObject;

		void Awake()
		{
			sc = this.gameObject;
			grd = sc.transform.Find("ChallengeGrid").gameObject;
			
			nextId = 0;
			joinNum = 0;
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(_raidmenuData.AttackListUpdateFlag == false)
			{
				_raidmenuData.AttackListUpdateFlag = true;

				DeleteCell();
				GenerateList();
			}
		}
		
		public void GenerateList2()
		{
			//ボタンの生成
			GameObject obj = (GameObject)GameObject.Instantiate(ChallengeObj, Vector3.zero, Quaternion.identity);
			obj.transform.parent = this.transform;
			obj.transform.localScale = Vector3.one;

			obj.transform.parent = grd.transform;
			obj.name = "SummonBtn";

			//ScrollView更新
			UIGrid grid = grd.GetComponent("UIGrid") as UIGrid;
			grid.Reposition();
			
			sc.GetComponentInChildren<UIScrollView>().ResetPosition();
		}

		public void GenerateList()
		{
			int selectMonster = _raidmenuData.SelectRaidMonster;
			// Throws if SelectRaidMonster is outside RaidInfo. Attackers are matched to that boss
			// by Id.
			string bossID = _raidmenuData.RaidInfo[selectMonster].Id;

			//加算情報の初期化
			nextId = 0;
			joinNum = 0;
			
			//ボタン生成
			foreach(RaidAttackerInfo info in _raidmenuData.RaidAttackerInfo)
			{
				if (bossID != info.BossId)
				{
					continue;
				}
				
				//Cell生成
				GameObject cell = (GameObject)GameObject.Instantiate(ChallengeObj, Vector3.zero, Quaternion.identity);
				cell.transform.parent = this.transform;
				cell.transform.localScale = Vector3.one;
				
				// Assigning transform.parent keeps the world transform. After a local scale of one
				// under this object, the cell keeps this object's world scale when it moves into
				// the grid.
				cell.transform.parent = grd.transform;
				cell.name = "SummonBtn" + nextId.ToString();
				
				//プレイヤーの名前を表示
				UILabel playerLabel = (UILabel)cell.transform.Find("PlayerNameFont").GetComponent<UILabel>();
				playerLabel.text = info.UserName;
				
				//与ダメージを表示
				UILabel damageNumLabel = (UILabel)cell.transform.Find("DamageNumFont").GetComponent<UILabel>();
				
				// Damage is cast to int and formatted with group separators. For example, 1234567
				// shows as 1,234,567 where the culture groups with commas.
				int damage = (int)info.Damage;
				string damageNum = string.Format("{0:#,0}", damage);
				damageNumLabel.text = damageNum;
				
				joinNum++;
			}

			//ScrollView更新
			UIGrid grid = grd.GetComponent("UIGrid") as UIGrid;
			grid.Reposition();
			
			sc.GetComponentInChildren<UIScrollView>().ResetPosition();

			SetJoinNumber();	
			
			//0人の時は「まだ誰も挑戦してません」オブジェクト表示
			if(noAttackObject == null)
			{
				// Looked up once and cached, because GameObject.Find returns only active objects
				// and this label is deactivated below when anyone has attacked.
				noAttackObject = GameObject.Find("ChallengeNoAttackFont").gameObject;
			}
			if(joinNum == 0)
			{
				noAttackObject.SetActive(true);
			}
			else
			{
				noAttackObject.SetActive(false);
			}
		}
		
		void SetJoinNumber()
		{
			GameObject joinbg = GameObject.Find("ChallengeParticipantsBG").gameObject;
			UILabel joinLabel = (UILabel)joinbg.transform.Find("ParticipantsNumFont").GetComponent<UILabel>();
			
			long joinString = joinNum;
			
			joinLabel.text = joinString.ToString();
		}

		public void DeleteCell()
		{
			if(this.grd != null)
			{
				Transform t = grd.transform;

				// The loop ends because each NGUITools.Destroy call takes child 0 out of the grid
				// at once.
				while (t.childCount > 0)
				{
					NGUITools.Destroy(t.GetChild(0).gameObject);
				}
			}
		}
	}
}
