/*
 * Shows the selected base monster's details on the skill-up screen, using a copy of a prefab made
 * in Start. Update reacts to two flags on the shared MonsterBoxData. IconConfUpdateFlag, together
 * with a selected monster, fills the copy's sprites and labels and then raises
 * SkillUpBaseUpdateFlag. That flag, whether raised here in the same frame or elsewhere, refreshes
 * the arrow and the predicted skill level from the count of SelectMonsters.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex
{
namespace Menu
{
	public class SkillUpConSetIcon : MonoBehaviour {

		private MonsterBoxData	_monsterData;							//データ取得用
		/// <summary>
		/// Copy of _skillUpConBaseObj made under this object; every lookup in Update goes through
		/// it, not through the prefab.
		/// </summary>
		private GameObject		_skillUpConBaseCloneObj;				//下の素材一覧へ渡して操作できるようにする
		[SerializeField]
		private GameObject		_skillUpConBaseObj;						//対象オブジェクト

		// Use this for initialization
		void Start () {
			_monsterData = GameObject.Find ( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
			_skillUpConBaseCloneObj = NGUITools.AddChild (gameObject, _skillUpConBaseObj);
			// Gives the copy the prefab's name, dropping the suffix Unity adds to instantiated
			// objects.
			_skillUpConBaseCloneObj.name = _skillUpConBaseObj.name;
		}

		// Update is called once per frame
		void Update () {
			//モンスターが選ばれている状態で
			if (_monsterData != null &&
				_monsterData.IconConfUpdateFlag &&
				_monsterData.SelectMonster != null)
			{

				Monster monster;
				GameObject iconSpriteObj;
				GameObject iconObj;
				// Cleared first so the panel is filled once per request.
				_monsterData.IconConfUpdateFlag = false;
				MonsterBoxCommon boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

				//文字情報関連
				monster = _monsterData.SelectMonster;
				iconSpriteObj = _skillUpConBaseCloneObj.transform.FindChild("MonsterBaseIcon").gameObject;
				boxCommon.MonsterIconSetSprite(iconSpriteObj, monster);
				iconSpriteObj.GetComponent<MonsterIconData>().BaseMonster = monster;
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("AtkFont1").gameObject;
				UILabel label = iconObj.GetComponent<UILabel>();
				label.text = monster.Attack.ToString();
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("CostFont1").gameObject;
				label = iconObj.GetComponent<UILabel>();
				label.text = monster.Cost.ToString();
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("HpFont1").gameObject;
				label = iconObj.GetComponent<UILabel>();
				label.text = monster.Hp.ToString();
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("Tapicon1").gameObject;
				boxCommon.MonsterTapIconSetSprite(iconObj, monster);
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("SkillLvNumFont").gameObject;
				label = iconObj.GetComponent<UILabel>();
				label.text = monster.SkillUpCount.ToString();

				//素材＋モンスター状態
				GameObject	levelFontObj = _skillUpConBaseCloneObj.transform.FindChild("MonsterBaseIcon/LvNowFont").gameObject;
				GameObject	levelNumFontObj = _skillUpConBaseCloneObj.transform.FindChild("MonsterBaseIcon/LvNowNumFont").gameObject;

				boxCommon.MonsterIconLevelSet ( levelFontObj, levelNumFontObj, monster );

				iconSpriteObj = _skillUpConBaseCloneObj.transform.FindChild("MonsterBaseIcon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconSpriteObj, monster);
				iconSpriteObj = _skillUpConBaseCloneObj.transform.FindChild("MonsterBaseIcon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconSpriteObj, monster);


				// The bonus labels appear only for positive additions, with a leading plus (12
				// becomes "+12"); otherwise they are hidden.
				if (monster.AttackAddition > 0)
				{
					iconObj = _skillUpConBaseCloneObj.transform.FindChild("AtkAddFont1").gameObject;
					iconObj.SetActive(true);
					label = iconObj.GetComponent<UILabel>();
					label.text = "+" + monster.AttackAddition.ToString();
				}
				else
				{
					_skillUpConBaseCloneObj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
				}

				if (monster.HpAddition > 0)
				{
					iconObj = _skillUpConBaseCloneObj.transform.FindChild("HpAddFont1").gameObject;
					iconObj.SetActive(true);
					label = iconObj.GetComponent<UILabel>();
					label.text = "+" + monster.HpAddition.ToString();
				}
				else
				{
					_skillUpConBaseCloneObj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
				}
				// Makes the block below run in this same frame, so the skill-up preview matches
				// the new base monster.
				_monsterData.SkillUpBaseUpdateFlag = true;

				iconObj = _skillUpConBaseCloneObj.transform.FindChild("HpUpFont").gameObject;
				// HpUpFont and AtkUpFont show GetHpUp and GetAtkUp with an "UP" suffix (50 gives
				// "50UP") and are hidden at zero or below.
				if (_monsterData.GetHpUp > 0)
				{

					label = iconObj.GetComponent<UILabel>();
					label.text = _monsterData.GetHpUp + "UP";

					iconObj.SetActive(true);
				}
				else
				{
					iconObj.SetActive(false);
				}
				iconObj = _skillUpConBaseCloneObj.transform.FindChild("AtkUpFont").gameObject;
				if (_monsterData.GetAtkUp > 0)
				{
					label = iconObj.GetComponent<UILabel>();
					label.text = _monsterData.GetAtkUp + "UP";

					iconObj.SetActive(true);
				}
				else
				{
					iconObj.SetActive(false);
				}
			}
			if (_monsterData != null &&
				_monsterData.SkillUpBaseUpdateFlag)
			{
				_monsterData.SkillUpBaseUpdateFlag = false;
				// The predicted skill level is the base monster's SkillUpCount plus one per
				// selected material: a count of 1 with 2 selected gives 3. With none selected, the
				// arrow and the icon are hidden.
				if (_monsterData.SelectMonsters.Count > 0)
				{
					MonsterBoxCommon boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
					GameObject	arrowObj = _skillUpConBaseCloneObj.transform.FindChild("LvArrow").gameObject;
					arrowObj.SetActive(true);
					GameObject	iconObj =  _skillUpConBaseCloneObj.transform.FindChild("SkillUpIcon").gameObject;
					boxCommon.MonsterIconRightSetSprite(iconObj,
											(int)(_monsterData.SelectMonster.SkillUpCount + _monsterData.SelectMonsters.Count));
				}
				else
				{
					_skillUpConBaseCloneObj.transform.FindChild("LvArrow").gameObject.SetActive(false);
					_skillUpConBaseCloneObj.transform.FindChild("SkillUpIcon").gameObject.SetActive(false);
				}
			}
		}
	}
}
}
