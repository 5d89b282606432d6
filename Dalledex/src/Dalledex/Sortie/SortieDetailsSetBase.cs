/*
 * Shows a monster detail dialog filled either from the player's own selected monster or from a
 * support player's leader monster. Start finds the shared SortieData object, creates the
 * background and body dialog prefabs as children, and takes the asset controller. Update runs each
 * frame. When the shared DetailsBaseUpdateFlag is set, it clears the flag, picks SetMonsterDetails
 * when SelectMonster is set and SetUserDetails otherwise, and then turns the mask off. Both fill
 * paths look up child objects by name in the body clone and write labels, icons, stars, experience
 * numbers and the gauge. They also instantiate the monster prefab into
 * SortieData.DetaileMonsterObj and get a character limit from UpdateHelpLeaderSkillIcon to shorten
 * the skill text.
 */
using UnityEngine;
using static gv;
using Dalledex.Model;

namespace Dalledex.Sortie
{
	/// <summary>
	/// The three SerializeField prefab references are set in the Unity inspector. The clone fields
	/// and _sortieData are set only in Start, and Update does nothing while _sortieData is null, so
	/// neither fill path can run before Start.
	/// </summary>
	public class SortieDetailsSetBase : MonoBehaviour
	{
		#region プレファブ設定
		/// <summary>
		/// 詳細ダイアログ背景用プレファブ
		/// </summary>
		[SerializeField]
		private GameObject _monsterDetailsBgObj;
		
		/// <summary>
		/// モンスター詳細ダイアログ用プレファブ
		/// </summary>
		[SerializeField]
		private GameObject _monsterDetailsBaseObj;

		/// <summary>
		/// 詳細ダイアログ親オブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _rootObj;
		#endregion

		/// <summary>
		/// モンスター詳細ダイアログ背景オブジェクト
		/// </summary>
		private GameObject _monsterDetailsBgCloneObj;
		
		/// <summary>
		/// モンスター詳細ダイアログ
		/// </summary>
		private GameObject _monsterDetailsBaseCloneObj;

		/// <summary>
		/// ゲームの共有領域
		/// </summary>
		private SortieData _sortieData;

		/// <summary>
		/// Taken from the singleton in Start; both fill methods ask it for the prefab that matches
		/// the selected monster model id.
		/// </summary>
		private Dalledex.Engine.AssetsController assetsControl;

		// フォントの１文字分のずれ
		private int _fontXOfs = 16;

		/// <summary>
		/// リーダスキル　説明文字の最大文字数
		/// </summary>
		private int _leaderSkillExpMax = 85;
		
		/// <summary>
		/// リーダスキル　説明文字の最大行数
		/// </summary>
		private int _leaderSkillLineMax = 2;

		/// <summary>
		/// リーダスキル　強調アイコン座標
		/// </summary>
		private Vector3 _leaderSkillIconPos = new Vector3(414, -72, 0);
		
		/// <summary>
		/// Indexed by a skill-up count. The setters hide the icon when the count is 0 or less, so
		/// entry 0 is never shown and the counts this table covers are 1 to 5; for example, 3 picks
		/// "icon_powerup_3" and 5 picks "icon_fav".
		/// </summary>
		private string [] right_icon_name = new string[]
		{
			string.Empty,
			"icon_powerup_1",
			"icon_powerup_2",
			"icon_powerup_3",
			"icon_powerup_4",
			"icon_fav"
		};

		/// <summary>
		/// Indexed by the parsed tap skill id. Both fill methods call the tap icon setter only for
		/// ids 1 to 9, which match the nine named entries, so the empty entry 0 is not used from
		/// there.
		/// </summary>
		private string [] _tapSkillName = new string[]
		{
			string.Empty,
			"icon_tap_1",
			"icon_tap_2",
			"icon_tap_3",
			"icon_tap_4",
			"icon_tap_5",
			"icon_tap_6",
			"icon_tap_7",
			"icon_tap_8",
			"icon_tap_9"
		};

		// Use this for initialization
		void Start ()
		{
			// Found by its scene object name, so a SortieData object with exactly that name must
			// be in the scene when this runs.
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();

			// NGUITools.AddChild instantiates the prefab under this object. Copying the prefab
			// name back onto the clone replaces Unity's "(Clone)" suffix.
			this._monsterDetailsBgCloneObj = NGUITools.AddChild(this.gameObject, _monsterDetailsBgObj);
			this._monsterDetailsBgCloneObj.name = this._monsterDetailsBgObj.name;

			// Every FindChild lookup in the fill methods searches this body clone, so the body
			// prefab must contain all the child names they use, including the nested
			// NguiNumberPrefab children.
			this._monsterDetailsBaseCloneObj = NGUITools.AddChild(this.gameObject, _monsterDetailsBaseObj);
			this._monsterDetailsBaseCloneObj.name = this._monsterDetailsBaseObj.name;

			this.assetsControl = Engine.AssetsController.Instance;
		}

