/*
 * Builds one icon per evolve item listed in Director.GameData.EvolveItems under this object, and
 * rebuilds the whole set whenever the shared MonsterBoxData raises its evolve-icon flag. Each
 * item's material id picks a fixed slot from the two position tables. The sprite and button skin
 * come from the item's atlas, and a count number is placed under the icon. Start must run first,
 * because both building and the Update check read the MonsterBoxData found there.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class EvolveItemBoxInfo : MonoBehaviour
	{
		MonsterBoxData _monsterData;

		public GameObject _iconObject;

		/// <summary>
		/// Indexed by material id together with _evolveIconPosY, so entry 3 places the icon at
		/// (-235, -231); only ids 0 through 17 have a slot.
		/// </summary>
		float[] _evolveIconPosX =
		{
			-337.0f,
			-337.0f,
			-338.0f,
			-235.0f,
			-235.0f,
			-235.0f,
			-132.0f,
			-132.0f,
			-133.0f,
			-30.0f,
			-30.0f,
			-30.0f,
			+72.0f,
			+72.0f,
			+72.0f,
			+208.0f,
			+208.0f,
			-59.0f,
		};

		float[] _evolveIconPosY =
		{
			-231.0f,
			-119.0f,
			+ -8.0f,
			-231.0f,
			-119.0f,
			+ -8.0f,
			-231.0f,
			-119.0f,
			+ -8.0f,
			-231.0f,
			-119.0f,
			+ -8.0f,
			-231.0f,
			-119.0f,
			+ -8.0f,
			-119.0f,
			+ -8.0f,
			+119.0f,
		};

		float _evolveItemNumPosYOfs = -40;
		float _evolveItemNumPosXOfs = 9;

		List<GameObject> _evolveIconList = new List<GameObject>();

		// Use this for initialization
		void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			IconCreate();
		}

		void IconCreate()
		{
			GameObject parent_obj = this.gameObject;
			GameObject material_icon_prefab = _iconObject;

			_evolveIconList.Clear();

			foreach(Item item in Director.GameData.EvolveItems)
			{
				int item_icon_num = _monsterData.GetItemMaterialId(item.ItemId);

				// 素材アイコンを作る
				GameObject evolveIcon = NGUITools.AddChild(parent_obj, material_icon_prefab);
				_evolveIconList.Add(evolveIcon);
				// The material id is used directly as the table index, so two items with the same
				// id would share one slot.
				int i = item_icon_num;

				evolveIcon.name = item.ItemId;

				GameObject icon = evolveIcon.transform.FindChild("Icon").gameObject;
				Vector3 icon_pos = icon.transform.localPosition;

				icon_pos.x = _evolveIconPosX[i];
				icon_pos.y = _evolveIconPosY[i];

				icon.transform.localPosition = icon_pos;

				UISprite sprite = icon.GetComponent<UISprite>();

				GameObject atlasHolder = GameHelper.GetItemIconAtlas(item.ItemModel);
				if (atlasHolder != null) {
					sprite.atlas = atlasHolder.GetComponent<UIAtlas>();
				}

				// The sprite name is only set when an atlas is present; the button then copies
				// whatever name the sprite holds.
				if (sprite.atlas != null) {
					sprite.spriteName = GameHelper.GenerateItemIconName(item.ItemModel, true);
				}

				UIButton button = icon.GetComponent<UIButton>();
				if (button != null) {
					button.normalSprite = sprite.spriteName;
				}

				UIWidget widget = sprite.GetComponent<UIWidget>();

				if (widget != null) {
					// Forces every icon to 100x100 regardless of the prefab's size.
					widget.width = widget.height = 100;
				}


				icon = evolveIcon.transform.FindChild("Icon/NumFont").gameObject;
				icon_pos = icon.transform.localPosition;

				icon_pos.x = 0;
				icon_pos.y = _evolveItemNumPosYOfs;
				NguiSimpleNumber numText = icon.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
				// Counts of 9999 or more are shown as 9999 in a red tint. Otherwise the number
				// moves right by 9 per extra digit, so 250 (three digits) gets x = 18 and the
				// clamped value gets 36.
				if(item.Count >= 9999)
				{
					numText.Value = 9999;
					numText.Color = new Color(1f, 0.4f, 0.4f);
					icon_pos.x = _evolveItemNumPosXOfs * 4;
				}
				else
				{
					numText.Value = (int)item.Count;
					numText.Color = new Color(1f, 1f, 1f);
					icon_pos.x = _evolveItemNumPosXOfs * (item.Count.ToString().Length - 1);
				}
				// Slots 15 and 16 get 2 more units of shift.
				if (item_icon_num == 15 || item_icon_num == 16) icon_pos.x += 2;
				icon.transform.localPosition = icon_pos;
			}
		}

		void IconDel()
		{
			foreach(GameObject obj in _evolveIconList)
			{
				GameObject.DestroyImmediate(obj, true);
			}
			_evolveIconList.Clear();
		}

		// Update is called once per frame
		void Update()
		{
			if(_monsterData != null && _monsterData.EvolveIconUpdateFlag)
			{
				// The flag is cleared first so one request causes one rebuild; old icons are
				// destroyed before new ones are made so slots are not doubled.
				_monsterData.EvolveIconUpdateFlag = false;
				IconDel();
				IconCreate();
			}
		}
	}
}
