/*
 * Builds the scrollable grid of monsters that can be picked as power-up materials and keeps their
 * dimming and selection badges in step with the shared MonsterBoxData. Update reacts to flags on
 * that object. With both PowerUpMatSelUpdateFlag and MonsterMatIconResetFlag set, it destroys and
 * rebuilds the whole grid; with only PowerUpMatSelUpdateFlag, it refreshes the existing icons.
 * Both paths end by recomputing the selection totals, which raises PowerUpMatUpdateFlag, and
 * MonsterMatUpdateFlag when anything is selected. Every created object is tracked in
 * _monsterIconList so all can be destroyed together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
		public class PowerUpMatSelIconCreate : MonoBehaviour
		{
		private MonsterBoxData _monsterData;
		public GameObject _iconObject;
		public GameObject _hitObject;
		public GameObject _hitSoObject;
		/// <summary>
		/// Grid origin for the first icon: each row holds _monsterIconLineNum icons spaced
		/// _monsterIconXOfs apart, rows step _monsterIconYOfs downward, and _monsterIconYSoOfs is
		/// the vertical step of the trailing strips.
		/// </summary>
		private Vector3 _monsterIconPos = new Vector3(-300.0f, 194.0f, 0.0f);
		private int _monsterIconLineNum = 6;
		private float _monsterIconXOfs = 120.0f;
		private float _monsterIconYOfs = 128.0f;
		private float _monsterIconYSoOfs = 16.0f;
		/// <summary>
		/// Holds every object IconCreate adds (monster icons, filler cells and strips);
		/// DelMonsterIcon destroys exactly these.
		/// </summary>
		private List<GameObject> _monsterIconList = new List<GameObject>();
		
		void Start()
		{
				_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		private void IconCreate()
		{
				MonsterBoxCommon monsBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
				GameObject parent = GameObject.Find("PowerUpMatSelIconCreate");
				long loop = _monsterData.SortMonsterList.Count;
				// Resetting the parent's position and its UIPanel clip offset puts the scroll view
				// back at a fixed starting position on each rebuild.
				parent.transform.parent.localPosition = new Vector3(-61.0f, -92.0f, 0.0f);
				UIPanel icoParentPanel = parent.transform.parent.gameObject.GetComponent<UIPanel>();
				icoParentPanel.clipOffset = new Vector2(0.0f, -34.0f);
				
				int i = 0;
				long j;
				float x = _monsterIconPos.x;
				float y = _monsterIconPos.y;
				GameObject obj;
				GameObject obj1;
				Vector3 pos;
				GameObject iconObj = _iconObject;
				// MonsterListNum counts placed monster icons and decides where the filler cells
				// start.
				_monsterData.MonsterListNum = 0;
				// First pass places monsters not in the main party. The second pass below places
				// party members after them, continuing the same x, y and column count.
				for (j = 0; j < loop; ++j)
				{
						Monster mons = _monsterData.SortMonsterList[(int)j];
						if (_monsterData.UseMonsterMainParty(mons.Id))
						{
								continue;
						}
						// When the monster being powered up is already at or above MaxLevel, only
						// materials with a positive AttackAddition or HpAddition are listed.
						if ((_monsterData.SelectMonster.Level >= _monsterData.SelectMonster.MaxLevel) && 
							(mons.AttackAddition <= 0) && (mons.HpAddition <= 0))
						{
								continue;
						}
						GameObject obs = NGUITools.AddChild(parent, iconObj);
						// The name carries the monster Id, and MonsterIconUpdate finds the icon by
						// it; BaseMonsterId stores the index j into SortMonsterList, not the Id.
						obs.name = "PowerUpMatSelIcon" + mons.Id;
						obj = obs.transform.FindChild("Icon").gameObject;
						
						monsBoxCommon.MonsterIconSetSprite(obj, mons, x, y, 400);
						obs.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = mons;
						obs.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)j;
	
						// Icons are dimmed to 0.3 grey when PowerUpUseMonster rejects the monster
						// or it is locked, but they are still created.
						if ((_monsterData.PowerUpUseMonster(mons.Id) == false) 
								|| (mons.Locked == true))
						{
								monsBoxCommon.IconSetColor(obs.transform.FindChild("Icon").gameObject, 
							 		new Color(0.3f, 0.3f, 0.3f));
						}
	
						obj = obs.transform.FindChild("Icon/LevelFont").gameObject;
						obj1 = obs.transform.FindChild("Icon/LevelNumFont").gameObject;
						monsBoxCommon.MonsterIconLevelSet(_monsterData, obj, obj1, mons, 0.0f, 0.0f, 403);
		
						obj = obs.transform.FindChild("Icon/LeftIcon").gameObject;
						monsBoxCommon.MonsterIconLeftSetSprite(_monsterData, obj, mons, 0.0f, 0.0f, 401);
						
						obj = obs.transform.FindChild("Icon/RightIcon").gameObject;
						monsBoxCommon.MonsterIconRightSetSprite(obj, mons);
						
						obj = obs.transform.FindChild("Icon/LockedIcon").gameObject;
						monsBoxCommon.MonsterIconLockedSetSprite(obj, mons);
						
						_monsterIconList.Add(obs);
	
						// Advance one column; after 6 icons x returns to the left edge and y drops
						// by 128, so the 7th icon sits at (-300, 66).
						x += _monsterIconXOfs;
						i++;
						if (i >= _monsterIconLineNum)
						{
								i = 0;
								x = _monsterIconPos.x;
								y -= _monsterIconYOfs;
						}
						_monsterData.MonsterListNum++;
				}
				
				for (j = 0; j < loop; ++j)
				{
						Monster mons = _monsterData.SortMonsterList[(int)j];
						if (!_monsterData.UseMonsterMainParty(mons.Id))
						{
								continue;
						}
						if ((_monsterData.SelectMonster.Level >= _monsterData.SelectMonster.MaxLevel) && 
							(mons.AttackAddition <= 0) && (mons.HpAddition <= 0))
						{
								continue;
						}
						GameObject obs = NGUITools.AddChild(parent, iconObj);
						obs.name = "PowerUpMatSelIcon" + mons.Id;
						obj = obs.transform.FindChild("Icon").gameObject;
						
						monsBoxCommon.MonsterIconSetSprite(obj, mons, x, y, 400);
						obs.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = mons;
						obs.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)j;
	
						if ((_monsterData.PowerUpUseMonster(mons.Id) == false) 
								|| (mons.Locked == true))
						{
								monsBoxCommon.IconSetColor(obs.transform.FindChild("Icon").gameObject, 
							 		new Color(0.3f, 0.3f, 0.3f));
						}
	
						obj = obs.transform.FindChild("Icon/LevelFont").gameObject;
						obj1 = obs.transform.FindChild("Icon/LevelNumFont").gameObject;
						monsBoxCommon.MonsterIconLevelSet(_monsterData, obj, obj1, mons, 0.0f, 0.0f, 403);
	
						obj = obs.transform.FindChild("Icon/LeftIcon").gameObject;
						monsBoxCommon.MonsterIconLeftSetSprite(_monsterData, obj, mons, 0.0f, 0.0f, 401);
						
						obj = obs.transform.FindChild("Icon/RightIcon").gameObject;
						monsBoxCommon.MonsterIconRightSetSprite(obj, mons);
						
						obj = obs.transform.FindChild("Icon/LockedIcon").gameObject;
						monsBoxCommon.MonsterIconLockedSetSprite(obj, mons);
						
						_monsterIconList.Add(obs);
	
						x += _monsterIconXOfs;
						i++;
						if (i >= _monsterIconLineNum)
						{
								i = 0;
								x = _monsterIconPos.x;
								y -= _monsterIconYOfs;
						}
						_monsterData.MonsterListNum++;
				}
				
				// Filler cells from _hitObject complete the grid. The count is rounded up to a
				// whole row of 6, raised to at least 18, then 12 more are added. E.g. 7 monsters
				// give 12, then 18 with minFlag set, then 30, so 23 fillers fill positions 7 to
				// 29.
				loop = _monsterData.MonsterListNum;
				iconObj = _hitObject;
				if ((loop % 6) != 0)
				{
						loop += (6 - (loop % 6));
				}
				bool minFlag = false;
				if (loop < 18)
				{
						loop = 18;
						minFlag = true;
				}
				loop += 12;
				// j starts at MonsterListNum, so the fillers continue the layout right after the
				// last monster icon.
				for (j = (long)_monsterData.MonsterListNum; j < loop; ++j)
				{
						obj = NGUITools.AddChild(parent, iconObj);
						_monsterIconList.Add(obj);
						
						pos = obj.transform.localPosition;
		                pos.x = x;
		                pos.y = y;
		                obj.transform.localPosition = pos;

						x += _monsterIconXOfs;
						i++;
						if (i >= _monsterIconLineNum)
						{
								i = 0;
								x = _monsterIconPos.x;
								y -= _monsterIconYOfs;
						}
				}
				
				// Strips from _hitSoObject follow. y moves up half a row and down half a strip
				// from the next row start. Then 4 strips are stacked when the minimum of 18
				// applied, otherwise 6, at x = 0 and 16 units apart.
				iconObj = _hitSoObject;
				y += (_monsterIconYOfs / 2.0f);
				y -= (_monsterIconYSoOfs / 2.0f);
				if (minFlag == true)
				{
						loop += 4;
				}
				else
				{
						loop += 6;
				}
				for (; j < loop; ++j)
				{
						obj = NGUITools.AddChild(parent, iconObj);
						_monsterIconList.Add(obj);
						
						pos = obj.transform.localPosition;
		                pos.x = 0;
		                pos.y = y;
		                obj.transform.localPosition = pos;

						y -= _monsterIconYSoOfs;
				}
		}
		
		/// <summary>
		/// Refreshes existing icons without rebuilding. Only entries with an "Icon/LockedIcon"
		/// child are treated as monster icons. Each has its locked sprite redrawn, then is either
		/// reset and dimmed (unusable or locked) or restored to white.
		/// </summary>
		private void MakeMonsterIconUpdate()
		{
				MonsterBoxCommon monsBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
				foreach (GameObject iconObj in _monsterIconList)
				{
						if (iconObj.transform.FindChild("Icon/LockedIcon") != null)
						{
								GameObject childObj = iconObj.transform.FindChild("Icon").gameObject;
								Monster mMonster = childObj.GetComponent<MonsterIconData>().BaseMonster;
								GameObject iconSpriteObj = childObj.transform.FindChild("LockedIcon").gameObject;
								monsBoxCommon.MonsterIconLockedSetSprite(iconSpriteObj, mMonster);
								
								if ((_monsterData.PowerUpUseMonster(mMonster.Id) == false) 
										|| (mMonster.Locked == true))
								{
										childObj.GetComponent<PowerUpMatSelSetIcon>().ResetIcon();
										monsBoxCommon.IconSetColor(childObj, new Color(0.3f, 0.3f, 0.3f));
								}
								else
								{
										monsBoxCommon.IconSetColor(childObj, new Color(1.0f, 1.0f, 1.0f));
								}
						}
				}
		}
		
		/// <summary>
		/// Recomputes the selection totals in SelectMonsters order and marks each selected icon
		/// with a badge, "icon_select_" plus its 1-based position, sized from the atlas sprite.
		/// Element-matching materials give MaterialExperience times MonsterAsElementExp rounded up,
		/// and the coin cost is half the raw experience rounded up. Each selected monster needs an
		/// icon named "PowerUpMatSelIcon" plus its Id under this transform, or the lookup throws.
		/// </summary>
		private void MonsterIconUpdate()
		{
				int i = 0;
				long tempExp = 0;
				// SelectNumObj is cleared and refilled in selection order.
				_monsterData.SelectNumObj.Clear();
				_monsterData.GetAtkUp = _monsterData.GetHpUp = _monsterData.GetExpNum = _monsterData.NeedCoinNum = 0;
				_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
				GameObject obj;
				foreach (var mons in _monsterData.SelectMonsters)
				{
						obj = transform.FindChild("PowerUpMatSelIcon" + mons.Id).gameObject;
						obj = obj.transform.FindChild("Icon").gameObject;
						
						tempExp += mons.MaterialExperience;

						if (mons.Element == _monsterData.SelectMonster.Element)
						{
		       					_monsterData.GetExpNum += (long)Math.Ceiling(mons.MaterialExperience * _monsterData.MonsterAsElementExp);
						}
						else
						{
       							_monsterData.GetExpNum += mons.MaterialExperience;
						}
						
		       			_monsterData.GetHpAdd += mons.HpAddition;
				        _monsterData.GetAtkAdd += mons.AttackAddition;
		       				
						obj.GetComponent<PowerUpMatSelSetIcon>().MonsterListId = i + 1;
						obj.GetComponent<PowerUpMatSelSetIcon>().MonsterData = mons;
						// Set inside the loop, so PowerUpMatIconCreate's refresh is requested only
						// when at least one material is selected.
						_monsterData.MonsterMatUpdateFlag = true;
						
						GameObject selObj;
						UISprite selSprite;
						UIWidget widget;
		        		
						selObj = obj.transform.FindChild("SelectBg").gameObject;
						selObj.SetActive(true);
						
						selObj = obj.transform.FindChild("SelectNum").gameObject;
						selObj.SetActive(true);
						selSprite = selObj.GetComponent<UISprite>();
						selSprite.spriteName = "icon_select_" + (i + 1);
						widget = selSprite.GetComponent<UIWidget>();
						if (widget != null)
						{
								UISpriteData selMatSPData = selSprite.atlas.GetSprite(selSprite.spriteName);
								widget.width = selMatSPData.width;
								widget.height = selMatSPData.height;
						}
						
						// A selected icon is held at 0.3 grey in every button state, in both tween
						// endpoints and in the widget colour, so hovering or tweening doesn't
						// brighten it.
						UIButtonColor iconButton = obj.GetComponent<UIButtonColor>();
						iconButton.defaultColor = new Color(0.3f, 0.3f, 0.3f);
						iconButton.hover = new Color(0.3f, 0.3f, 0.3f);
						iconButton.pressed = new Color(0.3f, 0.3f, 0.3f);
								
						TweenColor tweenColor = obj.GetComponent<TweenColor>();
						tweenColor.to = new Color(0.3f, 0.3f, 0.3f);
						tweenColor.from = new Color(0.3f, 0.3f, 0.3f);

						selSprite = obj.GetComponent<UISprite>();
						widget = selSprite.GetComponent<UIWidget>();
						widget.color = new Color(0.3f, 0.3f, 0.3f);
		        			
						_monsterData.SelectNumObj.Add(obj);
						i++;
				}
			
				_monsterData.SetMonsterHpAddParam(_monsterData.SelectMonster);
				_monsterData.SetMonsterAtkAddParam(_monsterData.SelectMonster);
				_monsterData.NeedCoinNum = (long)Math.Ceiling(tempExp / 2.0);
				_monsterData.PowerUpMatUpdateFlag = true;
		}
		
		/// <summary>
		/// DestroyImmediate removes the old icons at once, so they are gone before IconCreate makes
		/// new ones with the same names in this frame.
		/// </summary>
		private void DelMonsterIcon()
		{
				foreach (GameObject iconObj in _monsterIconList)
				{
				    UnityEngine.Object.DestroyImmediate(iconObj, true);
				}
				_monsterIconList.Clear();
		}
		
		void Update()
		{
				// Rebuild order matters: old objects are deleted before IconCreate adds new ones,
				// and MonsterIconUpdate runs last because it looks icons up by the names
				// IconCreate gave them.
				if ((_monsterData != null) && (_monsterData.PowerUpMatSelUpdateFlag) 
					&& (_monsterData.MonsterMatIconResetFlag))
				{
						_monsterData.MonsterMatIconResetFlag = false;
						_monsterData.PowerUpMatSelUpdateFlag = false;
						DelMonsterIcon();
						IconCreate();
						MonsterIconUpdate();
				}
				else if ((_monsterData != null) && (_monsterData.PowerUpMatSelUpdateFlag))
				{
						_monsterData.PowerUpMatSelUpdateFlag = false;
						MakeMonsterIconUpdate();
						MonsterIconUpdate();
				}
		}
}
}
