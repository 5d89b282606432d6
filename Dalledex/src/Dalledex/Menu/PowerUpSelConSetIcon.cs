/*
 * Fills a power-up selection panel with the stats and leader skill of the monster in
 * MonsterBoxData.SelectMonster. MonsterIconStart clones the background and parameter prefabs once
 * under this object. MonsterIconUpdate must come after it, because it looks up every label and
 * icon inside the parameter clone. It writes attack, cost, HP, attribute icon, level, lock state
 * and bonus values, mostly through MonsterBoxCommon on the same scene object. The description is
 * cut to a length from UpdateLeaderSkillIcon, which sets up the LeaderSkillDialogIconInfo child
 * with fixed position, line and length limits.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class PowerUpSelConSetIcon : MonoBehaviour
	{
		private MonsterBoxData _monsterData = null;
		/// <summary>
		/// Length limit for the leader skill: given to the dialog icon as its maximum display count
		/// and to GetLeaderSkillTextPartNum when the cut length is worked out.
		/// </summary>
		private int _leaderSkillExpMax = 101;
		/// <summary>
		/// Maximum number of lines the leader-skill dialog icon may use.
		/// </summary>
		private int _leaderSkillLineMax = 2;
		/// <summary>
		/// Fixed local position given to the leader-skill dialog icon on each refresh.
		/// </summary>
		private Vector3 _leaderSkillIconPos = new Vector3(286f, 19f, 0f);

		[SerializeField] private GameObject _powerUpSelConBgObj;
		[SerializeField] private GameObject _powerUpSelConParamObj;
		[SerializeField] private GameObject _rootObj;

		private GameObject _powerUpSelConBgCloneObj = null;
		private GameObject _powerUpSelConParamCloneObj = null;

		void Start()
		{
			// GameObject.Find returns null when no object named "MonsterBoxData" exists, and the
			// GetComponent call then throws, so the scene must contain it.
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}

		void Update()
		{
			// Clears IconConfUpdateFlag only once a monster is selected; this method does not
			// redraw the panel itself.
			if (_monsterData != null && _monsterData.IconConfUpdateFlag == true && _monsterData.SelectMonster != null)
			{
				_monsterData.IconConfUpdateFlag = false;
			}
		}

		/// <summary>
		/// Copies the leader's skill title and description into the LeaderSkillDialogIconInfo child
		/// of parent_obj, applies the fixed layout limits and refreshes it. It returns the part
		/// count that MonsterIconUpdate uses as a character length for the description label.
		/// </summary>
		private int UpdateLeaderSkillIcon(GameObject parent_obj, Monster leader)
		{
			LeaderSkillDialogIconInfo dinfo = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();

			dinfo.GoRoot = _rootObj;

			if (leader != null)
			{
				if (leader.LeaderSkillName != string.Empty)
				{
					dinfo.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName);
				}
				else
				{
					dinfo.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty)
				{
					// Newlines are stripped so the description is one run of text before it is
					// measured and shown.
					dinfo.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription,leader.LeaderSkillEffectValue).Replace("\n",string.Empty);
				}
				else
				{
					// With no description, the localized "MO_95" text is shown, while the title
					// keeps whatever was set above.
					dinfo.LeaderSkillText = GameData.GetLocalizedText("MO_95");
				}
			}
			else
			{
				// A null leader clears both texts in one chained assignment.
				dinfo.LeaderSkillText = dinfo.LeaderSkillTitleText = string.Empty;
			}

			dinfo.IconPos = _leaderSkillIconPos;
			dinfo.LeaderSkillMaxLine = _leaderSkillLineMax;
			dinfo.LeaderSkillMaxDispNum = _leaderSkillExpMax;
			// Position and limits are assigned before Invalidate and IconUpdate so that the
			// refresh sees them.
			dinfo.Invalidate();
			dinfo.IconUpdate();

			// Measures the text just stored, which is empty for a null leader.
			return dinfo.GetLeaderSkillTextPartNum(dinfo.LeaderSkillText,_leaderSkillExpMax);
		}

		public void MonsterIconStart()
		{
			// Clones are created only once; later calls return early instead of adding duplicates.
			if(_powerUpSelConBgCloneObj != null) { return; }

			///モンスターアイコンを作る
			_powerUpSelConBgCloneObj = NGUITools.AddChild(this.gameObject, _powerUpSelConBgObj);
			// Renaming to the prefab's name drops the suffix Unity adds to instantiated objects.
			_powerUpSelConBgCloneObj.name = _powerUpSelConBgObj.name;

			_powerUpSelConParamCloneObj = NGUITools.AddChild(this.gameObject, _powerUpSelConParamObj);
			_powerUpSelConParamCloneObj.name = _powerUpSelConParamObj.name;
		}

		/// <summary>
		/// MonsterIconUpdate needs MonsterIconStart to have run first, or the parameter clone is
		/// null, and it needs a non-null SelectMonster. It fetches MonsterBoxData again, so it does
		/// not depend on Start having run.
		/// </summary>
		public void MonsterIconUpdate()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			GameObject cObj;
			GameObject attackAddObj;
			GameObject hpAddObj;
			GameObject monsterLvObj;
			GameObject monsterLvNumObj;
			GameObject cRightIcon;
			GameObject cLockedIcon;
			MonsterBoxCommon mBoxCmn = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			///アイコンを追加
			cObj = _powerUpSelConParamCloneObj.transform.FindChild("MonsterIcon").gameObject;
			mBoxCmn.MonsterIconSetSprite(cObj, _monsterData.SelectMonster);
			cObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.SelectMonster;

			///攻撃力・コスト・HP反映
			cObj = _powerUpSelConParamCloneObj.transform.FindChild("AtkFont1").gameObject;
			UILabel cAtkText = cObj.GetComponent<UILabel>();
			cAtkText.text = _monsterData.SelectMonster.Attack.ToString();

			cObj = _powerUpSelConParamCloneObj.transform.FindChild("CostFont1").gameObject;
			UILabel cCostText = cObj.GetComponent<UILabel>();
			cCostText.text = _monsterData.SelectMonster.Cost.ToString();

			cObj = _powerUpSelConParamCloneObj.transform.FindChild("HpFont1").gameObject;
			UILabel cHpText = cObj.GetComponent<UILabel>();
			cHpText.text = _monsterData.SelectMonster.Hp.ToString();

			///属性情報アイコン
			cObj = _powerUpSelConParamCloneObj.transform.FindChild("Tapicon1").gameObject;
			mBoxCmn.MonsterTapIconSetSprite(cObj, _monsterData.SelectMonster);

			///リーダネーム
			cAtkText = _powerUpSelConParamCloneObj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
			// An empty skill name falls back to the localized "MO_95" text on the title label.
			if (_monsterData.SelectMonster.LeaderSkillName != string.Empty)
			{
				cAtkText.text = GameData.GetLocalizedText(_monsterData.SelectMonster.LeaderSkillName);
			}
			else
			{
				cAtkText.text = GameData.GetLocalizedText("MO_95");
			}

			// The dialog icon is updated before the description label because its return value
			// sets how far that label is cut.
			int now_part_num = UpdateLeaderSkillIcon(_powerUpSelConParamCloneObj,_monsterData.SelectMonster);

			///リーダー効果文
			cAtkText = _powerUpSelConParamCloneObj.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
			if (_monsterData.SelectMonster.LeaderSkillDescription != string.Empty)
			{
				cAtkText.text = GameData.GetLocalizedLeaderSkillDescription(_monsterData.SelectMonster.LeaderSkillDescription,_monsterData.SelectMonster.LeaderSkillEffectValue).Replace("\n",string.Empty);
			}
			else
			{
				cAtkText.text = GameData.GetLocalizedText("MO_95");
			}

			// Example: with a part count of 40 and a 55-character description, the first 40
			// characters are kept and the localized "MO_96" text is appended. Text of 40
			// characters or fewer is left whole.
			if (cAtkText.text.Length > now_part_num)
			{
				cAtkText.text = cAtkText.text.Substring(0, now_part_num);
				cAtkText.text += GameData.GetLocalizedText("MO_96");
			}

			///モンスターアイコン左側
			monsterLvObj = _powerUpSelConParamCloneObj.transform.FindChild("MonsterIcon/MonsterLvFont").gameObject;
			monsterLvNumObj = _powerUpSelConParamCloneObj.transform.FindChild("MonsterIcon/MonsterLvNumFont").gameObject;
			mBoxCmn.MonsterIconLevelSet(monsterLvObj, monsterLvNumObj, _monsterData.SelectMonster);

			///モンスターアイコン右側
			cRightIcon = _powerUpSelConParamCloneObj.transform.FindChild("MonsterIcon/RightIcon").gameObject;
			mBoxCmn.MonsterIconRightSetSprite(cRightIcon, _monsterData.SelectMonster);

			///ロックアイコン
			cLockedIcon = _powerUpSelConParamCloneObj.transform.FindChild("MonsterIcon/LockedIcon").gameObject;
			mBoxCmn.MonsterIconLockedSetSprite(cLockedIcon, _monsterData.SelectMonster);

			// The attack bonus label is shown only for a positive AttackAddition; zero or less
			// hides it.
			if (_monsterData.SelectMonster.AttackAddition > 0)
			{
				/// 攻撃力の加算分数値
				attackAddObj = _powerUpSelConParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
				attackAddObj.SetActive(true);

				cAtkText = attackAddObj.GetComponent<UILabel>();
				cAtkText.text = "+" + _monsterData.SelectMonster.AttackAddition.ToString();
			}
			else
			{
				attackAddObj = _powerUpSelConParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
				attackAddObj.SetActive(false);
			}

			// Same rule as the attack bonus, applied to HpAddition and its own label.
			if (_monsterData.SelectMonster.HpAddition > 0)
			{
				/// HPの加算分数値
				hpAddObj = _powerUpSelConParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
				hpAddObj.SetActive(true);

				cHpText = hpAddObj.GetComponent<UILabel>();
				cHpText.text = "+" + _monsterData.SelectMonster.HpAddition.ToString();
			}
			else
			{
				hpAddObj = _powerUpSelConParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
				hpAddObj.SetActive(false);
			}

		}

	}
}
