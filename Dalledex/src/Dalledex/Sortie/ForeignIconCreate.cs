/*
 * Builds the scrolling list of helper cards for the sortie screen from SortieData.FriendAssistant,
 * and rebuilds it whenever SortieData.ForeignUpdateFlag is raised. Start finds the shared
 * SortieData object. Update watches the flag, clears it, destroys the previous cards through
 * IconDel and then calls IconCreate. IconCreate makes one _iconObject card per helper, fills each
 * part of the card through the public setter methods, and adds spacer objects from _hitObject
 * below the cards. Every created object is recorded in _foreignIconList so the next rebuild can
 * remove them all, and an empty helper list also shows a warning through SceneSortieMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Dalledex.Model;

namespace Dalledex.Sortie
{	
	public class ForeignIconCreate : MonoBehaviour {
		private SortieData _sortieData;
		
		/// <summary>
		/// Local position of the first card; each further card sits _iconYOfs lower, so with the
		/// default 144 the second card is at y = 22 and the third at y = -122.
		/// </summary>
		private Vector3		_iconStartPos = new Vector3(0f, 166f, 0f);
		/// <summary>
		/// Name label position for friends and SNS friends, 34 units right of _namePos, which
		/// NameSet uses for every other user.
		/// </summary>
		private Vector3		_nameIconPos = new Vector3(-134f, 40f, 0f);
		private Vector3		_namePos = new Vector3(-168f, 40f, 0f);
		private float		_iconYOfs = 144f;
		/// <summary>
		/// Sprite names for the leader's top-right badge, indexed by LeaderSkillUpCount: 1 to 4
		/// select icon_powerup_1 to icon_powerup_4 and 5 selects icon_fav; slot 0 is never read
		/// because a count of 0 hides the badge.
		/// </summary>
		private string[]	right_icon_name = new string[]{"", "icon_powerup_1", "icon_powerup_2", "icon_powerup_3", "icon_powerup_4", "icon_fav"};
		
		public GameObject	_iconObject;
		
		public GameObject	_hitObject;
		
		/// <summary>
		/// Every card and spacer made by IconCreate, kept so IconDel can destroy them all before
		/// the next build.
		/// </summary>
		List<GameObject>	_foreignIconList = new List<GameObject>();
	
		void Start () {
			// Update does nothing until this lookup has run, so a rebuild can only happen after
			// Start.
			_sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
		}
		private void IconCreate()
		{
			// Cards are added as children of this object itself; its parent is the panel adjusted
			// below.
			GameObject 			foreign = gameObject;
			Vector3				pos = _iconStartPos;
			
/// ハイライトの調整
			foreign.transform.parent.localPosition = new Vector3(-75f, -76f, 0f);
			UIPanel panel = foreign.transform.parent.gameObject.GetComponent<UIPanel>();
			// The parent position and the panel's clip offset are both set back to these fixed
			// values on every rebuild.
			panel.clipOffset = new Vector2(0f, -86f);
			
			GameObject 			set;
			GameObject 			setMoji;
			int 				i;
			
			_foreignIconList.Clear();
			
			// 既存の分のアイコン生成。
			GameObject 			childPrefab = _iconObject;
				
			for (i = 0; i < _sortieData.FriendAssistant.Count; i++) {
				GameObject 		child = NGUITools.AddChild(foreign, childPrefab);
				child.name = "ForeginIcon" + i.ToString();
				child.transform.localPosition = pos;
				
				// アイコン描画セット
				set = child.transform.FindChild("FriendBg/MonsterIcon").gameObject;
				MonsterIconSetSprite(set, _sortieData.FriendAssistant[i]);
				set.GetComponent<OtherUserIconData>().OtherUserData = _sortieData.FriendAssistant[i];
				// The card's icon carries only helper data, so any monster reference is cleared.
				set.GetComponent<OtherUserIconData>().MonsterData = null;
				
				// アイコンレベル描画セット
				set = child.transform.FindChild("FriendBg/MonsterIcon/LevelFont").gameObject;
				setMoji = child.transform.FindChild("FriendBg/MonsterIcon/LevelNumFont").gameObject;
				MonsterIconLevelSet(set, setMoji, _sortieData.FriendAssistant[i]);
				
				// アイコン右肩描画
				set = child.transform.FindChild("FriendBg/MonsterIcon/RightIcon").gameObject;
				MonsterIconRightSetSprite(set, _sortieData.FriendAssistant[i]);
				
				// 親密度の描画
				set = child.transform.FindChild("FriendBg/FriendPointNumFont").gameObject;
				FriendPointSet(set, _sortieData.FriendAssistant[i]);
				
				// ランクセット
				set = child.transform.FindChild("FriendBg/RankNumFont").gameObject;
				RankSet(set, _sortieData.FriendAssistant[i]);
				
				// 一言
				set = child.transform.FindChild("FriendBg/MessFont").gameObject;
				MessSet(set, _sortieData.FriendAssistant[i]);
				
				// ネーム
				set = child.transform.FindChild("FriendBg/NameFont").gameObject;
				NameSet(set, _sortieData.FriendAssistant[i]);
				
				// プレイヤーランク
				set = child.transform.FindChild("FriendBg/PartyRank").gameObject;
				PartyRankSet(set, _sortieData.FriendAssistant[i]);
				
				// SNS
				set = child.transform.FindChild("FriendBg/SnsIcon").gameObject;
				SnsIconSet(set, _sortieData.FriendAssistant[i]);
				
				set = child.transform.FindChild("FriendBg/FriendIcon").gameObject;
				FriendIconSet(set, _sortieData.FriendAssistant[i]);
				
				// 返って来た値を仕舞っておく
				child.transform.FindChild("FriendBg").gameObject.GetComponent<OtherUserIconData>().OtherUserData = _sortieData.FriendAssistant[i];
				
				_foreignIconList.Add(child);
				
				pos.y -= _iconYOfs;
			}
			
			// Spacer total is the helper count, raised to at least 3, plus 5; e.g. 2 helpers give
			// 8 and so 6 spacers, 4 helpers give 9 and 5 spacers, and no helpers give 8 spacers.
			int slotCount = _sortieData.FriendAssistant.Count;
			if ( slotCount < 3 ) {
				slotCount = 3;
			}
			
			slotCount += 5;
			
			// Net shift of +36 (half a step up, a quarter down), so with 2 helpers the first
			// spacer sits at -122 + 72 - 36 = -86 and each later one 36 lower.
			pos.y += (_iconYOfs / 2.0f);
			pos.y -= (_iconYOfs / 4.0f);
			// 余り分のアイコン生成
			childPrefab = _hitObject;
			
			// Continues from i, so the spacers fill exactly from the helper count up to slotCount.
			for (; i < slotCount; i++) {
				GameObject	 	child = NGUITools.AddChild(foreign, childPrefab);
				child.transform.localPosition = pos;
				_foreignIconList.Add(child);
				pos.y -= (_iconYOfs / 4.0f);
			}
			
			// An empty list is still built with its spacers; the warning is shown in addition.
			if ( _sortieData.FriendAssistant.Count <= 0 ) {
				SceneSortieMenu			otherMain = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
				otherMain.WarningDisp(true, "WarningNotFriend");
			}
		}
		
		/// <summary>
		/// Looks up the atlas for the leader's model id; if none is found the sprite keeps its
		/// current atlas, and the sprite name is set only when some atlas is present.
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, OtherUser user)
		{
			UISprite			us;
			
			us = icon.GetComponent<UISprite>();
			
			GameObject			go;
			UIButton			bu = icon.GetComponent<UIButton>();
			
			go = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
			if ( go != null ) {
				us.atlas = go.GetComponent<UIAtlas>();
			}
			if ( us.atlas != null ) {
				us.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
			}
			
			if ( bu != null ) {
				// ボタンの場合は、normalSprite のところに切り替えが入っている
				// 強制的に状態変化させてないと、表示が切り替わっていかなかった
				bu.normalSprite = us.spriteName;
			}
		}
		
			
		/// <summary>
		/// Below the maximum level, shows the narrow icon_lv sprite and a two-digit white number,
		/// then places the sprite 17 units left of the number's end (NumEndPos.x plus the number
		/// object's x); otherwise shows the wider icon_lvmax sprite at a fixed spot and hides the
		/// number.
		/// </summary>
		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, OtherUser user)
		{
			NguiSimpleNumber	number = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite 			sprite = icon.GetComponent<UISprite>();
			
			if ( user.LeaderLevel < user.LeaderMaxLevel ) {
				sprite.spriteName = "icon_lv";
				sprite.width = 35;
				
				number.Digits = 2;
				number.Color = new UnityEngine.Color(1.0f, 1.0f, 1.0f);
				number.Value = (int)user.LeaderLevel;
				number.UpdateNum();
					
				Vector3		endPos = number.NumEndPos;
				Vector3		iconPos	= icon2.transform.localPosition;
				endPos.x += iconPos.x;
				
				icon.transform.localPosition = new Vector3((float)(endPos.x - 17), -39f, 1f);
				icon2.SetActive(true);
			}
			else {
				sprite.spriteName = "icon_lvmax";
				sprite.width = 60;
				icon.transform.localPosition = new Vector3(16, -39, 1);
				icon2.SetActive(false);
			}
		}
		
		public void FriendPointSet(GameObject icon, OtherUser user)
		{
			UILabel			label = icon.GetComponent<UILabel>();
			
			// SNS friends are checked first, so a user flagged both ways shows +20P; the friend
			// values use NGUI colour markup, the +5P fallback stays plain.
			if ( user.IsFriendSns ) {
				label.text = "[FFFF00]+20P[-]";
			}
			else if ( user.IsFriend ) {
				label.text = "[FFFF00]+10P[-]";
			}
			else {
				label.text = "+5P";
			}
		}
		
		public void RankSet(GameObject icon, OtherUser user)
		{
			UILabel			label = icon.GetComponent<UILabel>();
			
			label.text = user.Level.ToString();
		}
		
		public void MessSet(GameObject icon, OtherUser user)
		{
			UILabel			label = icon.GetComponent<UILabel>();
			
			label.text = user.Message;
		}
		
		public void NameSet(GameObject icon, OtherUser user)
		{
			UILabel			label = icon.GetComponent<UILabel>();
			
			label.text = user.Name;
			
			Vector3			pos = icon.transform.localPosition;
			
			// Friends and SNS friends, who get a badge from SnsIconSet or FriendIconSet, use
			// _nameIconPos; other users use _namePos.
			if ( user.IsFriendSns || user.IsFriend ) {
				pos = _nameIconPos;
			}
			else {
				pos = _namePos;
			}
			
			icon.transform.localPosition = pos;
		}
		
		public void PartyRankSet(GameObject icon, OtherUser user)
		{
			UISprite		sprite = icon.GetComponent<UISprite>();
			
			sprite.spriteName = GameHelper.GetRankIconName((int)user.PartyRank);
/// 画像のサイズに合わせる
			UIWidget		widget = sprite.GetComponent<UIWidget>();
			// Resizes the widget to the chosen sprite's size in the atlas, so each rank icon shows
			// at its own dimensions.
			if ( widget != null ) {
				UISpriteData	spriteData = sprite.atlas.GetSprite(sprite.spriteName);

				widget.width = spriteData.width;
				widget.height = spriteData.height;
			}
		}
 		
		public void SnsIconSet(GameObject icon, OtherUser user)
		{
			if ( user.IsFriendSns) {
				icon.SetActive(true);
			}
			else {
				icon.SetActive(false);
			}
		}
		
		public void FriendIconSet(GameObject icon, OtherUser user)
		{
			// Shown only for plain friends, so an SNS friend gets the SNS badge from SnsIconSet
			// and never both.
			if ( user.IsFriend && !user.IsFriendSns) {
				icon.SetActive(true);
			}
			else {
				icon.SetActive(false);
			}
		}

		public void MonsterIconRightSetSprite(GameObject icon, OtherUser user)
		{
			long	skillUpCount = user.LeaderSkillUpCount;
			
			// The count indexes right_icon_name directly, e.g. 3 shows icon_powerup_3.
			if ( skillUpCount > 0 ) {
				icon.SetActive(true);
				
				UISprite	sprite = icon.GetComponent<UISprite>();
				
				sprite.spriteName = right_icon_name[skillUpCount];
			}
			else {
				icon.SetActive(false);
			}
		}
		
		private void IconDel()
		{
			foreach ( GameObject child in _foreignIconList ) {
				// DestroyImmediate removes the objects at once rather than at the end of the
				// frame, so IconCreate, called right after in Update, starts from a parent without
				// the old children.
				DestroyImmediate (child , true);
			}
			_foreignIconList.Clear();
		}
		
		void Update () {
			if ( _sortieData != null ) {
				if ( _sortieData.ForeignUpdateFlag ){
					// The flag is cleared before rebuilding, so one raise causes exactly one
					// rebuild.
					_sortieData.ForeignUpdateFlag = false;
					IconDel();
					IconCreate();
				}
			}
		}
	}
}
