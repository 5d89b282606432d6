/*
 * Fills in the sprites and number label drawn around a monster icon in a sorted list. One method
 * picks the badge and number that match the list's current sort mode, and the rest place the
 * portrait and the corner markers. The methods share no mutable state, so they may be called in
 * any order. Each one sets only the GameObjects it is passed, using data read from a
 * Model.Monster.
 */
using UnityEngine;
using static gv;

namespace Dalledex.Menu
{
	public class ShakeMenuCommon : MonoBehaviour {
	
		/// <summary>
		/// Indexed directly by SkillUpCount, which is read only when above 0, so index 0 is never
		/// used; valid counts are 1 to 5.
		/// </summary>
		private string[] right_icon_name = {"", "icon_powerup_1", "icon_powerup_2", "icon_powerup_3", "icon_powerup_4", "icon_fav"};
	
		/// <summary>
		/// icon is the sprite badge and icon2 holds the child number label named NguiNumberPrefab,
		/// which must exist; the sort mode decides which of the two show and what the number holds.
		/// </summary>
		public void MonsterIconLevelSet(ShakeMenuData data, GameObject icon, GameObject icon2, Model.Monster monster, float x, float y, int depth)
		{
			NguiSimpleNumber num = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite spr = icon.GetComponent<UISprite>();
			// GET and LEVEL fall through to ELEMENT, so all three sort modes show the level.
			switch((ShakeMenuData.SORT_MODE)data.SortFlagId)
			{
			case ShakeMenuData.SORT_MODE.GET:
	
			case ShakeMenuData.SORT_MODE.LEVEL:
	
			case ShakeMenuData.SORT_MODE.ELEMENT:
				// Below max level the digits are drawn and the icon_lv sprite is placed where the
				// digits end; at max level the label is hidden and the wider icon_lvmax sprite
				// takes a fixed spot.
				if(monster.Level < monster.MaxLevel)
				{
					spr.spriteName = "icon_lv";
					spr.width = 35;
	
					num.Digits = 2;
					num.Color = new Color(1.0f, 1.0f, 1.0f);
					num.Value = (int)monster.Level;
	
					// UpdateNum must run before NumEndPos is read, since the end position depends
					// on the value and digits just set.
					num.UpdateNum();
	
					// NumEndPos is relative to the label, so adding icon2's own x moves it into
					// the icon's frame; e.g. an end at 30 with icon2 at 10 places the icon at x
					// 23.
					Vector3 pos = num.NumEndPos;
					pos.x = pos.x + icon2.transform.localPosition.x;
	
					icon.transform.localPosition = new Vector3(pos.x - 17.0f, -39, 1.0f);
					icon2.SetActive(true);
	
				}else{
					spr.spriteName = "icon_lvmax";
					spr.width = 60;
					icon.transform.localPosition = new Vector3(16, -39, 1.0f);
					icon2.SetActive(false);
				}
				break;
	
			// Cost, attack and HP show only the number; attack and HP add their bonus values and
			// allow six digits.
			case ShakeMenuData.SORT_MODE.COST:
				icon.SetActive(false);
				icon2.SetActive(true);
	
				num.Digits = 3;
				num.Color = new Color(1.0f, 1.0f, 1.0f);
				num.Value = (int)monster.Cost;
				break;
	
			case ShakeMenuData.SORT_MODE.ATK:
				icon.SetActive(false);
				icon2.SetActive(true);
	
				num.Digits = 6;
				num.Color = new Color(1.0f, 0.4f, 0.4f);
				num.Value = (int)(monster.Attack + monster.AttackAddition);
				break;
	
			case ShakeMenuData.SORT_MODE.HP:
				icon.SetActive(false);
				icon2.SetActive(true);
	
				num.Digits = 6;
				num.Color = new Color(0.6f, 1.0f, 0.0f);
				num.Value = (int)(monster.Hp + monster.HpAddition);
				break;
	
			// Rarity shows a single yellow digit beside a star sprite at a fixed spot.
			case ShakeMenuData.SORT_MODE.RARE:
				icon.SetActive(true);
				icon2.SetActive(true);
	
				num.Digits = 1;
				num.Color = new Color(1.0f, 1.0f, 0.0f);
				num.Value = (int)monster.Rarity;
	
				spr.spriteName = "icon_star";
				spr.width = 19;
				icon.transform.localPosition = new Vector3(23, -39, 1.0f);
				break;
	
			// Type mode hides the number and shows a type sprite whose width and x are set per
			// sprite; the remaining in-range types hide the icon.
			case ShakeMenuData.SORT_MODE.TYPE:
				icon2.SetActive(false);
	
				gv.MonsterType type = monster.Type;
				// Types outside Attack..Normal leave the icon as it was.
				if(type >= MonsterType.Attack && type <= MonsterType.Normal)
				{
					// Subtracting 1 maps Attack to case 0; this assumes Attack has value 1.
					switch((long)(type - 1))
					{
					case 0:
						icon.SetActive(true);
						spr.spriteName = "icon_type_atk";
						spr.width = 44;
						icon.transform.localPosition = new Vector3(23, -39, 1.0f);
						break;
					case 1:
						icon.SetActive(true);
						spr.spriteName = "icon_type_hp";
						spr.width = 41;
						icon.transform.localPosition = new Vector3(25, -39, 1.0f);
						break;
					case 2:
						icon.SetActive(true);
						spr.spriteName = "icon_type_combo";
						spr.width = 59;
						icon.transform.localPosition = new Vector3(16, -39, 1.0f);
						break;
					case 3:
						icon.SetActive(true);
						spr.spriteName = "icon_type_chain";
						spr.width = 68;
						icon.transform.localPosition = new Vector3(14, -39, 1.0f);
						break;
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
						icon.SetActive(false);
						break;
					}
				}
				break;
			}
		}
	
	
		/// <summary>
		/// Moves the icon to (x, y) keeping its z, and swaps in the atlas holding this monster's
		/// portrait when one is found. The sprite name is left unchanged when the sprite has no
		/// atlas. The name is copied to the button's normal sprite so its state changes return to
		/// the portrait.
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, Model.Monster monster, float x, float y, int depth)
		{
			Vector3 pos = icon.transform.localPosition;
			pos.x = x;
			pos.y = y;
			icon.transform.localPosition = pos;
	
			UISprite sp = icon.GetComponent<UISprite>();
	
			GameObject targetAtlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
			if(targetAtlas != null)
			{
				sp.atlas = targetAtlas.GetComponent<UIAtlas>();
			}
	
			if(sp.atlas != null)
			{
				sp.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
			}
	
	
			UIButton button = icon.GetComponent<UIButton>();
			if(button != null)
			{
				button.normalSprite = sp.spriteName;
			}
		}
	
	
		/// <summary>
		/// Places the marker 28 units left of and above the given point and shows it only for new
		/// monsters; for others the icon_deck name is set while the marker stays hidden.
		/// </summary>
		public void MonsterIconLeftSetSprite(ShakeMenuData data, GameObject icon, Model.Monster monster, float x, float y, int depth)
		{
			Vector3 pos = icon.transform.localPosition;
			pos.x = x - 28;
			pos.y = y + 28;
			icon.transform.localPosition = pos;
	
			UISprite sp = icon.GetComponent<UISprite>();
			sp.depth = depth;
	
				icon.SetActive(false);
				if(monster.IsNew)
				{
					sp.spriteName = "icon_new";
					icon.SetActive(true);
				}else{
					sp.spriteName = "icon_deck";
				}
		}
	
		/// <summary>
		/// Shows a badge for the skill-up count and hides it when the count is 0 or less.
		/// </summary>
		public void MonsterIconRightSetSprite(GameObject icon, Model.Monster monster)
		{
			long skillLevel = monster.SkillUpCount;
			if(skillLevel > 0)
			{
				icon.SetActive(true);
				UISprite sp = icon.GetComponent<UISprite>();
				sp.spriteName = right_icon_name[skillLevel];
			}else{
				icon.SetActive(false);
			}
		}
	
		public void MonsterIconLockedSetSprite(GameObject icon, Model.Monster monster)
		{
			icon.SetActive(monster.Locked);
		}
	}
}
