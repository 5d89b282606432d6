/*
 * Shows the base monster on the power-up screen: its icon, current stats, level, and the gains
 * expected from the pending material. Start clones the display prefab and finds MonsterBoxData.
 * Update redraws everything once each time IconUpdateFlag is set while SelectMonster is non-null,
 * then clears the flag. The level preview and the HP/attack gains come from MonsterBoxData's
 * experience and growth-table queries.
 */
using UnityEngine;
using Dalledex.Model;

using Object = UnityEngine.Object;

namespace Dalledex.Menu
{
	//-----------------------------------------------------------------------------
	/*!
	@brief	成長セットアイコン作成用スクリプト
	*/
	//-----------------------------------------------------------------------------
	public class PowerUpConSetIcon : MonoBehaviour
	{
		MonsterBoxData _monsterData;

		GameObject _powerUpConBaseMonsterCloneObj;

		[SerializeField]
		GameObject _powerUpConBaseMonsterObj;

		/// <summary>
		/// Horizontal space reserved per level digit when placing the "Lv" label.
		/// </summary>
		int _fontXOfs = 18;
		/// <summary>
		/// Offset applied to the InfoLv group when the level has a single digit.
		/// </summary>
		Vector3 _lvFontPosOfs = new Vector3(-16.0f, 0.0f, 0.0f);

		// Use this for initialization
		void Start()
		{
			// Update checks for null and redraws only after this lookup has succeeded.
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			
			_powerUpConBaseMonsterCloneObj = NGUITools.AddChild(gameObject, _powerUpConBaseMonsterObj);
			_powerUpConBaseMonsterCloneObj.name = _powerUpConBaseMonsterObj.name;			
		}