		#region 汎用メソッド
		/// <summary>
		/// モンスター専用タップアイコン画像設定
		/// </summary>
		public void MonsterTapIconSetSprite(GameObject icon, OtherUser user)
		{
			// TapSkillId is stored as a string and parsed with int.Parse, so a value that is not
			// numeric throws a FormatException; for example, "4" selects "icon_tap_4".
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.spriteName = _tapSkillName[int.Parse(user.TapSkillId)];
		}
		
		/// <summary>
		/// モンスター専用タップアイコン画像設定
		/// </summary>
		public void MonsterTapIconSetSprite(GameObject icon, Monster user)
		{
			// Same lookup as the OtherUser overload, reading Monster.TapSkillId.
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.spriteName = _tapSkillName[int.Parse(user.TapSkillId)];
		}
		
		/// <summary>
		/// モンスター専用アイコン異常情報画像設定
		/// </summary>
		public void MonsterIconRightSetSprite(GameObject icon, OtherUser user)
		{
			// The support player variant reads LeaderSkillUpCount, while the Monster overload
			// reads SkillUpCount; the icon is switched on before its sprite name is set and is
			// hidden for zero or negative counts.
			long icon_type = user.LeaderSkillUpCount;
			if(icon_type > 0)
			{
				icon.SetActive(true);
				
				UISprite sprite = icon.GetComponent<UISprite>();
				// C# accepts a long array index, so the count indexes right_icon_name directly.
				sprite.spriteName = right_icon_name[icon_type];
			}
			else
			{
				icon.SetActive(false);
			}
		}
		
		/// <summary>
		/// モンスター専用アイコン異常情報画像設定
		/// </summary>
		public void MonsterIconRightSetSprite(GameObject icon, Monster user)
		{
			// Same rule as the OtherUser overload, applied to the player's own monster.
			long icon_type = user.SkillUpCount;
			if(icon_type > 0)
			{
				icon.SetActive(true);
				
				UISprite sprite = icon.GetComponent<UISprite>();
				sprite.spriteName = right_icon_name[icon_type];
			}
			else
			{
				icon.SetActive(false);
			}
		}
		
		/// <summary>
		/// モンスター専用アイコン画像設定
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, OtherUser user)
		{
			// The atlas is replaced only when GameHelper returns an atlas object for the model id;
			// otherwise the sprite keeps whatever atlas it already had.
			var sprite = icon.GetComponent<UISprite>();
			
			var atlasObj = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
			
			if (atlasObj != null) {
				sprite.atlas = atlasObj.GetComponent<UIAtlas>();
			}
			// This tests the sprite's current atlas, not atlasObj, so an atlas left from an
			// earlier call still receives the new sprite name. If there is no atlas at all, the
			// sprite is left unchanged.
			if (sprite.atlas != null) {
				sprite.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
			}
		}
		
