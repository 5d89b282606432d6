/*
 * Builds the raid boss list. Once a raid check response exists and RaidListUpdateFlag is set,
 * Update clears the flag, removes old cells and rebuilds. GenerateCheck adds a player summon
 * button outside the grid when no boss has SummonStatus Self. GenerateList then adds one cell per
 * remaining RaidInfo, with name, level, summoner, HP gauge and countdown data for its
 * RaidMenuRaidListBtn. nextId is shared by both steps and reset before each rebuild.
 */
using System;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Raid {
	public class GenerateRaidList : MonoBehaviour {
		
		GameObject sc;
		GameObject grd;
		
		//Cell関連
		public GameObject PlayerObj;
		public GameObject OtherObj;

		//プレイヤーが他のボスを召喚しているかどうか
		bool PlayerSummon;
			
		//カウント用
		int nextId;
	
		UISprite Gauge;

		//参照用変数
		RaidMenuData _raidmenuData;

		void Awake()
		{
			sc = this.gameObject;
			grd = sc.transform.Find("RaidGrid").gameObject;
			
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			nextId = 0;
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(_raidmenuData.CheckInfoRaidResponse == null)
			{
				return;
			}

			if(_raidmenuData.RaidListUpdateFlag == true)
			{
				_raidmenuData.RaidListUpdateFlag = false;

				nextId = 0;
				DeleteCell();

				GenerateCheck();
			}
		}

		void GenerateCheck()
		{
			PlayerSummon = false;
			foreach(RaidInfo info in _raidmenuData.RaidInfo)
			{
				//自分が出してるモンスターがあった場合
				if(info.SummonStatus == gv.RaidSummonStatus.Self)
				{
					PlayerSummon = true;
				}	
			}

			if(PlayerSummon == false)
			{
				//プレイヤー召喚ボタンを生成
				AddPlayerSummonBtn();
				GenerateList();
				
				// Places the grid below the summon button at y 246. When the player has already
				// summoned, the grid keeps whatever position it had.
				grd.transform.localPosition = new Vector3(-169, 95, 0);
			}
			else
			{
				GenerateList();
			}
		}

		void AddPlayerSummonBtn()
		{
			GameObject obj = NGUITools.AddChild(sc, PlayerObj);
			obj.transform.localPosition = new Vector3(-169, 246, 0);
			obj.name = "SummonBtn" + nextId.ToString();
			
		}

		void SetGaugeBar(long baseHP, long nowHP)
		{
			// Width is in pixels out of 310, truncated. With baseHP 1000 and nowHP 250 the bar is
			// 310*250/1000 = 77 wide. The position saved before SetRect is restored, so only the
			// size changes.
			long percent = (310 * (long)nowHP / (long)baseHP);
			
			UIRect rect = Gauge.GetComponent<UIRect> ();
			Vector3 tempPosition = rect.transform.localPosition;
			
			rect.SetRect(0, 0, percent, 16);
			
			rect.transform.localPosition = tempPosition;
		}

		public void GenerateList()
		{
			foreach(RaidInfo info in _raidmenuData.RaidInfo)
			{	
				// The first RaidInfo entry only moves nextId to 1 and gets no cell. Cells are
				// therefore named from SummonBtn1, apart from the summon button's SummonBtn0.
				if(nextId == 0)
				{	
					nextId++;
				}
				else
				{
					GameObject cell = (GameObject)GameObject.Instantiate(OtherObj, Vector3.zero, Quaternion.identity);
					cell.transform.parent = this.transform;
					cell.transform.localScale = Vector3.one;
					
					cell.transform.parent = grd.transform;
					cell.name = "SummonBtn" + nextId.ToString();
					
					//モンスター名表示
					UILabel nameLabel = (UILabel)cell.transform.Find("BossNameFont").GetComponent<UILabel>();
					nameLabel.text = info.Name;
					
					//モンスターレベル表示
					UILabel levelLabel = (UILabel)cell.transform.Find("BossLevelFont").GetComponent<UILabel>();
					levelLabel.text = "LV." + info.Level.ToString();
					
					//召喚したユーザー表示
					UILabel summonLabel = (UILabel)cell.transform.Find("SummonPlayerFont").GetComponent<UILabel>();
					
					//召喚したユーザー名反映
					summonLabel.text = info.SummonerName;
					
					// nowHP holds the maximum and lastHP the current HP. SetGaugeBar gets the
					// maximum as its base, and the text reads current/maximum, e.g. 250/1000.
					long nowHP = info.MaxHp;
					long lastHP = info.Hp;
					
					//最初は倒された瞬間そのままになるので、足りない場合は1にする
					if (lastHP == 0)
					{
						lastHP = 1;
					}
					
					//ゲージバー変更
					Gauge = (UISprite)cell.transform.Find("GaugeBar").GetComponent<UISprite>();
					SetGaugeBar(nowHP, lastHP);
					
					//HP表示ゲージ
					NumberOfSprites bossHPLabel = (NumberOfSprites)cell.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
					
					bossHPLabel.text = lastHP.ToString() + "/" + nowHP.ToString();

					RaidMenuRaidListBtn raidSetFieldObj = cell.GetComponent<RaidMenuRaidListBtn>();
					//次の時間計算用
					string utc = DateTime.UtcNow.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss");
					DateTime utc2 = DateTime.Parse(utc);
					DateTime following = info.LastTime;
					TimeSpan span = following - utc2;

					raidSetFieldObj.sec = (long)span.TotalSeconds;
					raidSetFieldObj.raidStatus = (long)info.SummonStatus;
					raidSetFieldObj.raidAliveStatus = (long)info.AliveStatus;
					raidSetFieldObj.raidID = info.Id;

					nextId++;
				}


			}
			
			//ScrollView更新
			UIGrid grid = grd.GetComponent("UIGrid") as UIGrid;
			grid.Reposition();
			
			UIScrollView scrollView = sc.GetComponent<UIScrollView>();
			scrollView.ResetPosition();
		}
		
		public void DeleteCell()
		{

			if(this.grd != null)
			{
				Transform t = grd.transform;

				while (t.childCount > 0)
				{
					NGUITools.Destroy(t.GetChild(0).gameObject);
				}
			}
			GameObject obj = null;
			// The summon button is a child of this object rather than the grid, so it is found by
			// name and destroyed separately.
			obj = GameObject.Find("SummonBtn0");
			if(obj != null)
			{
				NGUITools.Destroy(obj);
			}
		}
	}
}
