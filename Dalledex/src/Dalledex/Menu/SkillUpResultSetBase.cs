/*
 * Shows the outcome of a skill-up. Start instantiates the background and parameter prefabs as
 * children of this object. Update polls MonsterBoxData.PowerUpResultFlag; the first frame that
 * finds it true clears it and refreshes the labels once. The values come from SelectMonster and
 * OldMonster. The bonus labels and the level arrow are shown or hidden depending on the values.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class SkillUpResultSetBase : MonoBehaviour
	{
		private MonsterBoxData _monsterData;

		[SerializeField]
		private GameObject _skillUpResultBgObj;

		[SerializeField]
		private GameObject _skillUpResultParamObj;

		private GameObject _skillUpResultBgCloneObj;

		private GameObject _skillUpResultParamCloneObj;

		/// <summary>
		/// Pixels that the "SkillUp" caption moves left for each digit of the skill-up count.
		/// </summary>
		private int _fontXOfs = 16;

		private void Start()
		{
			GameObject monsterBoxDataObj = GameObject.Find("MonsterBoxData");
			_monsterData = monsterBoxDataObj.GetComponent<MonsterBoxData>();
			_skillUpResultBgCloneObj = NGUITools.AddChild(gameObject, _skillUpResultBgObj);
			// The clones get the prefab names back, because Update finds children of the parameter
			// clone by name.
			_skillUpResultBgCloneObj.name = _skillUpResultBgObj.name;
			_skillUpResultParamCloneObj = NGUITools.AddChild(gameObject, _skillUpResultParamObj);
			_skillUpResultParamCloneObj.name = _skillUpResultParamObj.name;
		}

		private void Update()
		{
			if (!_monsterData.PowerUpResultFlag)
			{
				return;
			}
			// The flag is cleared before the refresh, so the labels are written only once for each
			// time the flag is raised.
			_monsterData.PowerUpResultFlag = false;
			GameObject child = _skillUpResultParamCloneObj.transform.FindChild("AtkFont1").gameObject;
			UILabel label = child.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.Attack.ToString();
			child = _skillUpResultParamCloneObj.transform.FindChild("CostFont1").gameObject;
			label = child.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.Cost.ToString();
			child = _skillUpResultParamCloneObj.transform.FindChild("HpFont1").gameObject;
			label = child.GetComponent<UILabel>();
			label.text = _monsterData.SelectMonster.Hp.ToString();
			child = _skillUpResultParamCloneObj.transform.FindChild("Tapicon1").gameObject;
			GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterTapIconSetSprite(child, _monsterData.SelectMonster);
			// The attack bonus label shows only for a positive AttackAddition and is hidden
			// otherwise. The HP bonus below follows the same rule.
			if (_monsterData.SelectMonster.AttackAddition > 0L)
			{
				child = _skillUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
				child.SetActive(true);
				label = child.GetComponent<UILabel>();
				label.text = "+" + _monsterData.SelectMonster.AttackAddition;
			}
			else
			{
				_skillUpResultParamCloneObj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
			}
			if (_monsterData.SelectMonster.HpAddition > 0L)
			{
				child = _skillUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
				child.SetActive(true);
				label = child.GetComponent<UILabel>();
				label.text = "+" + _monsterData.SelectMonster.HpAddition;
			}
			else
			{
				_skillUpResultParamCloneObj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
			}
			child = _skillUpResultParamCloneObj.transform.FindChild("SkillUpNumFont").gameObject;
			label = child.GetComponent<UILabel>();
			label.text = _monsterData.OldMonster.SkillUpCount.ToString();
			int length = label.text.Length;
			GameObject skillUpFont = _skillUpResultParamCloneObj.transform.FindChild("SkillUpFont").gameObject;
			Vector3 localPosition = child.transform.localPosition;
			Vector3 skillUpFontPosition = skillUpFont.transform.localPosition;
			// The caption sits left of the number by 16 per digit. A number at x = 100 showing
			// "12" puts SkillUpFont at x = 68. The number label's own position is not written
			// back.
			localPosition.x -= _fontXOfs * length;
			skillUpFontPosition.x = localPosition.x;
			skillUpFont.transform.localPosition = skillUpFontPosition;
			if (_monsterData.SelectMonsters.Count > 0)
			{
				MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
				_skillUpResultParamCloneObj.transform.FindChild("LvArrow").gameObject.SetActive(true);
				child = _skillUpResultParamCloneObj.transform.FindChild("SkillUpIcon").gameObject;
				// The new count is the old count plus the number of materials. An old count of 1
				// with 2 materials shows 3.
				monsterBoxCommon.MonsterIconRightSetSprite(child, (int)(_monsterData.OldMonster.SkillUpCount + _monsterData.SelectMonsters.Count));
			}
			else
			{
				_skillUpResultParamCloneObj.transform.FindChild("LvArrow").gameObject.SetActive(false);
				_skillUpResultParamCloneObj.transform.FindChild("SkillUpIcon").gameObject.SetActive(false);
			}
		}
	}
}
