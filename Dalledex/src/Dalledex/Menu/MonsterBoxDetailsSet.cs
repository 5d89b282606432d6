/*
 * Two NGUI panel controllers fill a monster details panel and an evolution-result panel from the
 * shared MonsterBoxData component. Each one clones its panel prefab under itself in Start. Each
 * then polls a flag on MonsterBoxData in Update. When the flag is set, it clears the flag and
 * rewrites labels, icons, stars and the leader skill icon from the current monster. Widgets are
 * located by child name, so the prefab children must keep those names. UpdateLeaderSkillIcon
 * configures the LeaderSkillDialogIcon child and returns a character count that Update then uses
 * to truncate the leader skill description label.
 */
using System;
using UnityEngine;
using MiniJSON;
using static gv;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Engine;


namespace Dalledex.Menu
{
	/// <summary>
	/// Shows DetailsMonster's stats, skills, rarity and, unless SortIllustratedFlag is set, its
	/// level-progress widgets, lock state and skill count icon.
	/// </summary>
	public class DetailsSetBase : MonoBehaviour
	{
		/// <summary>
		/// Found by scene object name in Start; its PowerUpResultFlag triggers a refresh and
		/// DetailsMonster supplies every displayed value.
		/// </summary>
		MonsterBoxData					_monsterData;
		Dalledex.Engine.AssetsController	assetsControl;

		/// <summary>
		/// Instances created from the two serialized prefabs; Update reads and writes the children
		/// of the base clone only.
		/// </summary>
		GameObject						_monsterDetailsBgCloneObj;
		GameObject						_monsterDetailsBaseCloneObj;

		[SerializeField]
		GameObject						_monsterDetailsBgObj;
		[SerializeField]
		GameObject						_monsterDetailsBaseObj;
		[SerializeField]
		GameObject						_rootObj;

		/// <summary>
		/// Horizontal step per character used to place a label beside a number, e.g. a level of
		/// "45" shifts LvMaxFont 2 * 16 = 32 units right of LvNowFont.
		/// </summary>
		int _fontXOfs = 16;
		
		int _leaderSkillExpMax  = 85;	/// リーダースキル名称最大表示文字数
		int _leaderSkillLineMax = 2;	/// リーダースキル名称最大行数
		Vector3 _leaderSkillIconPos = new Vector3( 414, -72f, 0 );	/// リーダースキルアイコン位置
		
		/// <summary>
		/// Builds the clones before any Update can run, so Update's FindChild calls have a panel to
		/// search once the flag is raised.
		/// </summary>
		void Start() {
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			
			_monsterDetailsBgCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBgObj);
			// The clone takes the prefab's own name, so anything searching for it by that name
			// finds it.
			_monsterDetailsBgCloneObj.name = _monsterDetailsBgObj.name;
			
			_monsterDetailsBaseCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBaseObj);
			_monsterDetailsBaseCloneObj.name = _monsterDetailsBaseObj.name;
			