		/// <summary>
		/// モンスター専用アイコン画像設定
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, Monster user)
		{
			// Same atlas and name logic as the OtherUser overload, keyed by MonsterModelId instead
			// of LeaderMonsterModelId.
			var sprite = icon.GetComponent<UISprite>();
			
			var atlasObj = GameHelper.GetMonsetrIconAtlas(user.MonsterModelId);

			if (atlasObj != null) {
				sprite.atlas = atlasObj.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null) {
				sprite.spriteName = GameHelper.GenerateMonsterIconName(user.MonsterModelId, true);
			}
		}
		
		/// <summary>
		/// 詳細ダイアログ用モンスターオブジェクトを登録
		/// </summary>
		public void MonsterSetSprite(SortieData data, GameObject monster)
		{
			// Each call with a prefab instantiates a new copy and stores it in
			// data.DetaileMonsterObj. This method only overwrites that reference; a null prefab
			// sets the field to null.
			if(monster != null)
			{
				// Instantiate returns an Object, so the result is cast back to GameObject before
				// it is stored in the shared data.
				data.DetaileMonsterObj = Instantiate(monster) as GameObject;
				
				// モンスターの配置
				data.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10);
				
				// ポーズ設定
				Engine.PLBtlUnit unit = data.DetaileMonsterObj.GetComponent<Engine.PLBtlUnit>();
				// The copy must carry a PLBtlUnit component. Setting isKinematic keeps Unity
				// physics from moving the body; the unit is then marked standalone, given the
				// SkillEnter attach sequence and scaled by data.MonsterScale.
				unit.rigidbody2D.isKinematic = true;
				unit.IsStandalone = true;
				unit.ApplyAttachSequence(Engine.PLObjUnit.SkillEnter, true);
				unit.Scale = data.MonsterScale;
			}
			else
			{
				// With no prefab for the model id, clearing the field means readers of
				// DetaileMonsterObj see no monster rather than the one from the previous display.
				data.DetaileMonsterObj = null;
			}
		}
		#endregion

		/// <summary>
		/// 毎フレームの更新処理
		/// </summary>
		void Update ()
		{
			// ゲームデータが参照できる　且つ　詳細情報の更新許可フラグがセットされているなら
			if(_sortieData != null && _sortieData.DetailsBaseUpdateFlag)
			{
				// 更新フラグを戻す
				_sortieData.DetailsBaseUpdateFlag = false;
				
				// プレイヤーのモンスター情報設定
				if(_sortieData.SelectMonster != null)
				{
					// The flag is cleared before the fill, so each request fills the dialog once.
					// SelectMonster takes priority; SetUserDetails reads SelectAssistant without a
					// null test.
					SetMonsterDetails();
				}
				else
				{
					SetUserDetails();
				}
				
				// The mask is turned off only after one of the fill paths has finished writing the
				// dialog.
				_sortieData.SetMaskDisp(false);
			}
		}

		#region プライベートメソッド
		/// <summary>
		/// 所持モンスターの各値を表示
		/// </summary>
		void SetMonsterDetails()
		{
			// Fills the body clone from SelectMonster. The five locals are reused section by
			// section: obj is the current label's object, tar is the caption to move, and len is
			// first a text length, then the skill text limit, then a length again.
			GameObject obj;
			GameObject tar;
			Vector3    pos;
			Vector3    tarpos;
			int		   len;
			
			// All child lookups go through this clone; Transform.FindChild returns null for a
			// missing name, and the following .gameObject access then throws.
			GameObject tmp_obj = this._monsterDetailsBaseCloneObj;
			// プレファブを取得する
			var spritePref = assetsControl.GetMonsterPrefab(_sortieData.SelectMonster.MonsterModelId);
	 		// Fetching the prefab and creating the detail monster happen before any label is
	 		// written.
	 		MonsterSetSprite(_sortieData, spritePref);
			
			// アタック力 
			obj = tmp_obj.transform.FindChild("AtkFont1").gameObject;
			UILabel label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectMonster.Attack.ToString();
			// コスト
			obj = tmp_obj.transform.FindChild("CostFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectMonster.Cost.ToString();
			// ＨＰ
			obj = tmp_obj.transform.FindChild("HpFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectMonster.Hp.ToString();
			// レベル
			obj = tmp_obj.transform.FindChild("LvNowFont").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectMonster.Level.ToString();
			
			// The "Lv" caption is moved left by 16 units for each digit of the level. For example,
			// with LvNowFont at x 100 and level "25", LvFont moves to x 68, and a three-digit
			// level moves it to 52. Only x changes; y and z of LvFont are kept.
			len = label.text.Length;
			tar = tmp_obj.transform.FindChild("LvFont").gameObject;
			pos = obj.transform.localPosition;
			tarpos =  tar.transform.localPosition;
			pos.x -= _fontXOfs * len;
			tarpos.x = pos.x;
			tar.transform.localPosition = tarpos;

			// 最大レベル
			obj = tmp_obj.transform.FindChild("LvMaxFont").gameObject;
			label = obj.GetComponent<UILabel>();
			// The maximum is shown with a leading slash, for example "/50", next to the current
			// level.
			label.text = "/" + _sortieData.SelectMonster.MaxLevel.ToString();

			// アタック力入れ替え（加算前）
			if(_sortieData.SelectMonster.AttackAddition > 0)
			{
				// Bonus labels appear only for a positive addition; for example, an AttackAddition
				// of 120 shows "+120", and zero or below hides the label.
				obj = tmp_obj.transform.FindChild("AtkAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _sortieData.SelectMonster.AttackAddition.ToString();
			}
			else
			{
				tmp_obj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
			}
			
			// ＨＰ入れ替え（加算前）
			if(_sortieData.SelectMonster.HpAddition > 0)
			{
				obj = tmp_obj.transform.FindChild("HpAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _sortieData.SelectMonster.HpAddition.ToString();
			}
			else
			{
				tmp_obj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
			}

			// リーダースキルタイトル
			label = tmp_obj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
			// An empty leader skill name shows the localized "MO_95" text instead.
			if(_sortieData.SelectMonster.LeaderSkillName != string.Empty)
			{
				label.text = GameData.GetLocalizedText(_sortieData.SelectMonster.LeaderSkillName, string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}

			// 強調アイコンの更新
			len = UpdateHelpLeaderSkillIcon(tmp_obj, _sortieData.SelectMonster);

			// リーダースキル説明
			label = tmp_obj.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
			if(_sortieData.SelectMonster.LeaderSkillDescription != string.Empty)
			{
				// Line breaks are removed so that the label text and the text given to the leader
				// skill icon are the same string that the limit was computed from.
				label.text = GameData.GetLocalizedLeaderSkillDescription(_sortieData.SelectMonster.LeaderSkillDescription, _sortieData.SelectMonster.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			// len is the limit returned by UpdateHelpLeaderSkillIcon, and it must be at least 1
			// for Substring to accept it. Longer text keeps len - 1 characters and adds the
			// "MO_96" text; for example, a limit of 40 and a 55-character text gives 39 characters
			// plus the suffix.
			if(label.text.Length > len)
			{
				label.text = label.text.Substring(0, len - 1);
				label.text += GameData.GetLocalizedText("MO_96", string.Empty);
			}

			// タップスキルタイトル
			tmp_obj.transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_sortieData.SelectMonster.TapSkillName, string.Empty);

			// タップスキル説明
			tmp_obj.transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_sortieData.SelectMonster.TapSkillDescription, string.Empty);

			// モンスター専用タップスキルアイコン情報更新
			obj = tmp_obj.transform.FindChild("Tapicon1").gameObject;
			// The id is parsed twice here, and only ids 1 to 9 show the icon, which keeps the
			// _tapSkillName index in range.
			if(0 < int.Parse(_sortieData.SelectMonster.TapSkillId) && int.Parse(_sortieData.SelectMonster.TapSkillId) < 10)
			{
				obj.SetActive(true);
				MonsterTapIconSetSprite(obj, _sortieData.SelectMonster);
			}
			else
			{
				obj.SetActive(false);
			}

			// タイプ
			var labelLoc = tmp_obj.transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
			
			// Each listed MonsterType sets one localization key. A type with no case leaves
			// labelLoc.key as it already was, so the text below is resolved from that earlier key.
			switch (_sortieData.SelectMonster.Type)
			{
			case MonsterType.Attack:
				{
					labelLoc.key = "MO_28";
					break;
				}
			case MonsterType.PhysicalFitness:
				{
					labelLoc.key = "MO_29";
					break;
				}
			case MonsterType.combo:
				{
					labelLoc.key = "MO_31";
					break;
				}
			case MonsterType.chain:
				{
					labelLoc.key = "MO_30";
					break;
				}
			case MonsterType.HpAddition:
				{
					labelLoc.key = "MO_68";
					break;
				}
			case MonsterType.AtkAddition:
				{
					labelLoc.key = "MO_69";
					break;
				}
			case MonsterType.HpAndAtkAddition:
				{
					labelLoc.key = "MO_70";
					break;
				}
			case MonsterType.Ring:
				{
					labelLoc.key = "MO_71";
					break;
				}
			case MonsterType.Material:
				{
					labelLoc.key = "MO_72";
					break;
				}
			case MonsterType.Normal:
				{
					labelLoc.key = "MO_73";
					break;
				}
			}
			// The value is resolved right away from the chosen key rather than left to the
			// UILocalize component.
			labelLoc.value = GameData.GetLocalizedText(labelLoc.key, string.Empty);
			obj = tmp_obj.transform.FindChild("ExpNowGaugeSlash").gameObject;
			obj.SetActive(true);
			obj = tmp_obj.transform.FindChild("ExpNowGaugeNum").gameObject;
			obj.SetActive(true);
			obj = tmp_obj.transform.FindChild("ExpNextGaugeNum").gameObject;
			obj.SetActive(true);
			// Both number displays are set to 9 digits, and the long experience values are cast to
			// int.
			NguiSimpleNumber numA = tmp_obj.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			NguiSimpleNumber numB = tmp_obj.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			numA.Digits = 9;
			numB.Digits = 9;
			numA.Value = (int)_sortieData.SelectMonster.Experience;
			// At or above the maximum level, the second number repeats the current experience
			// instead of showing the next threshold.
			if( _sortieData.SelectMonster.Level >= _sortieData.SelectMonster.MaxLevel)
			{
				numB.Value = (int)_sortieData.SelectMonster.Experience;
			}
			else
			{
				numB.Value = (int)_sortieData.SelectMonster.NextExperience;
			}
			obj = tmp_obj.transform.FindChild("ExpNextNumFont").gameObject;
			obj.SetActive(true);
			label = obj.GetComponent<UILabel>();
			// This test uses equality rather than the >= above, so a level above MaxLevel takes
			// the subtraction branch; for example, 1200 next and 900 current shows "300".
			if( _sortieData.SelectMonster.Level == _sortieData.SelectMonster.MaxLevel)
			{
				label.text = "0";
			}
			else
			{
				label.text = (_sortieData.SelectMonster.NextExperience - _sortieData.SelectMonster.Experience).ToString();
			}
			// Same left shift as the level caption; for example, a remaining value of "1500"
			// places ExpNextFont 64 units left of ExpNextNumFont.
			len = label.text.Length;
			tar = tmp_obj.transform.FindChild("ExpNextFont").gameObject;
			pos = obj.transform.localPosition;
			tarpos =  tar.transform.localPosition;
			pos.x -= _fontXOfs * len;
			tarpos.x = pos.x;
			tar.transform.localPosition = tarpos;
			
			
			// i is declared outside the loops so the second loop continues where the first
			// stopped. With rarity 5, StarIcon1 to StarIcon5 are switched on and StarIcon6 to
			// StarIcon8 are switched off; with rarity 0, all eight are switched off.
			long i;
			// モンスターのレア度の数だけ星を表示する
			for(i = 1; i < _sortieData.SelectMonster.Rarity + 1; i++)
			{
				// オブジェクトの取得
				tmp_obj.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(true);
			}
			
			// The loop stops at 8, so the body prefab needs StarIcon1 through StarIcon8.
			for(; i < 9; i++)
			{
				// オブジェクトの取得
				tmp_obj.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(false);
			}
			
			obj = tmp_obj.transform.FindChild("MonsterIcon").gameObject;
			MonsterIconSetSprite(obj, _sortieData.SelectMonster);

			// The skill-up count icon is driven by Monster.SkillUpCount through the Monster
			// overload.
			MonsterIconRightSetSprite(tmp_obj.transform.FindChild("SkillCountIcon").gameObject, _sortieData.SelectMonster);

			obj = tmp_obj.transform.FindChild("LockedIcon").gameObject;
			// Only the player's own monster can show the lock; SetUserDetails always hides it.
			obj.SetActive(_sortieData.SelectMonster.Locked);

			// Zero experience wins over the other checks and gives start 1 and end 0. At the
			// maximum level the gauge gets 99.9 to 100. Otherwise both values become a percentage,
			// for example 300 of 1200 gives 25, and the start is then lowered to 24.9.
			ExpGauge tmpGauge = tmp_obj.transform.FindChild("Gauge").gameObject.GetComponent<ExpGauge>();
			// ゲージ状態を指定。MAXの場合ちょっと工夫がいる
			if(_sortieData.SelectMonster.Experience == 0)
			{
				tmpGauge.StartGauge = 1;
				tmpGauge.EndGauge = 0;
			}
			else if( _sortieData.SelectMonster.Level == _sortieData.SelectMonster.MaxLevel)
			{
				tmpGauge.StartGauge = 99.9f;
				tmpGauge.EndGauge = 100;
			}
			else
			{
				tmpGauge.StartGauge = tmpGauge.EndGauge =  (float) ((_sortieData.SelectMonster.Experience) /
				                                                    ((double) (_sortieData.SelectMonster.NextExperience)
				                                                     /100));
				// Lowering the start keeps it 0.1 below the end in the normal case, the same gap
				// as the 99.9 to 100 case at the maximum level.
				tmpGauge.StartGauge -= 0.1f;
			}
			
			// ライブラリー番号
			obj = tmp_obj.transform.FindChild("MonsterNumberFont").gameObject;
			label = obj.GetComponent<UILabel>();
			// D4 pads with zeros to at least four digits: index 7 shows "0007", and 12345 stays
			// "12345".
			label.text = string.Format("{0:D4}",(int)_sortieData.SelectMonster.LibraryIndex);
			
			// 名前
			obj = tmp_obj.transform.FindChild("MonsterNameFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			// The monster name is stored as a localization key and is resolved here.
			label.text = GameData.GetLocalizedText(_sortieData.SelectMonster.Name, string.Empty);
		}

		/// <summary>
		/// サポートプレイヤー情報の各値を表示
		/// </summary>
		void SetUserDetails()
		{
			// Fills the same body clone from SelectAssistant using its Leader-prefixed fields, in
			// the same order and with the same layout steps as SetMonsterDetails. The lock icon is
			// always hidden, and the skill-up icon comes from LeaderSkillUpCount.
			GameObject obj;
			GameObject tar;
			Vector3    pos;
			Vector3    tarpos;
			int		   len;
			
			GameObject tmp_obj = this._monsterDetailsBaseCloneObj;
			// プレファブを取得する
			var spritePref = assetsControl.GetMonsterPrefab(_sortieData.SelectAssistant.LeaderMonsterModelId);
			MonsterSetSprite(_sortieData, spritePref);
			
			// アタック力 
			obj = tmp_obj.transform.FindChild("AtkFont1").gameObject;
			UILabel label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectAssistant.LeaderAttack.ToString();
			// コスト
			obj = tmp_obj.transform.FindChild("CostFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectAssistant.LeaderCost.ToString();
			// ＨＰ
			obj = tmp_obj.transform.FindChild("HpFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectAssistant.LeaderHp.ToString();
			// レベル
			obj = tmp_obj.transform.FindChild("LvNowFont").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = _sortieData.SelectAssistant.LeaderLevel.ToString();
			
			// Same left shift of the "Lv" caption: 16 units per digit of the leader's level.
			len = label.text.Length;
			tar = tmp_obj.transform.FindChild("LvFont").gameObject;
			pos = obj.transform.localPosition;
			tarpos =  tar.transform.localPosition;
			pos.x -= _fontXOfs * len;
			tarpos.x = pos.x;
			tar.transform.localPosition = tarpos;
			
			// 最大レベル
			obj = tmp_obj.transform.FindChild("LvMaxFont").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = "/" + _sortieData.SelectAssistant.LeaderMaxLevel.ToString();
			
			// アタック力入れ替え（加算前）
			if(_sortieData.SelectAssistant.LeaderAttackAddition > 0)
			{
				obj = tmp_obj.transform.FindChild("AtkAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _sortieData.SelectAssistant.LeaderAttackAddition.ToString();
			}
			else
			{
				tmp_obj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
			}
			
			// ＨＰ入れ替え（加算前）
			if(_sortieData.SelectAssistant.LeaderHpAddition > 0)
			{
				obj = tmp_obj.transform.FindChild("HpAddFont1").gameObject;
				obj.SetActive(true);
				label = obj.GetComponent<UILabel>();
				label.text = "+" + _sortieData.SelectAssistant.LeaderHpAddition.ToString();
			}
			else
			{
				tmp_obj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
			}
			
			// リーダースキルタイトル
			label = tmp_obj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
			if(_sortieData.SelectAssistant.LeaderSkillName != string.Empty)
			{
				label.text = GameData.GetLocalizedText(_sortieData.SelectAssistant.LeaderSkillName, string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			
			// 強調アイコンの更新
			len = UpdateHelpLeaderSkillIcon(tmp_obj, _sortieData.SelectAssistant);
			
			// リーダースキル説明
			label = tmp_obj.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
			if(_sortieData.SelectAssistant.LeaderSkillDescription != string.Empty)
			{
				label.text = GameData.GetLocalizedLeaderSkillDescription(_sortieData.SelectAssistant.LeaderSkillDescription, _sortieData.SelectAssistant.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			if(label.text.Length > len)
			{
				// Same shortening as in SetMonsterDetails, using the limit computed for the
				// leader's skill text.
				label.text = label.text.Substring(0, len - 1);
				label.text += GameData.GetLocalizedText("MO_96", string.Empty);
			}
			
			// タップスキルタイトル
			tmp_obj.transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_sortieData.SelectAssistant.TapSkillName, string.Empty);
			
			// タップスキル説明
			tmp_obj.transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_sortieData.SelectAssistant.TapSkillDescription, string.Empty);
			
			// モンスター専用タップスキルアイコン情報更新
			obj = tmp_obj.transform.FindChild("Tapicon1").gameObject;
			// As above, only parsed ids 1 to 9 show the tap icon.
			if(0 < int.Parse(_sortieData.SelectAssistant.TapSkillId) && int.Parse(_sortieData.SelectAssistant.TapSkillId) < 10)
			{
				obj.SetActive(true);
				MonsterTapIconSetSprite(obj, _sortieData.SelectAssistant);
			}
			else
			{
				obj.SetActive(false);
			}
			
			// タイプ
			var labelLoc = tmp_obj.transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
			
			// Uses the same key mapping as the monster path; an unlisted LeaderType keeps the
			// previous key.
			switch (_sortieData.SelectAssistant.LeaderType)
			{
			case MonsterType.Attack:
				{
					labelLoc.key = "MO_28";
					break;
				}
			case MonsterType.PhysicalFitness:
				{
					labelLoc.key = "MO_29";
					break;
				}
			case MonsterType.combo:
				{
					labelLoc.key = "MO_31";
					break;
				}
			case MonsterType.chain:
				{
					labelLoc.key = "MO_30";
					break;
				}
			case MonsterType.HpAddition:
				{
					labelLoc.key = "MO_68";
					break;
				}
			case MonsterType.AtkAddition:
				{
					labelLoc.key = "MO_69";
					break;
				}
			case MonsterType.HpAndAtkAddition:
				{
					labelLoc.key = "MO_70";
					break;
				}
			case MonsterType.Ring:
				{
					labelLoc.key = "MO_71";
					break;
				}
			case MonsterType.Material:
				{
					labelLoc.key = "MO_72";
					break;
				}
			case MonsterType.Normal:
				{
					labelLoc.key = "MO_73";
					break;
				}
			}
			labelLoc.value = GameData.GetLocalizedText(labelLoc.key, string.Empty);
			obj = tmp_obj.transform.FindChild("ExpNowGaugeSlash").gameObject;
			obj.SetActive(true);
			obj = tmp_obj.transform.FindChild("ExpNowGaugeNum").gameObject;
			obj.SetActive(true);
			obj = tmp_obj.transform.FindChild("ExpNextGaugeNum").gameObject;
			obj.SetActive(true);
			NguiSimpleNumber numA = tmp_obj.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			NguiSimpleNumber numB = tmp_obj.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			numA.Digits = 9;
			numB.Digits = 9;
			numA.Value = (int)_sortieData.SelectAssistant.LeaderExperience;
			// The same rule as the monster path: at or above the maximum level, the second number
			// repeats the current experience.
			if( _sortieData.SelectAssistant.LeaderLevel >= _sortieData.SelectAssistant.LeaderMaxLevel)
			{
				numB.Value = (int)_sortieData.SelectAssistant.LeaderExperience;
			}
			else
			{
				numB.Value = (int)_sortieData.SelectAssistant.LeaderNextExperience;
			}
			obj = tmp_obj.transform.FindChild("ExpNextNumFont").gameObject;
			obj.SetActive(true);
			label = obj.GetComponent<UILabel>();
			if( _sortieData.SelectAssistant.LeaderLevel == _sortieData.SelectAssistant.LeaderMaxLevel)
			{
				label.text = "0";
			}
			else
			{
				label.text = (_sortieData.SelectAssistant.LeaderNextExperience - _sortieData.SelectAssistant.LeaderExperience).ToString();
			}
			len = label.text.Length;
			tar = tmp_obj.transform.FindChild("ExpNextFont").gameObject;
			pos = obj.transform.localPosition;
			tarpos =  tar.transform.localPosition;
			pos.x -= _fontXOfs * len;
			tarpos.x = pos.x;
			tar.transform.localPosition = tarpos;
			
			
			long i;
			// モンスターのレア度の数だけ星を表示する
			for(i = 1; i < _sortieData.SelectAssistant.LeaderRarity + 1; i++)
			{
				// オブジェクトの取得
				tmp_obj.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(true);
			}
			
			// As above, stars after the leader's rarity, up to StarIcon8, are switched off.
			for(; i < 9; i++)
			{
				// オブジェクトの取得
				tmp_obj.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(false);
			}
			
			obj = tmp_obj.transform.FindChild("MonsterIcon").gameObject;
			MonsterIconSetSprite(obj, _sortieData.SelectAssistant);
			MonsterIconRightSetSprite(tmp_obj.transform.FindChild("SkillCountIcon").gameObject, _sortieData.SelectAssistant);

			obj = tmp_obj.transform.FindChild("LockedIcon").gameObject;
			// The lock icon is always hidden for support players.
			obj.SetActive(false);
			
			ExpGauge tmpGauge = tmp_obj.transform.FindChild("Gauge").gameObject.GetComponent<ExpGauge>();
			// ゲージ状態を指定。MAXの場合ちょっと工夫がいる
			if(_sortieData.SelectAssistant.LeaderExperience == 0)
			{
				tmpGauge.StartGauge = 1;
				tmpGauge.EndGauge = 0;
			}
			else if( _sortieData.SelectAssistant.LeaderLevel == _sortieData.SelectAssistant.LeaderMaxLevel)
			{
				tmpGauge.StartGauge = 99.9f;
				tmpGauge.EndGauge = 100;
			}
			else
			{
				tmpGauge.StartGauge = tmpGauge.EndGauge =  (float) ((_sortieData.SelectAssistant.LeaderExperience) /
				                                                    ((double) (_sortieData.SelectAssistant.LeaderNextExperience)
				                                                     /100));
				tmpGauge.StartGauge -= 0.1f;
			}
			
			// ライブラリー番号
			obj = tmp_obj.transform.FindChild("MonsterNumberFont").gameObject;
			label = obj.GetComponent<UILabel>();
			// Same four-digit zero padding for the library number.
			label.text = string.Format("{0:D4}",(int)_sortieData.SelectAssistant.LibraryIndex);
			
			// 名前
			obj = tmp_obj.transform.FindChild("MonsterNameFont1").gameObject;
			label = obj.GetComponent<UILabel>();
			label.text = GameData.GetLocalizedText(_sortieData.SelectAssistant.LeaderName, string.Empty);
		}

		/// <summary>
		/// リーダスキル強調アイコンの更新
		/// </summary>
		/// <returns>説明可能最大文字数</returns>
		/// <param name="parent_obj">Parent_object.</param>
		/// <param name="leader">未設定ならNULLを設定.</param>
		int UpdateHelpLeaderSkillIcon(GameObject parent_obj, OtherUser leader)
		{
			// Configures the LeaderSkillDialogIconInfo child of parent_obj: root object, title and
			// text, icon position, 2-line limit and 85-character limit. Only after all of these
			// are set does it call Invalidate and then IconUpdate. It returns
			// GetLeaderSkillTextPartNum for the same text with the 85 limit, and the fill methods
			// use that number to shorten their label.
			LeaderSkillDialogIconInfo helpLeaderSkillDialogIcon = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();

			// ルートオブジェクトの設定
			helpLeaderSkillDialogIcon.GoRoot = this._rootObj;

			// テキストの設定
			if(leader != null)
			{
				// An empty skill name leaves an empty title on the icon, while the dialog label
				// shows the "MO_95" text instead.
				if(leader.LeaderSkillName != string.Empty)
				{
					helpLeaderSkillDialogIcon.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
				}
				else
				{
					helpLeaderSkillDialogIcon.LeaderSkillTitleText = string.Empty;
				}
				
				if(leader.LeaderSkillDescription != string.Empty)
				{
					// Line breaks are removed the same way as for the dialog label, so both count
					// the same characters.
					helpLeaderSkillDialogIcon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					helpLeaderSkillDialogIcon.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				// A null leader clears both the title and the text in one chained assignment.
				helpLeaderSkillDialogIcon.LeaderSkillText = helpLeaderSkillDialogIcon.LeaderSkillTitleText = string.Empty;
			}
			

			// 座標
			helpLeaderSkillDialogIcon.IconPos = this._leaderSkillIconPos;
			
			// 最大行数設定
			helpLeaderSkillDialogIcon.LeaderSkillMaxLine = this._leaderSkillLineMax;

			// 表示文字数制限
			helpLeaderSkillDialogIcon.LeaderSkillMaxDispNum = this._leaderSkillExpMax;

			// 情報が変更された時用
			helpLeaderSkillDialogIcon.Invalidate();
			
			// アイコンの更新
			helpLeaderSkillDialogIcon.IconUpdate();

			// プレートの横幅に文字数が収まるか取得
			return helpLeaderSkillDialogIcon.GetLeaderSkillTextPartNum(helpLeaderSkillDialogIcon.LeaderSkillText, _leaderSkillExpMax);

		}

		/// <summary>
		/// リーダスキル強調アイコンの更新
		/// </summary>
		/// <returns>説明可能最大文字数</returns>
		/// <param name="parent_obj">Parent_object.</param>
		/// <param name="leader">未設定ならNULLを設定.</param>
		int UpdateHelpLeaderSkillIcon(GameObject parent_obj, Monster leader)
		{
			// Same steps as the OtherUser overload, reading the leader skill fields of the
			// player's own monster.
			LeaderSkillDialogIconInfo helpLeaderSkillDialogIcon = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();


			// ルートオブジェクトの設定
			helpLeaderSkillDialogIcon.GoRoot = this._rootObj;

			// テキストの設定
			if(leader != null)
			{
				if(leader.LeaderSkillName != string.Empty)
				{
					helpLeaderSkillDialogIcon.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
				}
				else
				{
					helpLeaderSkillDialogIcon.LeaderSkillTitleText = string.Empty;
				}
				
				if(leader.LeaderSkillDescription != string.Empty)
				{
					helpLeaderSkillDialogIcon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					helpLeaderSkillDialogIcon.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				helpLeaderSkillDialogIcon.LeaderSkillText = helpLeaderSkillDialogIcon.LeaderSkillTitleText = string.Empty;
			}

			// 座標
			helpLeaderSkillDialogIcon.IconPos = this._leaderSkillIconPos;

			// 最大行数設定
			helpLeaderSkillDialogIcon.LeaderSkillMaxLine = this._leaderSkillLineMax;

			// 表示文字数制限
			helpLeaderSkillDialogIcon.LeaderSkillMaxDispNum = this._leaderSkillExpMax;
			
			// 情報が変更された時用
			helpLeaderSkillDialogIcon.Invalidate();
			
			// アイコンの更新
			helpLeaderSkillDialogIcon.IconUpdate();
			
			// プレートの横幅に文字数が収まるか取得
			return helpLeaderSkillDialogIcon.GetLeaderSkillTextPartNum(helpLeaderSkillDialogIcon.LeaderSkillText, _leaderSkillExpMax);
		}
		#endregion
	}
}
