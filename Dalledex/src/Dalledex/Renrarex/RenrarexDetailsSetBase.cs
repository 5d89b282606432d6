/*
 * Builds and refreshes the monster details popup. Start clones the background and base prefabs
 * under this object and fetches the AssetsController. Update then polls DetailsUpdateFlag in the
 * shared RenrarexData. When the flag is set, Update clears it and refills the base clone from
 * DetailsMonster: the 3D model, stat labels, skills, type, rarity stars, level, experience numbers
 * and gauge, lock icon, number and name. It finishes by calling SetMaskDisp(false). The same clone
 * is reused for every monster, so each element is either set or explicitly hidden.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Renrarex
{
	public class RenrarexDetailsSetBase : MonoBehaviour
	{
		/// <summary>
		/// 表示に必要なデータ
		/// </summary>
		private RenrarexData _renrarexData;

		/// <summary>
		/// AssetsController
		/// </summary>
		private Engine.AssetsController assetsControl;

		/// <summary>
		/// モンスター詳細ポップアップの背景
		/// </summary>
		private GameObject _monsterDetailsBgCloneObj;

		/// <summary>
		/// モンスター詳細ポップアップのベース
		/// </summary>
		private GameObject _monsterDetailsBaseCloneObj;

		/// <summary>
		/// モンスター詳細ポップアップの背景プレハブ
		/// </summary>
		[SerializeField]
		GameObject _monsterDetailsBgObj;

		/// <summary>
		/// モンスター詳細ポップアップのベースプレハブ
		/// </summary>
		[SerializeField]
		GameObject _monsterDetailsBaseObj;

		/// <summary>
		/// リーダースキル アイコンのルートオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _rootObj;

		//タップスキル用アイコン名のリスト
		private string[] _tapSkillName = new string[] {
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

		//スキルアップ済み回数アイコン名
		private string[] right_icon_name = new string[] {
			string.Empty,
			"icon_powerup_1",
			"icon_powerup_2",
			"icon_powerup_3",
			"icon_powerup_4",
			"icon_fav"
		};

		//その他
		private int	_fontXOfs = 16;
		/// <summary>
		/// These three values configure the leader skill dialog icon: the 85-character display
		/// limit, the 2-line maximum and the icon position. The 85 limit is also passed when
		/// computing the truncation length returned to MonsterDetailsBaseUpdate.
		/// </summary>
		private int _leaderSkillExpMax = 85;
		private int _leaderSkillLineMax = 2;
		private Vector3 _leaderSkillIconPos = new Vector3(414f, -72f, 0f);

		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
		{
			// _renrarexDataのインスタンスを生成
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

			//モンスターの詳細ポップアップの背景をClone
			_monsterDetailsBgCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBgObj);
			_monsterDetailsBgCloneObj.name = _monsterDetailsBgObj.name;

			//モンスターの詳細ポップアップのベースをClone
			_monsterDetailsBaseCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBaseObj);
			_monsterDetailsBaseCloneObj.name = _monsterDetailsBaseObj.name;

			//AssetsControllerを取得
			assetsControl = SingletonBase<Engine.AssetsController>.Instance;
		}

		/// <summary>
		/// 毎フレームの処理
		/// </summary>
		void Update()
		{
			// _renrarexData stays null until Start has run, so any frame before that does nothing.
			if (_renrarexData != null) {
				//モンスターUpdateを通っているか
				if (_renrarexData.DetailsUpdateFlag) {
					// The flag is cleared before rebuilding, so one request set by other code
					// causes exactly one refresh.
					_renrarexData.DetailsUpdateFlag = false;

					//ベースUpdate
					MonsterDetailsBaseUpdate(_monsterDetailsBaseCloneObj, _renrarexData.DetailsMonster);
				}
			}
		}

		
		/// <summary>
		/// モンスターの詳細ポップアップのベース内の更新
		/// </summary>
		void MonsterDetailsBaseUpdate(GameObject mother_obj, Model.Monster monster)
		{
			GameObject work_obj;
			// The prefab is looked up by model id. If none is found, MonsterSetSprite records no
			// 3D object.
			GameObject monster_obj = assetsControl.GetMonsterPrefab(_renrarexData.DetailsMonster.MonsterModelId);

			MonsterSetSprite(_renrarexData, monster_obj);

			//攻撃力
			work_obj = mother_obj.transform.FindChild("AtkFont1").gameObject;
			UILabel label = work_obj.GetComponent<UILabel>();
			label.text = _renrarexData.DetailsMonster.Attack.ToString();

			//COST
			work_obj = mother_obj.transform.FindChild("CostFont1").gameObject;
			label = work_obj.GetComponent<UILabel>();
			label.text = _renrarexData.DetailsMonster.Cost.ToString();

			//HP
			work_obj = mother_obj.transform.FindChild("HpFont1").gameObject;
			label = work_obj.GetComponent<UILabel>();
			label.text = _renrarexData.DetailsMonster.Hp.ToString();

			//LvMax
			work_obj = mother_obj.transform.FindChild("LvMaxFont").gameObject;
			label = work_obj.GetComponent<UILabel>();
			// The maximum level is shown with a leading slash, e.g. 50 becomes "/50".
			label.text = "/" + _renrarexData.DetailsMonster.MaxLevel.ToString();

			//攻撃力＋▼
			if (_renrarexData.DetailsMonster.AttackAddition > 0) {
				work_obj = mother_obj.transform.FindChild("AtkAddFont1").gameObject;
				work_obj.SetActive(true);
				label = work_obj.GetComponent<UILabel>();
				label.text = "+" + _renrarexData.DetailsMonster.AttackAddition.ToString();
			}
			else {
				mother_obj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
			}

			//HP＋▼
			if (_renrarexData.DetailsMonster.HpAddition > 0) {
				work_obj = mother_obj.transform.FindChild("HpAddFont1").gameObject;
				work_obj.SetActive(true);
				label = work_obj.GetComponent<UILabel>();
				label.text = "+" + _renrarexData.DetailsMonster.HpAddition.ToString();
			}
			else {
				mother_obj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
			}

			//リーダースキルタイトル
			label = mother_obj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
			// An empty skill name falls back to the localized MO_95 text.
			if (_renrarexData.DetailsMonster.LeaderSkillName != string.Empty) {
				label.text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.LeaderSkillName);
			}
			else {
				label.text = GameData.GetLocalizedText("MO_95");
			}

			//リーダースキル名
			int max_page_num = UpdateLeaderSkillIcon(mother_obj, _renrarexData.DetailsMonster);

			label = mother_obj.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
			if (_renrarexData.DetailsMonster.LeaderSkillDescription != string.Empty) {
				label.text = GameData.GetLocalizedLeaderSkillDescription(_renrarexData.DetailsMonster.LeaderSkillDescription, _renrarexData.DetailsMonster.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else {
				label.text = GameData.GetLocalizedText("MO_95");
			}
			// Overlong text keeps max_page_num - 1 characters and gets the MO_96 text appended,
			// e.g. a limit of 85 and 100 characters gives 84 characters plus the suffix.
			if (label.text.Length > max_page_num) {
				label.text = label.text.Substring(0, max_page_num - 1);
				label.text = label.text + GameData.GetLocalizedText("MO_96"); //半角スペースを三つ連続で送れないっぽいので文字列として処理
			}

			//タップスキルタイトル
			label = mother_obj.transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>();
			label.text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.TapSkillName);

			//タップスキル説明
			label = mother_obj.transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>();
			label.text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.TapSkillDescription);

			//タップスキルアイコン
			work_obj = mother_obj.transform.FindChild("Tapicon1").gameObject;
			//タップスキルがあるかどうか
			if (0 < int.Parse(_renrarexData.DetailsMonster.TapSkillId) &&
			    int.Parse(_renrarexData.DetailsMonster.TapSkillId) < 10) {
				work_obj.SetActive(true);
				MonsterTapIconSetSprite(work_obj, _renrarexData.DetailsMonster);
			}
			else {
				work_obj.SetActive(false);
			}


			//タイプ
			UILocalize loc_label = mother_obj.transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
			// The type selects a localization key. A type not listed here leaves the key from the
			// previous display, and the value is then resolved from that key.
			switch (_renrarexData.DetailsMonster.Type)
			{
			case gv.MonsterType.Attack:
				loc_label.key = "MO_28";
				break;
			case gv.MonsterType.PhysicalFitness:
				loc_label.key = "MO_29";
				break;
			case gv.MonsterType.combo:
				loc_label.key = "MO_31";
				break;
			case gv.MonsterType.chain:
				loc_label.key = "MO_30";
				break;
			case gv.MonsterType.HpAddition:
				loc_label.key = "MO_68";
				break;
			case gv.MonsterType.AtkAddition:
				loc_label.key = "MO_69";
				break;
			case gv.MonsterType.HpAndAtkAddition:
				loc_label.key = "MO_70";
				break;
			case gv.MonsterType.Ring:
				loc_label.key = "MO_71";
				break;
			case gv.MonsterType.Material:
				loc_label.key = "MO_72";
				break;
			case gv.MonsterType.Normal:
				loc_label.key = "MO_73";
				break;
			}
			loc_label.value = GameData.GetLocalizedText(loc_label.key);

			//レア度
			long i = 1;
			// Stars 1 through Rarity are shown and the rest up to StarIcon8 are hidden; e.g.
			// Rarity 3 shows 1–3 and hides 4–8.
			for (;i < _renrarexData.DetailsMonster.Rarity + 1;i++) {
				mother_obj.transform.FindChild("StarIcon" + i).gameObject.SetActive(true);
			}
			for (;i < 9;i++) { //７色超えたら＋１とか考えて８
				mother_obj.transform.FindChild("StarIcon" + i).gameObject.SetActive(false);
			}

			//モンスターアイコン
			work_obj = mother_obj.transform.FindChild("MonsterIcon").gameObject;
			MonsterIconSetSprite(work_obj, _renrarexData.DetailsMonster);

			//現在レベル
			work_obj = mother_obj.transform.FindChild("LvNowFont").gameObject;
			label = work_obj.GetComponent<UILabel>();
			label.text = _renrarexData.DetailsMonster.Level.ToString();
			// The slash is moved left 16 units per digit of the level from the level label's x;
			// e.g. level 12 at x 100 puts the slash at x 68. Only the slash is moved.
			int width = label.text.Length;
			GameObject	slash_obj = mother_obj.transform.FindChild("LvFont").gameObject;
			Vector3 levelPos = work_obj.transform.localPosition;
			Vector3	slashPos = slash_obj.transform.localPosition;
			levelPos.x -= _fontXOfs * width;
			slashPos.x = levelPos.x;
			slash_obj.transform.localPosition = slashPos;

			//スキルアップマーク
			work_obj = mother_obj.transform.FindChild("SkillCountIcon").gameObject;
			MonsterIconRightSetSprite(work_obj, _renrarexData.DetailsMonster);

			//現在の経験値が表示されるはずなので一旦表示する
			work_obj = mother_obj.transform.FindChild("ExpFont1").gameObject;
			work_obj.SetActive(true);

			work_obj = mother_obj.transform.FindChild("MonsterDetailsBg8").gameObject;
			work_obj.SetActive(true);

			work_obj = mother_obj.transform.FindChild("ExpNowGaugeSlash").gameObject;
			work_obj.SetActive(true);

			work_obj = mother_obj.transform.FindChild("ExpNowGaugeNum").gameObject;
			work_obj.SetActive(true);

			work_obj = mother_obj.transform.FindChild("ExpNextGaugeNum").gameObject;
			work_obj.SetActive(true);

			SceneRenrarex __renrarexMain = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			// This button is searched under this object's own transform, while the lock icon is
			// under mother_obj.
			work_obj = transform.FindChild("LockedIconBtn").gameObject;

			// When the previous root was GET_POSSIBLE, both the lock button and the lock icon are
			// hidden; otherwise the button shows and the icon follows Locked. LockedObj is stored
			// in the shared data for other code to toggle.
			if (__renrarexMain.BefRootId == SceneRenrarex.RENRAREX_ROOT_ID.GET_POSSIBLE) {
				work_obj.SetActive(false);
				_renrarexData.LockedObj = mother_obj.transform.FindChild("LockedIcon").gameObject;
				_renrarexData.LockedObj.SetActive(false);
			}
			else {	
				work_obj.SetActive(true);
				_renrarexData.LockedObj = mother_obj.transform.FindChild("LockedIcon").gameObject;
				if (_renrarexData.DetailsMonster.Locked)
					_renrarexData.LockedObj.SetActive(true);
				else
					_renrarexData.LockedObj.SetActive(false);
			}

			//以下Updateより移動
			NguiSimpleNumber num_label = mother_obj.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			NguiSimpleNumber	num_label2 = mother_obj.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			// Both number displays are given 9 digits.
			num_label.Digits = 9;
			num_label2.Digits = 9;

			num_label.Value = (int)_renrarexData.DetailsMonster.Experience;
			//エラー防止
			if (_renrarexData.DetailsMonster.Level >= _renrarexData.DetailsMonster.MaxLevel) {
				num_label2.Value = (int)_renrarexData.DetailsMonster.Experience;
			}
			else {
				num_label2.Value = (int)_renrarexData.DetailsMonster.NextExperience;
			}
			
			//ExpNextNumFont
			GameObject	nextNum_obj = mother_obj.transform.FindChild("ExpNextNumFont").gameObject;
			nextNum_obj.SetActive(true);
			UILabel		nextNum_label = nextNum_obj.GetComponent<UILabel>();
			// The remaining experience is "0" at exactly max level, otherwise NextExperience minus
			// Experience; e.g. 1500 - 1200 gives "300". That is 3 digits, so its slash moves 48
			// units left.
			if (_renrarexData.DetailsMonster.Level == _renrarexData.DetailsMonster.MaxLevel) {
				nextNum_label.text = "0";
			}
			else {
				nextNum_label.text = (_renrarexData.DetailsMonster.NextExperience - _renrarexData.DetailsMonster.Experience).ToString();
			}
			width = nextNum_label.text.Length;
			
			//ExpNextFont
			GameObject	nextSlash_obj = mother_obj.transform.FindChild("ExpNextFont").gameObject;
			levelPos = nextNum_obj.transform.localPosition;
			slashPos = nextSlash_obj.transform.localPosition;
			levelPos.x -= _fontXOfs * width;
			slashPos.x = levelPos.x;
			nextSlash_obj.transform.localPosition = slashPos;
			//以上Updateより移動ここまで

			//以下Updateより移動
			work_obj = mother_obj.transform.FindChild("Gauge").gameObject;
			work_obj.SetActive(true);
			ExpGauge expGauge = work_obj.GetComponent<ExpGauge>();

			// The gauge percent is Experience / (NextExperience / 100), e.g. 1200 / 15 = 80. Zero
			// experience and zero NextExperience get fixed values instead, which also keeps the
			// ratio branch off a zero divisor.
			if (_renrarexData.DetailsMonster.Experience == 0) {
				expGauge.StartGauge = 1;
				expGauge.EndGauge = 0;
			}
			else if (_renrarexData.DetailsMonster.NextExperience == 0) {
				expGauge.StartGauge = 99.9f;
				expGauge.EndGauge = 100;
			}
			else {
				expGauge.StartGauge = expGauge.EndGauge = (float)(_renrarexData.DetailsMonster.Experience / (_renrarexData.DetailsMonster.NextExperience / 100.0));
			}
			//以上Updateより移動ここまで

			//モンスター番号
			work_obj = mother_obj.transform.FindChild("MonsterNumberFont").gameObject;
			label = work_obj.GetComponent<UILabel>();
			// The library index is zero-padded to four digits, e.g. 7 becomes "0007".
			label.text = string.Format("{0:D4}", (int)_renrarexData.DetailsMonster.LibraryIndex);

			//モンスター名
			work_obj = mother_obj.transform.FindChild("MonsterNameFont1").gameObject;
			label = work_obj.GetComponent<UILabel>();
			label.text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.Name);

			//シーン内処理・Maskの表示
			_renrarexData.SetMaskDisp(false);
		}


		/// <summary>
		/// アイコンにスプライトを適用
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, Model.Monster monster)
		{
			UISprite icon_sprite = icon.GetComponent<UISprite>();
			GameObject atlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
			// The atlas is replaced only when one is found. The sprite name is set whenever the
			// sprite has any atlas, including one left from before.
			if (atlas != null) {
				icon_sprite.atlas = atlas.GetComponent<UIAtlas>();
			}
			if (icon_sprite.atlas != null) {
				icon_sprite.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
			}
			UIButton btn = icon.GetComponent<UIButton>();
			if (btn != null) {
				// The button's normal sprite mirrors the icon, so the button shows the same
				// monster.
				btn.normalSprite = icon_sprite.spriteName;
			}
		}


		/// <summary>
		/// 3D表示したモンスターをセット
		/// </summary>
		public void MonsterSetSprite(RenrarexData data, GameObject monster)
		{
			if (monster != null)
			{
				// The instantiated clone is stored in RenrarexData so the back button can destroy
				// it.
				data.DetaileMonsterObj = (GameObject)GameObject.Instantiate(monster);
				// The clone is placed at a fixed position, made kinematic, and scaled by
				// data.MonsterScale.
				data.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f,-1.6f,-10.0f);
				Engine.PLBtlUnit unit = data.DetaileMonsterObj.GetComponent<Engine.PLBtlUnit>();
				unit.rigidbody2D.isKinematic = true;
				unit.IsStandalone = true;
				unit.ApplyAttachSequence (Engine.PLObjUnit.SkillEnter, true);
				unit.Scale = data.MonsterScale;
			}
			else
			{
				// No prefab means no model, so the back button finds nothing to destroy.
				data.DetaileMonsterObj = null;
			}
		}


/// <summary>
/// タップスキルアイコンにスプライトを適用
/// </summary>
public void MonsterTapIconSetSprite(GameObject icon, Model.Monster monster)
		{
			UISprite icon_sprite = icon.GetComponent<UISprite>();
			// TapSkillId indexes the name table directly; the caller only reaches here for 1 to 9.
			icon_sprite.spriteName = _tapSkillName[int.Parse(monster.TapSkillId)];
		}
		
		
		/// <summary>
		/// スキルアップ回数★にスプライトを適用
		/// </summary>
		public void MonsterIconRightSetSprite(GameObject icon, Model.Monster monster)
		{
			// SkillUpCount 1–4 picks a power-up icon and 5 picks icon_fav; 0 or below hides the
			// mark.
			long index = monster.SkillUpCount;
			if (index > 0)
			{
				icon.SetActive(true);
				UISprite icon_sprite = icon.GetComponent<UISprite>();
				icon_sprite.spriteName = right_icon_name[index];
			}
			else
			{
				icon.SetActive(false);
			}
		}
		

		/// <summary>
		/// モンスターの現在レベルの経験値途中経過取得
		/// </summary>
		public long GetMonsterNowStartExp(Model.Monster monster)
		{
			//レベル1の場合を除外
			long start_exp = 0;
			// Level 1 or below starts at 0 without reading the table.
			if (monster.Level <= 1) {
				return start_exp;
			}

			//経験値取得
			foreach (Model.MonsterExperience data in _renrarexData.MonsterExpList) {
				// Stops at the first entry above the monster's level, returning the NeedExperience
				// of the monster's own level.
				if (data.Level > monster.Level) {
					break;
				}
				start_exp = data.NeedExperience;
			}
			// The result is the NeedExperience of the last entry up to the monster's level, in
			// list order. E.g. levels 1, 2, 3 needing 0, 100, 250 give 100 for a level-2 monster.
			// An empty list gives 0.
			return start_exp;
		}


		/// <summary>
		/// リーダースキルアイコンを更新
		/// </summary>
		/// <returns>The leader skill icon.</returns>
		int UpdateLeaderSkillIcon(GameObject parent_obj, Model.Monster leader)
		{
			LeaderSkillDialogIconInfo icon = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();

			icon.GoRoot = _rootObj;
			// A null leader clears both texts; an empty description falls back to MO_95.
			if (leader != null) {
				if (leader.LeaderSkillName != string.Empty) {
					icon.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName);
				}
				else {
					icon.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty) {
					icon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else {
					icon.LeaderSkillText = GameData.GetLocalizedText("MO_95");
				}
			}
			else {
				icon.LeaderSkillText = icon.LeaderSkillTitleText = string.Empty;
			}
			icon.IconPos = _leaderSkillIconPos;
			icon.LeaderSkillMaxLine = _leaderSkillLineMax;
			icon.LeaderSkillMaxDispNum = _leaderSkillExpMax;
			// All settings are assigned before Invalidate and IconUpdate, so the rebuild uses the
			// current values.
			icon.Invalidate();
			icon.IconUpdate();

			// The returned count is computed from the final LeaderSkillText with the 85-character
			// limit, and the caller uses it as its truncation length.
			return icon.GetLeaderSkillTextPartNum(icon.LeaderSkillText, _leaderSkillExpMax);
		}
	} //end class
} //end namespace