		// Update is called once per frame
		void Update()
		{
			if (_monsterData != null)
			{
				// The flag is cleared before drawing, so a single request produces one redraw.
				if (_monsterData.IconUpdateFlag == true && _monsterData.SelectMonster != null)
				{
					MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

					_monsterData.IconUpdateFlag = false;
					GameObject statusObj;
					GameObject iconObj;
					GameObject baseLvObj;
					Vector3 vec1;
					Vector3 vec2;
					int lvTextLen;
					
					// 強化先モンスターアイコン
						// アイコン
					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("MonsterBaseIcon").gameObject;
					monsterBoxCommon.MonsterIconSetSprite(statusObj, _monsterData.SelectMonster);

						// モンスターデータを埋める
					statusObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.SelectMonster;

						// 右隅アイコン
					iconObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("MonsterBaseIcon/RightIcon").gameObject;
					monsterBoxCommon.MonsterIconRightSetSprite(iconObj, _monsterData.SelectMonster);
						// 鍵アイコン
					iconObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("MonsterBaseIcon/LockedIcon").gameObject;
					monsterBoxCommon.MonsterIconLockedSetSprite(iconObj, _monsterData.SelectMonster);
						// ステータス
							// 元々の値
					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("AtkFont1").gameObject;
					UILabel label = statusObj.GetComponent<UILabel>();
					label.text = _monsterData.SelectMonster.Attack.ToString();
					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("CostFont1").gameObject;
					label = statusObj.GetComponent<UILabel>();										
					label.text = _monsterData.SelectMonster.Cost.ToString();

					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("HpFont1").gameObject;
					label = statusObj.GetComponent<UILabel>();
					label.text = _monsterData.SelectMonster.Hp.ToString();

					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LvNowNumFont").gameObject;
					label = statusObj.GetComponent<UILabel>();
					label.text = _monsterData.SelectMonster.Level.ToString();

					// The digit count of the level drives the layout step below.
					lvTextLen = label.text.Length;

					baseLvObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LvNowFont").gameObject;
					vec1 = statusObj.transform.localPosition;
					vec2 = baseLvObj.transform.localPosition;

					// vec1 is a copy, so the number label itself does not move; only its x is
					// used. Example: number at x=100 with level "25" gives 100 - 18*2 = 64 for the
					// "Lv" label.
					vec1.x -= (_fontXOfs * lvTextLen);
					vec2.x = vec1.x;

					baseLvObj.transform.localPosition = vec2;

					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv").gameObject;
					// One-digit levels shift the whole InfoLv group by (-16, 0, 0); longer levels
					// reset it to the origin.
					if (lvTextLen == 1)
					{
						statusObj.transform.localPosition = _lvFontPosOfs;
					}
					else
					{
						statusObj.transform.localPosition = Vector3.zero;
					}

					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LvMaxFont").gameObject;
					label = statusObj.GetComponent<UILabel>();
					label.text = "/" + _monsterData.SelectMonster.MaxLevel.ToString();
		
					// 攻撃力加算
					if (_monsterData.SelectMonster.AttackAddition > 0)
					{
						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("AtkAddFont1").gameObject;
						statusObj.SetActive(true);
						label = statusObj.GetComponent<UILabel>();
						label.text = "+" + _monsterData.SelectMonster.AttackAddition.ToString();
					}
					else
					{
						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("AtkAddFont1").gameObject;
						statusObj.SetActive(false);
					}

					// HP加算
					if (_monsterData.SelectMonster.HpAddition > 0)
					{
						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("HpAddFont1").gameObject;
						statusObj.SetActive(true);
						label = statusObj.GetComponent<UILabel>();
						label.text = "+" + _monsterData.SelectMonster.HpAddition.ToString();
					}
					else
					{
						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("HpAddFont1").gameObject;
						statusObj.SetActive(false);
					}
					// 進化素材アイコン	
					iconObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("Tapicon1").gameObject;
					monsterBoxCommon.MonsterTapIconSetSprite(iconObj, _monsterData.SelectMonster);

					// 成長情報表示
					if ((_monsterData.SelectMonster.Experience + _monsterData.GetExpNum >= _monsterData.SelectMonster.NextExperience) && (_monsterData.SelectMonster.Level < _monsterData.SelectMonster.MaxLevel))
					{
						_powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LvArrow").gameObject.SetActive(true);
						_powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LabelLvPowerUp").gameObject.SetActive(true);

						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LabelLvNumPowerUp").gameObject;
						statusObj.SetActive(true);
						label = statusObj.GetComponent<UILabel>();
						label.text = _monsterData.GetMonsterNextLv().ToString();
					}
					else
					{
						_powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LvArrow").gameObject.SetActive(false);
						statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LabelLvNumPowerUp").gameObject;
						statusObj.SetActive(false);
						
						_powerUpConBaseMonsterCloneObj.transform.FindChild("InfoLv/LabelLvPowerUp").gameObject.SetActive(false);		

					}
	
					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("HpUpFont").gameObject;
					long hp, atk;
					hp = _monsterData.GetHpUp;
					atk = _monsterData.GetAtkUp;
					// Adds the growth-table difference between the predicted level and the current
					// level to the pending HP and attack gains. Example: a pending HP gain of 10,
					// with table HP 500 at the next level and 450 now, gives "60UP".
					if (_monsterData.SelectMonster.Level < _monsterData.GetMonsterNextLv())
					{
						MonsterGrowth growthI = _monsterData.GetMonsterLvUpData(_monsterData.GetMonsterNextLv());
						MonsterGrowth growthO = _monsterData.GetMonsterLvUpData(_monsterData.SelectMonster.Level);
						hp += (growthI.Hp - growthO.Hp);
						atk += (growthI.Attack - growthO.Attack);
					}
					// Gains of zero or less hide their label instead of showing "0UP".
					if (hp > 0)
					{
						label = statusObj.GetComponent<UILabel>();
						label.text = hp.ToString() + "UP";
						statusObj.SetActive(true);
					}
					else
					{
						statusObj.SetActive(false);
					}

					// 成長後攻撃力
					statusObj = _powerUpConBaseMonsterCloneObj.transform.FindChild("AtkUpFont").gameObject;
					if (atk > 0)
					{
						label = statusObj.GetComponent<UILabel>();
						label.text = atk.ToString() + "UP";
						statusObj.SetActive(true);
					}
					else
					{
						statusObj.SetActive(false);
					}		
				}
			}
		}
	}
}