			assetsControl = Dalledex.Engine.AssetsController.Instance;
		}
		
		/// <summary>
		/// The flag is cleared before the rewrite, so one raised flag produces exactly one refresh.
		/// If the MonsterBoxData component was not found in Start, nothing happens.
		/// </summary>
		void Update() {
			if(_monsterData != null && _monsterData.PowerUpResultFlag) {
				_monsterData.PowerUpResultFlag = false;
				
				long		i;
				int			n;
				GameObject	obj, tmpObj;
				UILabel		uiLabel;
				var goRoot	= _monsterDetailsBaseCloneObj;
				GameObject	monstorPrefab;
				Vector3		bPos, tmpVec;
				NguiSimpleNumber	nguiSN, nguiSNMax;
				ExpGauge	expGauge;
				
				int			length;
				
				// Fetches the model prefab for the monster and passes it to MonsterBoxCommon,
				// which sets the main sprite.
				monstorPrefab = assetsControl.GetMonsterPrefab( _monsterData.DetailsMonster.MonsterModelId );
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterSetSprite( _monsterData, monstorPrefab );
				
				// 攻撃力
				obj = goRoot.transform.FindChild( "AtkFont1" ).gameObject;
				// Plain stat labels take the raw numbers via ToString with no formatting.
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = _monsterData.DetailsMonster.Attack.ToString();
				// コスト
				obj = goRoot.transform.FindChild( "CostFont1" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = _monsterData.DetailsMonster.Cost.ToString();
				// HP
				obj = goRoot.transform.FindChild( "HpFont1" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = _monsterData.DetailsMonster.Hp.ToString();
				// LV
				obj = goRoot.transform.FindChild( "LvMaxFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				// The "/" prefix makes LvMaxFont read as "/max" next to LvNowFont, which is
				// positioned later in both branches.
				uiLabel.text = "/" + _monsterData.DetailsMonster.MaxLevel.ToString();
				
				// Bonus labels are shown only for a strictly positive addition; zero or negative
				// hides the label entirely.
				if( _monsterData.DetailsMonster.AttackAddition > 0 ) {
					obj = goRoot.transform.FindChild( "AtkAddFont1" ).gameObject;
					obj.SetActive( true );
					uiLabel = obj.GetComponent<UILabel>();
					uiLabel.text = "+" + _monsterData.DetailsMonster.AttackAddition.ToString();
				} else {
					goRoot.transform.FindChild( "AtkAddFont1" ).gameObject.SetActive( false );
				}
				if( _monsterData.DetailsMonster.HpAddition > 0 ) {
					obj = goRoot.transform.FindChild( "HpAddFont1" ).gameObject;
					obj.SetActive( true );
					uiLabel = obj.GetComponent<UILabel>();
					uiLabel.text = "+" + _monsterData.DetailsMonster.HpAddition;
				} else {
					goRoot.transform.FindChild( "HpAddFont1" ).gameObject.SetActive( false );
				}
				
				obj = goRoot.transform.FindChild( "LeaderSkillTitleFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				// An empty skill name falls back to the localized MO_95 text instead of a blank
				// title.
				if( _monsterData.DetailsMonster.LeaderSkillName != string.Empty ) {
					uiLabel.text = GameData.GetLocalizedText( _monsterData.DetailsMonster.LeaderSkillName );
				} else {
					uiLabel.text = GameData.GetLocalizedText( "MO_95" );
				}
				
				// The helper must run before the description label is set, because its return
				// value n is the character limit applied just below.
				n = UpdateLeaderSkillIcon( goRoot, _monsterData.DetailsMonster );
				obj = goRoot.transform.FindChild( "LeaderSkillExpFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				if( _monsterData.DetailsMonster.LeaderSkillDescription != string.Empty ) {
					uiLabel.text = GameData.GetLocalizedLeaderSkillDescription( _monsterData.DetailsMonster.LeaderSkillDescription, _monsterData.DetailsMonster.LeaderSkillEffectValue
						).Replace("\n", string.Empty);
				} else {
					uiLabel.text = GameData.GetLocalizedText( "MO_95" );
				}
				// Truncation keeps the first n-1 characters and appends the localized MO_96 text.
				// For example, with n = 40 and a 50-character text, 39 characters plus the suffix
				// remain. n must be at least 1, since Substring needs a non-negative length.
				if( uiLabel.text.Length > n ) {
					uiLabel.text = uiLabel.text.Substring( 0, (n-1) );
					uiLabel.text = uiLabel.text + GameData.GetLocalizedText( "MO_96" );
				}
				
				obj = goRoot.transform.FindChild( "TapSkillTitleFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = GameData.GetLocalizedText( _monsterData.DetailsMonster.TapSkillName );
				
				obj = goRoot.transform.FindChild( "TapSkillExpFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = GameData.GetLocalizedText( _monsterData.DetailsMonster.TapSkillDescription );
				
				obj = goRoot.transform.FindChild( "Tapicon1" ).gameObject;
				// TapSkillId is a string parsed as an int, and the tap icon appears only for ids 1
				// through 9. A non-numeric id makes int.Parse throw.
				if( 0 < int.Parse(_monsterData.DetailsMonster.TapSkillId) && int.Parse(_monsterData.DetailsMonster.TapSkillId) < 10 ) {
					obj.SetActive(true);
					GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterTapIconSetSprite( obj, _monsterData.DetailsMonster );
				} else {
					obj.SetActive(false);
				}
				
				obj = goRoot.transform.FindChild( "TypeFont1" ).gameObject;
				UILocalize ul = obj.GetComponent<UILocalize>();
				// Maps the monster type to a localization key. A type with no case here leaves
				// whatever key the UILocalize already held.
				switch( _monsterData.DetailsMonster.Type ) {
				case MonsterType.Attack:
					ul.key = "MO_28";
					break;
				case MonsterType.PhysicalFitness:
					ul.key = "MO_29";
					break;
				case MonsterType.combo:
					ul.key = "MO_31";
					break;
				case MonsterType.chain:
					ul.key = "MO_30";
					break;
				case MonsterType.HpAddition:
					ul.key = "MO_68";
					break;
				case MonsterType.AtkAddition:
					ul.key = "MO_69";
					break;
				case MonsterType.HpAndAtkAddition:
					ul.key = "MO_70";
					break;
				case MonsterType.Ring:
					ul.key = "MO_71";
					break;
				case MonsterType.Material:
					ul.key = "MO_72";
					break;
				case MonsterType.Normal:
					ul.key = "MO_73";
					break;
				}
				// The localized text is written straight into value, so the label updates now
				// rather than waiting for a key-driven refresh.
				ul.value = GameData.GetLocalizedText( ul.key );
				
				// レアリティ
				for( i = 1; i < _monsterData.DetailsMonster.Rarity + 1; i++ ) {
					goRoot.transform.FindChild( "StarIcon"+i ).gameObject.SetActive( true );
				}
				for( ; i < 9; i++ ) {
					goRoot.transform.FindChild( "StarIcon"+i ).gameObject.SetActive( false );
				}
				// モンスターアイコン
				obj = goRoot.transform.FindChild( "MonsterIcon" ).gameObject;
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconSetSprite( obj, _monsterData.DetailsMonster );
				
				// The illustrated-list view hides experience, gauge, skill count and lock widgets.
				// The else branch shows and fills them. Both branches place the level labels the
				// same way.
				if( _monsterData.SortIllustratedFlag ) {
					obj = goRoot.transform.FindChild( "LvNowFont" ).gameObject;
					uiLabel = obj.GetComponent<UILabel>();
					uiLabel.text = _monsterData.DetailsMonster.Level.ToString();
					
					length = uiLabel.text.Length;
					tmpObj = goRoot.transform.FindChild( "LvMaxFont" ).gameObject;
					
					bPos	= obj.transform.localPosition;
					tmpVec	= tmpObj.transform.localPosition;
					
					// For example, LvNowFont at x = 100 with level "45" moves LvMaxFont to x =
					// 132. Only x is changed; LvMaxFont keeps its own y and z.
					bPos.x += _fontXOfs * length;
					tmpVec.x = bPos.x;
					tmpObj.transform.localPosition = tmpVec;
					
					// スキルアイコン
					goRoot.transform.FindChild( "SkillCountIcon" ).gameObject.SetActive( false );
					//覚醒フォント消去
					obj = goRoot.transform.FindChild( "ExpNowGaugeSlash" ).gameObject;
					obj.SetActive( false );
					obj = goRoot.transform.FindChild( "ExpNowGaugeNum" ).gameObject;
					obj.SetActive( false );
					obj = goRoot.transform.FindChild( "ExpNextGaugeNum" ).gameObject;
					obj.SetActive( false );
					obj = goRoot.transform.FindChild( "ExpNextFont" ).gameObject;
					obj.SetActive( false );
					obj = goRoot.transform.FindChild( "Gauge" ).gameObject;
					obj.SetActive( false );
					// 経験値フォント消去
					obj = goRoot.transform.FindChild( "ExpFont1" ).gameObject;
					obj.SetActive( false );
					// メインBg表示停止
					obj = goRoot.transform.FindChild( "MonsterDetailsBg8" ).gameObject;
					obj.SetActive( false );
					// ロックアイコン表示切替
					obj = transform.FindChild( "LockedIconBtn" ).gameObject;
					obj.SetActive( false );
					// 次レベル表記
					obj = goRoot.transform.FindChild( "ExpNextNumFont" ).gameObject;
					obj.SetActive( false );
					// ロックアイコン表示切替
					_monsterData.LockedObj = goRoot.transform.FindChild( "LockedIcon" ).gameObject;
					_monsterData.LockedObj.SetActive( false );
				} else {
					obj = goRoot.transform.FindChild( "LvNowFont" ).gameObject;
					uiLabel = obj.GetComponent<UILabel>();
					uiLabel.text = _monsterData.DetailsMonster.Level.ToString();
					
					length = uiLabel.text.Length;
					tmpObj = goRoot.transform.FindChild( "LvMaxFont" ).gameObject;
					
					bPos	 = obj.transform.localPosition;
					tmpVec	 = tmpObj.transform.localPosition;
					
					bPos.x += _fontXOfs * length;
					tmpVec.x = bPos.x;
					tmpObj.transform.localPosition = tmpVec;
					
					// スキルアイコン
					GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconRightSetSprite( goRoot.transform.FindChild( "SkillCountIcon" ).gameObject, _monsterData.DetailsMonster );
					//経験値フォント表示
					obj = goRoot.transform.FindChild( "ExpFont1" ).gameObject;
					obj.SetActive( true );
					// ゲージ枠表示
					obj = goRoot.transform.FindChild( "MonsterDetailsBg8" ).gameObject;
					obj.SetActive( true );
					// ロックアイコン表示切替
					obj = transform.FindChild( "LockedIconBtn" ).gameObject;
					obj.SetActive( true );
					// A locked monster gets a half-grey button tint and a visible lock icon.
					// Unlocked gets a white tint and a hidden icon.
					if( _monsterData.DetailsMonster.Locked ) {
						GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().IconSetColor( obj, new Color(0.5f,0.5f,0.5f) );
						_monsterData.LockedObj = goRoot.transform.FindChild( "LockedIcon" ).gameObject;
						_monsterData.LockedObj.SetActive( true );
					} else {
						GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().IconSetColor( obj, new Color(1f,1f,1f) );
						_monsterData.LockedObj = goRoot.transform.FindChild( "LockedIcon" ).gameObject;
						_monsterData.LockedObj.SetActive( false );
					}
					//覚醒フォント消去してたら表示する
					obj = goRoot.transform.FindChild( "ExpNowGaugeSlash" ).gameObject;
					obj.SetActive( true );
					obj = goRoot.transform.FindChild( "ExpNowGaugeNum" ).gameObject;
					obj.SetActive( true );
					obj = goRoot.transform.FindChild( "ExpNextGaugeNum" ).gameObject;
					obj.SetActive( true );
					nguiSN		= goRoot.transform.FindChild( "ExpNowGaugeNum/NguiNumberPrefab" ).gameObject.GetComponent<NguiSimpleNumber>();
					nguiSNMax	= goRoot.transform.FindChild( "ExpNextGaugeNum/NguiNumberPrefab" ).gameObject.GetComponent<NguiSimpleNumber>();
					// Both counters are set to nine digits before their values are assigned.
					nguiSN.Digits		= 9;
					nguiSNMax.Digits	= 9;
					nguiSN.Value		= (int)_monsterData.DetailsMonster.Experience;
					// At or above max level, the "next" counter repeats the current experience, so
					// both numbers read the same.
					if( _monsterData.DetailsMonster.Level >= _monsterData.DetailsMonster.MaxLevel ) {
						nguiSNMax.Value = (int)_monsterData.DetailsMonster.Experience;
					} else {
						nguiSNMax.Value = (int)_monsterData.DetailsMonster.NextExperience;
					}
					// 次レベル表記
					obj	= goRoot.transform.FindChild( "ExpNextNumFont" ).gameObject;
					obj.SetActive( true );
					uiLabel = obj.GetComponent<UILabel>();
					// Only an exact match with MaxLevel prints 0. Otherwise the label shows the
					// remaining experience, e.g. NextExperience 1200 minus Experience 950 gives
					// "250".
					if( _monsterData.DetailsMonster.Level == _monsterData.DetailsMonster.MaxLevel ) {
						uiLabel.text = "0";
					} else {
						uiLabel.text = (_monsterData.DetailsMonster.NextExperience-_monsterData.DetailsMonster.Experience).ToString();
					}
					length = uiLabel.text.Length;
					tmpObj = goRoot.transform.FindChild( "ExpNextFont" ).gameObject;
				
					bPos	 = obj.transform.localPosition;
					tmpVec	 = tmpObj.transform.localPosition;
					
					// This is the mirror of the level layout: ExpNextFont goes left of the number
					// by 16 per character. "250" puts it 48 units left of ExpNextNumFont's x.
					bPos.x -= _fontXOfs * length;
					tmpVec.x = bPos.x;
					tmpObj.transform.localPosition = tmpVec;
					
					// 経験値ゲージ
					obj = goRoot.transform.FindChild( "Gauge" ).gameObject;
					obj.SetActive( true );
					expGauge = obj.GetComponent<ExpGauge>();
					// Zero experience sets an empty gauge (start 1, end 0), and exact max level
					// sets it full (99.9 to 100). Otherwise it shows a percentage computed in
					// double: 950 / (1200 / 100.0) ≈ 79.17, with the start 0.1 lower at ≈ 79.07.
					if( _monsterData.DetailsMonster.Experience == 0 ) {
						expGauge.StartGauge	= 1;
						expGauge.EndGauge	= 0;
					} else if( _monsterData.DetailsMonster.Level == _monsterData.DetailsMonster.MaxLevel ) {
						expGauge.StartGauge	= 99.9f;
						expGauge.EndGauge	= 100;
					} else {
						expGauge.StartGauge	= expGauge.EndGauge = (float)( _monsterData.DetailsMonster.Experience / (_monsterData.DetailsMonster.NextExperience/100.0) );
						expGauge.StartGauge -= 0.1f;
					}
				}
				
				// ナンバー表記
				obj = goRoot.transform.FindChild( "MonsterNumberFont" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				// The D4 format zero-pads to four digits, so index 7 shows "0007". D formats are
				// valid only for integer types.
				uiLabel.text = string.Format( "{0:D4}", _monsterData.DetailsMonster.LibraryIndex );
				
				// モンスター名称
				obj = goRoot.transform.FindChild( "MonsterNameFont1" ).gameObject;
				uiLabel = obj.GetComponent<UILabel>();
				uiLabel.text = GameData.GetLocalizedText( _monsterData.DetailsMonster.Name );
				
				// The mask is turned off only after every widget has been rewritten.
				_monsterData.SetMaskDisp( false );
			}
		}
		
		/// <summary>
		/// Fills the LeaderSkillDialogIcon child with the localized title and description,
		/// stripping newlines from the description. It applies this panel's position and limits,
		/// then calls Invalidate before IconUpdate. It returns GetLeaderSkillTextPartNum for that
		/// description and the 85-character limit, which Update uses as its cut length. Unlike the
		/// label in Update, an empty name gives an empty title here rather than MO_95. A null
		/// monster clears both texts.
		/// </summary>
		int UpdateLeaderSkillIcon( GameObject parent_obj, Dalledex.Model.Monster leader ) {
			LeaderSkillDialogIconInfo lSkillIconInfo;
			
			lSkillIconInfo = parent_obj.transform.FindChild( "LeaderSkillDialogIcon" ).GetComponent<LeaderSkillDialogIconInfo>();
			
			lSkillIconInfo.GoRoot = _rootObj;
			if( leader != null ) {
				if( leader.LeaderSkillName != string.Empty ) {
					lSkillIconInfo.LeaderSkillTitleText = GameData.GetLocalizedText( leader.LeaderSkillName );
				} else {
					lSkillIconInfo.LeaderSkillTitleText = string.Empty;
				}
				if( leader.LeaderSkillDescription != string.Empty ) {
					lSkillIconInfo.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription( leader.LeaderSkillDescription, leader.LeaderSkillEffectValue ).Replace("\n", string.Empty);
				} else {
					lSkillIconInfo.LeaderSkillText = GameData.GetLocalizedText( "MO_95" );
				}
			} else {
				lSkillIconInfo.LeaderSkillText		= 
				lSkillIconInfo.LeaderSkillTitleText	= string.Empty;
			}
			
			lSkillIconInfo.IconPos				= _leaderSkillIconPos;
			lSkillIconInfo.LeaderSkillMaxLine	= _leaderSkillLineMax;
			lSkillIconInfo.LeaderSkillMaxDispNum= _leaderSkillExpMax;
			lSkillIconInfo.Invalidate();
			lSkillIconInfo.IconUpdate();
			
			return lSkillIconInfo.GetLeaderSkillTextPartNum( lSkillIconInfo.LeaderSkillText, _leaderSkillExpMax );
		}
	}
	/// <summary>
	/// Shows the stats SelectMonster will have after evolving, using its Evolution* values,
	/// refreshed when EvolveAfterUpdateFlag is raised. It has no level, experience or lock
	/// handling.
	/// </summary>
	public class EvolveAfterMonster : MonoBehaviour
	{
		MonsterBoxData	_monsterData;
		
		GameObject		_evolveConfirmAfterCloneObj;

		[SerializeField]
		GameObject		_evolveConfirmAfterObj;
		[SerializeField]
		GameObject		_rootObj;
		
		int _leaderSkillExpMax  = 93;	/// リーダースキル名称最大表示文字数
		int _leaderSkillLineMax = 2;	/// リーダースキル名称最大行数
		/// <summary>
		/// Position and 93-character limit differ from the details panel because this icon sits in
		/// a different layout.
		/// </summary>
		Vector3 _leaderSkillIconPos = new Vector3( 286f, -116f, 0 );	/// リーダースキルアイコン位置
		
		void Start() {
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			
			// Only one prefab is cloned here; every lookup in Update goes through this clone.
			_evolveConfirmAfterCloneObj = NGUITools.AddChild( gameObject, _evolveConfirmAfterObj );
			_evolveConfirmAfterCloneObj.name = _evolveConfirmAfterObj.name;
		}
		
		void Update() {
			if( _monsterData != null && _monsterData.EvolveAfterUpdateFlag ) {
				_monsterData.EvolveAfterUpdateFlag = false;
				
				// MonsterBoxCommon is looked up once per refresh and reused for both icon calls.
				var monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
				// モンスターアイコン
				var obj = _evolveConfirmAfterCloneObj.transform.FindChild( "MonsterIcon" ).gameObject;
				monsterBoxCommon.MonsterIconSetSprite( obj, _monsterData.SelectMonster );
				
				// HP
				_evolveConfirmAfterCloneObj.transform.FindChild( "HpFont1" ).gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.EvolutionHp.ToString();
				// 攻撃力
				_evolveConfirmAfterCloneObj.transform.FindChild( "AtkFont1" ).gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.EvolutionAttack.ToString();
				// コスト
				_evolveConfirmAfterCloneObj.transform.FindChild( "CostFont1" ).gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.Cost.ToString();
				
				var tsFont = _evolveConfirmAfterCloneObj.transform.FindChild( "LeaderSkillTitleFont" ).gameObject.GetComponent<UILabel>();
				// Both an empty string and "0" count as "no evolved leader skill" and fall back to
				// MO_95.
				if( _monsterData.SelectMonster.EvolutionLeaderSkillName != string.Empty
				 && _monsterData.SelectMonster.EvolutionLeaderSkillName != "0" ) {
					tsFont.text = GameData.GetLocalizedText( _monsterData.SelectMonster.EvolutionLeaderSkillName );
				} else {
					tsFont.text = GameData.GetLocalizedText( "MO_95" );
				}
				
				// compCount plays the same role as n in the details panel: the description is cut
				// to compCount-1 characters plus the MO_96 suffix when longer.
				int	compCount = UpdateLeaderSkillIcon( _evolveConfirmAfterCloneObj, _monsterData.SelectMonster );
				
				tsFont = _evolveConfirmAfterCloneObj.transform.FindChild( "LeaderSkillExpFont" ).gameObject.GetComponent<UILabel>();
				if( _monsterData.SelectMonster.EvolutionLeaderSkillDescription != string.Empty
				 && _monsterData.SelectMonster.EvolutionLeaderSkillDescription != "0" ) {
					tsFont.text = GameData.GetLocalizedLeaderSkillDescription(
						_monsterData.SelectMonster.EvolutionLeaderSkillDescription, _monsterData.SelectMonster.EvolutionLeaderSkillEffectValue
						).Replace("\n", string.Empty);
				} else {
					tsFont.text = GameData.GetLocalizedText( "MO_95" );
				}
				if( tsFont.text.Length > compCount ) {
					tsFont.text = tsFont.text.Substring(0,(compCount-1));
					tsFont.text = tsFont.text + GameData.GetLocalizedText( "MO_96" );
				}
				
				if( 0 < _monsterData.SelectMonster.EvolutionHpAddition ) {
					_evolveConfirmAfterCloneObj.transform.FindChild( "HpAddFont1" ).gameObject.SetActive( true );
					_evolveConfirmAfterCloneObj.transform.FindChild( "HpAddFont1" ).gameObject.GetComponent<UILabel>().text = "+" + _monsterData.SelectMonster.EvolutionHpAddition.ToString();
				} else {
					_evolveConfirmAfterCloneObj.transform.FindChild( "HpAddFont1" ).gameObject.SetActive( false );
				}
				if( 0 < _monsterData.SelectMonster.EvolutionAttackAddition ) {
					_evolveConfirmAfterCloneObj.transform.FindChild( "AtkAddFont1" ).gameObject.SetActive( true );
					_evolveConfirmAfterCloneObj.transform.FindChild( "AtkAddFont1" ).gameObject.GetComponent<UILabel>().text = "+" + _monsterData.SelectMonster.EvolutionAttackAddition.ToString();
				} else {
					_evolveConfirmAfterCloneObj.transform.FindChild( "AtkAddFont1" ).gameObject.SetActive( false );
				}
				// タップスキルアイコン
				obj = _evolveConfirmAfterCloneObj.transform.FindChild( "Tapicon1" ).gameObject;
				// The tap icon is set for any tap skill id; there is no 1–9 range check or hiding
				// as in the details panel.
				monsterBoxCommon.MonsterTapIconSetSprite( obj, _monsterData.SelectMonster );
				
				// レアリティ
				long i;
				// The stars here are named IconStar rather than StarIcon. This uses the same
				// two-loop split, e.g. EvolutionRarity 6 lights 1–6 and hides 7–8.
				for( i = 1; i <= _monsterData.SelectMonster.EvolutionRarity; i++ ) {
					_evolveConfirmAfterCloneObj.transform.FindChild( "IconStar" + i ).gameObject.SetActive( true );
				}
				
				for( ; i < 9; i++ ) {
					_evolveConfirmAfterCloneObj.transform.FindChild( "IconStar" + i ).gameObject.SetActive( false );
				}
			}
		}
		
		/// <summary>
		/// Same flow as the details panel's helper but with evolved values. An empty title becomes
		/// MO_95, while a "0" title is passed to localization as-is. The description treats both
		/// empty and "0" as absent. The returned count comes from the 93-character limit.
		/// </summary>
		int UpdateLeaderSkillIcon( GameObject parent_obj, Dalledex.Model.Monster leader ) {
			LeaderSkillDialogIconInfo lSkillIconInfo;
			
			lSkillIconInfo = parent_obj.transform.FindChild( "LeaderSkillDialogIcon" ).GetComponent<LeaderSkillDialogIconInfo>();
			
			lSkillIconInfo.GoRoot = _rootObj;
			if( leader != null ) {
				if( leader.EvolutionLeaderSkillName != string.Empty ) {
					lSkillIconInfo.LeaderSkillTitleText = GameData.GetLocalizedText( leader.EvolutionLeaderSkillName );
				} else {
					lSkillIconInfo.LeaderSkillTitleText = GameData.GetLocalizedText( "MO_95" );
				}
				if( leader.EvolutionLeaderSkillDescription != string.Empty
				 && leader.EvolutionLeaderSkillDescription != "0" ) {
					lSkillIconInfo.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(
						leader.EvolutionLeaderSkillDescription, leader.EvolutionLeaderSkillEffectValue
						).Replace("\n", string.Empty);
				} else {
					lSkillIconInfo.LeaderSkillText = GameData.GetLocalizedText( "MO_95" );
				}
			} else {
				lSkillIconInfo.LeaderSkillText		= 
				lSkillIconInfo.LeaderSkillTitleText	= string.Empty;
			}
			
			lSkillIconInfo.IconPos				= _leaderSkillIconPos;
			lSkillIconInfo.LeaderSkillMaxLine	= _leaderSkillLineMax;
			lSkillIconInfo.LeaderSkillMaxDispNum= _leaderSkillExpMax;
			lSkillIconInfo.Invalidate();
			lSkillIconInfo.IconUpdate();
			
			return lSkillIconInfo.GetLeaderSkillTextPartNum( lSkillIconInfo.LeaderSkillText, _leaderSkillExpMax );
		}
	}
}
