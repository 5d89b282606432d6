/*
 * Fills the relief grid with one cell per RescueList entry, showing name, time since last play,
 * leader icon and level, player level, friend mark and party rank. Update rebuilds when
 * RescueListUpdateFlag is set and clears the flag. nextId starts at zero in Awake and only grows,
 * so cell names keep counting across rebuilds. For example, two rebuilds of three entries give
 * ReliefBtn3 to ReliefBtn5 the second time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Raid {
	public class GenerateReliefList : MonoBehaviour {
		
		//参照用変数
		RaidMenuData _raidmenuData;

		GameObject sc;
		GameObject grd;
		
		//Cell関連
		public GameObject ReliefObj;

		int nextId;

		long member_num;

		void Awake()
		{
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			sc = this.gameObject;
			grd = sc.transform.Find("ReliefGrid").gameObject;
			
			nextId = 0;
		}
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			//リストアップデート許可
			if (_raidmenuData.RescueListUpdateFlag == true)
			{
				_raidmenuData.RescueListUpdateFlag = false;

				DeleteCell();
				GenerateList();
				GameHelper.Log("List Update!!!");
			}
			
		}
		
		public void GenerateList()
		{
			//ボタン生成
			foreach (OtherUser friend in _raidmenuData.RescueList)
			{
				GameObject obj = NGUITools.AddChild(grd, ReliefObj);
				obj.name = "ReliefBtn" + nextId.ToString();
				
				//プレイヤー名表示
				
				UILabel userNameLabel = (UILabel)obj.transform.Find("MemberNameFont").GetComponent<UILabel>();
				userNameLabel.text = friend.Name;
				
				
				//最終ログイン時間表示
				UILabel pasttimeLabel = (UILabel)obj.transform.Find("LastPlayTimeFont").GetComponent<UILabel>();
				
				string utc = DateTime.UtcNow.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss");
				DateTime utc2 = DateTime.Parse(utc);
				// Current time is nine hours ahead of UTC in whole seconds. LatestDate is parsed
				// from its string, so a format DateTime.Parse cannot read throws here.
				DateTime latestDate = DateTime.Parse(friend.LatestDate);
				
				GameHelper.Log("friend.LatestDate" + friend.LatestDate);
				GameHelper.Log(utc);
				TimeSpan span = utc2 - latestDate;
				GameHelper.Log(span);
				GameHelper.Log(span.Days);
				GameHelper.Log(span.Hours);
				GameHelper.Log(span.Minutes);
				GameHelper.Log(span.Seconds);
				
				//日　→　時　→　分　→　秒

				if (0 < span.Days)
				{
					pasttimeLabel.text = span.Days.ToString() + "日前";
				}
				else if (0 < span.Hours)
				{
					pasttimeLabel.text = span.Hours.ToString() + "時間前";
				}
				else if (0 < span.Minutes)
				{
					pasttimeLabel.text = span.Minutes.ToString() + "分前";
				}
				else
				{
					pasttimeLabel.text = span.Seconds.ToString() + "秒前";
				}
				
				//リーダー情報表示
				
				//リーダーモンスターのアイコン
				GameObject icon = (GameObject)obj.transform.FindChild("LeaderIcn").gameObject;
				IconChange(friend.LeaderMonsterModelId, icon);
				
				//リーダーモンスターのレベル
				NumberOfSprites leaderLevelLabel = (NumberOfSprites)obj.transform.FindChild("RescueListCellFriendLevel").GetComponent<NumberOfSprites>();

				//リーダーが最大レベルで育てられてる場合はMAXと表示
				if (friend.LeaderLevel == friend.LeaderMaxLevel) {
					// At max level the text becomes M with only the yellow flag on; otherwise it
					// is L plus the level with every color flag off.
					leaderLevelLabel.text = "M";
					leaderLevelLabel.Yellow = true;
					leaderLevelLabel.Red = false;
					leaderLevelLabel.Green = false;
				}
				else {
					leaderLevelLabel.text = "L" + friend.LeaderLevel.ToString();
					leaderLevelLabel.Yellow = false;
					leaderLevelLabel.Red = false;
					leaderLevelLabel.Green = false;
				}
				
				//プレイヤーランク表示
				UILabel rankLabel = (UILabel)obj.transform.Find("RankNumFont").GetComponent<UILabel>();
				rankLabel.text = friend.Level.ToString();
				
				//フレンドな場合
				if (friend.IsFriend)
				{
					//FriendIcon表示
					GameObject nc = (GameObject)obj.transform.FindChild("friendicn").gameObject;
					nc.SetActive(true);
				}
				
				//リーダーランク表示
				GameObject leaderRank = (GameObject)obj.transform.Find("PatyRank").gameObject;
				
				UISprite rankSprite = leaderRank.GetComponent<UISprite> ();
				int svrRank = (int)friend.PartyRank;
				rankSprite.spriteName = GameHelper.GetRankIconName(svrRank); // スプライト名を再登録
				
				UISpriteData spr = rankSprite.GetAtlasSprite ();
				UIRect rr = rankSprite.GetComponent<UIRect> ();
				Vector3 tpos = rr.transform.localPosition;
				// サイズ情報だけを渡して再更新(これで直る)
				rr.SetRect(0, 0, spr.width, spr.height);
				rr.transform.localPosition = tpos;
				
				nextId++;
			}
			
			//ScrollView更新
			UIGrid grid = grd.GetComponent("UIGrid") as UIGrid;
			grid.Reposition();
		}
		
		/// <summary>
		/// Swaps in the atlas for modelID when one is found. Otherwise the previous atlas stays,
		/// and the icon name is still set as long as the sprite has any atlas.
		/// </summary>
		public void IconChange(string modelID, GameObject icon)
		{
			UISprite sp = icon.GetComponent<UISprite>();
			GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(modelID);
			if(atlasObj != null) {
				sp.atlas = atlasObj.GetComponent<UIAtlas>();
			}
			if(sp.atlas != null) {
				sp.spriteName = GameHelper.GenerateMonsterIconName(modelID, true);
			}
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
		}
	}
}
