/*
 * Builds a fixed row of power-up material slots and, whenever the shared MonsterBoxData raises
 * MonsterMatUpdateFlag, refills them from the current material selection and recomputes the totals
 * shown beside them. Start clones three panel prefabs and the slot icons as children, then caches
 * MonsterBoxData. Update does the one-shot refresh, then drives a repeating colour blink on the
 * coin label while the cost exceeds the player's coins. Slots are found again by their generated
 * names, "PowerUpMatIcon" plus index. After a refresh it sets IconUpdateFlag on the same data
 * object.
 */
using System;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
		public class PowerUpMatIconCreate : MonoBehaviour
		{
		private MonsterBoxData _monsterData;
		public GameObject _iconObject;
		public GameObject _atlasObject;
		[SerializeField] private int _iconNum = 5;
		[SerializeField] private float _iconStartPosX = -265.0f;
		[SerializeField] private float _iconPosY = -120.0f;
		[SerializeField] private float _iconAddPosX = 128.0f;
		
		[SerializeField] private GameObject _powerUpConBgObj;
		[SerializeField] private GameObject _powerUpConFontObj;
		[SerializeField] private GameObject _powerUpConOtherObj;
		
		/// <summary>
		/// Length in seconds of one blink half-cycle on the coin label; the tweens last 0.01 s less
		/// so each finishes before the next one starts.
		/// </summary>
		private float _switchTime = 0.4f;
		
		/// <summary>
		/// Blink state: _costOverFlag says the coin cost is unaffordable, _delayTime counts down to
		/// the next toggle and _delayFlag picks which way the next tween runs.
		/// </summary>
		private bool _costOverFlag = false;
		private GameObject _costOverObj;
		private float _delayTime = 0.0f;
		private bool _delayFlag = false;
		
		/// <summary>
		/// Horizontal units per character, used to shift the "ExpNextFont" label left of the
		/// remaining-experience number.
		/// </summary>
		private int _fontXOfs = 14;
		
		private GameObject _powerUpConBgCloneObj;
		private GameObject _powerUpConFontCloneObj;
		private GameObject _powerUpConOtherCloneObj;
		
		void Start()
		{
				// The three panel prefabs are instantiated under this object with their names
				// kept; Update later reads its labels and the gauge out of the "Other" clone.
				_powerUpConBgCloneObj = NGUITools.AddChild(gameObject, _powerUpConBgObj);
				_powerUpConBgCloneObj.name = _powerUpConBgObj.name;
				
				_powerUpConFontCloneObj = NGUITools.AddChild(gameObject, _powerUpConFontObj);
				_powerUpConFontCloneObj.name = _powerUpConFontObj.name;
				
				_powerUpConOtherCloneObj = NGUITools.AddChild(gameObject, _powerUpConOtherObj);
				_powerUpConOtherCloneObj.name = _powerUpConOtherObj.name;
				
				GameObject parent = gameObject;
				GameObject obj = _iconObject;
				Vector3 pos;
				float j = _iconStartPosX;
				float k = _iconPosY;
				// Slots go left to right: with the defaults, five slots sit at x = -265, -137, -9,
				// 119 and 247, all at y = -120.
				for (int i = 0; i < _iconNum; ++i)
				{
						GameObject iconObj = NGUITools.AddChild(parent, obj);
						iconObj.name = "PowerUpMatIcon" + i;
						pos = iconObj.transform.localPosition;
						
						pos.x = j;
                		pos.y = k;
                		iconObj.transform.localPosition = pos;
                		
                		GameObject iconSpriteObj = iconObj.transform.FindChild("Icon").gameObject;
						UISprite iconSprite = iconSpriteObj.GetComponent<UISprite>();
						// Raising each slot's sprite depth by its index makes each slot sort above
						// the one to its left.
						iconSprite.depth += i;
						
						j = j + _iconAddPosX;
				}
				
				// Needs a GameObject named "MonsterBoxData" in the scene; Update does nothing
				// until this field is set.
				_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		void Update ()
		{
				// The flag is consumed at once, so each request causes one refresh.
				if (_monsterData != null && _monsterData.MonsterMatUpdateFlag)
				{
						_monsterData.MonsterMatUpdateFlag = false;
						int j = 0;
						long tempExp = 0;
						// Totals are zeroed and rebuilt from the whole selection each time rather
						// than adjusted.
						_monsterData.GetAtkUp = _monsterData.GetHpUp = _monsterData.GetExpNum = _monsterData.NeedCoinNum = 0;
						_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
						// Selection index j maps directly to slot "PowerUpMatIcon" plus j; only
						// _iconNum slots exist, so the selection must hold at most _iconNum
						// monsters.
						for (j = 0; j < _monsterData.SelectMonsters.Count; ++j)
						{
								GameObject iconObj = transform.FindChild("PowerUpMatIcon" + j).gameObject;
								GameObject iconSpriteObj = iconObj.transform.FindChild("Icon").gameObject;
								
								Monster mons = _monsterData.GetMonsterAt(j);
								MonsterBoxCommon monsBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
        						monsBoxCommon.MonsterIconSetSprite(iconSpriteObj, mons);
        						iconSpriteObj.GetComponent<MonsterIconData>().BaseMonster = mons;
								
								UISprite sprite = iconSpriteObj.GetComponent<UISprite>();
        						UIWidget widget = sprite.GetComponent<UIWidget>();
        						widget.height = widget.width = 100;
        						
        						// tempExp collects raw material experience for the coin cost,
        						// while GetExpNum receives the element-boosted amount.
        						tempExp += mons.MaterialExperience;
        						
        						// A material of the same element as the monster being powered up
        						// gives MaterialExperience times MonsterAsElementExp, rounded up;
        						// e.g. 101 exp at 1.5 gives 152 (151.5 rounded up).
        						if (mons.Element == _monsterData.SelectMonster.Element)
        						{
        								_monsterData.GetExpNum += (long)Math.Ceiling(mons.MaterialExperience * _monsterData.MonsterAsElementExp);
        						}
        						else
        						{
       									_monsterData.GetExpNum += mons.MaterialExperience;
        						}
        								
		        				iconSpriteObj = iconObj.transform.FindChild("Icon/LevelFont").gameObject;
        						iconSpriteObj.SetActive (true);
        						GameObject levelNumSpriteObj = iconObj.transform.FindChild("Icon/LevelFontNum").gameObject;
        						levelNumSpriteObj.SetActive (true);
        						monsBoxCommon.MonsterIconLevelSet(iconSpriteObj, levelNumSpriteObj, mons);
        								
        						_monsterData.GetHpAdd += mons.HpAddition;
						        _monsterData.GetAtkAdd += mons.AttackAddition;
        						
		        				iconObj.transform.FindChild("NoMonsterIcon").gameObject.SetActive (false);
						}
						
						_monsterData.SetMonsterHpAddParam(_monsterData.SelectMonster);
						_monsterData.SetMonsterAtkAddParam(_monsterData.SelectMonster);
						// Cost is half the raw experience rounded up: raw 301 gives 151 coins, and
						// no materials gives 0.
						_monsterData.NeedCoinNum = (long)Math.Ceiling(tempExp / 2.0);
						// j carries on from the selection count, so every remaining slot is reset
						// to the empty "btn_add" look at 50 by 50, with its level hidden and
						// NoMonsterIcon shown.
						for (; j < _iconNum; ++j)
						{
								GameObject iconObj = transform.FindChild("PowerUpMatIcon" + j).gameObject;
								
								GameObject iconSpriteObj = iconObj.transform.FindChild("Icon").gameObject;
								iconSpriteObj.GetComponent<MonsterIconData>().BaseMonster = null;
								
								UISprite iconSprite = iconSpriteObj.GetComponent<UISprite>();
								GameObject atlasObj = _atlasObject;
								iconSprite.atlas = atlasObj.GetComponent<UIAtlas>();
        						iconSprite.spriteName = "btn_add";
        						UIWidget widget = iconSprite.GetComponent<UIWidget>();
        						widget.height = widget.width = 50;
        						
        						UIButton iconButton = iconSpriteObj.GetComponent<UIButton>();
        						if (iconButton != null)
        						{
        								iconButton.normalSprite = iconSprite.spriteName;
        						}
        								
		        				iconSpriteObj = iconObj.transform.FindChild("Icon/LevelFont").gameObject;
        						iconSpriteObj.SetActive (false);
        						GameObject levelNumSpriteObj = iconObj.transform.FindChild("Icon/LevelFontNum").gameObject;
        						levelNumSpriteObj.SetActive (false);
        						
        						iconObj.transform.FindChild("NoMonsterIcon").gameObject.SetActive (true);
						}
						
						UILabel fontUILabel = _powerUpConOtherCloneObj.transform.FindChild("NeedCoinNumFont").gameObject.GetComponent<UILabel>();
						fontUILabel.text = _monsterData.NeedCoinNum.ToString();
						_costOverFlag = false;
						_delayTime = 0.0f;
						_costOverObj = _powerUpConOtherCloneObj.transform.FindChild("NeedCoinNumFont").gameObject;
						// Cost-over only when Instance.My is set and its Coin is below the cost;
						// starting _delayTime at _switchTime lets the timer at the end of Update
						// begin the blink.
						if ((UniqueComponent<gv>.Instance.My != null) && (UniqueComponent<gv>.Instance.My.Coin < _monsterData.NeedCoinNum))
						{
								_costOverFlag = true;
								_delayTime = _switchTime;
						}
						else
						{
								// Affordable cost: the label turns yellow and any TweenColor left
								// by an earlier blink is removed so it can't recolour the label.
								fontUILabel.color = new Color(1.0f, 1.0f, 0.0f);
								if(_costOverObj.GetComponents<TweenColor>() != null)
								{
										TweenColor[] costTweenColor = _costOverObj.GetComponents<TweenColor>();
										foreach (TweenColor delTweenColor in costTweenColor)
										{
							    				UnityEngine.Object.DestroyImmediate(delTweenColor, true);
										}
								}
						}
						
						fontUILabel = _powerUpConOtherCloneObj.transform.FindChild("GetExpNumFont").gameObject.GetComponent<UILabel>();
						fontUILabel.text = _monsterData.GetExpNum.ToString();
								
						ExpGauge expGauge = _powerUpConOtherCloneObj.transform.FindChild("Gauge").gameObject.GetComponent<ExpGauge>();
						long nowStartExp = _monsterData.GetMonsterNowStartExp(_monsterData.SelectMonster);
						// Gauge values are percentages of the current level's span; zero
						// experience and max level get fixed values instead of the formula.
						if (_monsterData.SelectMonster.Experience == 0)
						{
								expGauge.StartGauge = 1.0f;
        						expGauge.EndGauge = 0.0f;
						}
						else if (_monsterData.SelectMonster.Level == _monsterData.SelectMonster.MaxLevel)
						{
								expGauge.StartGauge = 99.9f;
        						expGauge.EndGauge = 100.0f;
						}
						else
						{
								GameHelper.Log("Exp " + _monsterData.SelectMonster.Experience + " " + nowStartExp + " " + _monsterData.GetExpNum);
								// Progress through the level as a percent: nowStartExp 100,
								// NextExperience 300 and Experience 150 give 50 / 2 = 25, and
								// StartGauge then becomes 24.9.
								expGauge.StartGauge = expGauge.EndGauge = 
									(float)((_monsterData.SelectMonster.Experience - nowStartExp) / ((_monsterData.SelectMonster.NextExperience - nowStartExp) / 100.0));
								expGauge.StartGauge -= 0.1f;
						}
						
						if (_monsterData.SelectMonster.Experience + _monsterData.GetExpNum <= 0)
						{
								expGauge.StartUnderGauge = 0.0f;
						}
						else
						{
								// Same formula with the gained experience added: 150 plus 100
								// gained over the same 100 to 300 span gives 75.
								expGauge.StartUnderGauge = 
									(float)((_monsterData.SelectMonster.Experience + _monsterData.GetExpNum - nowStartExp) / ((_monsterData.SelectMonster.NextExperience - nowStartExp) / 100.0));
						}
						
						// A NextExperience of zero is treated as having no next level: no colour
						// switch, and the remaining-experience label below shows 0.
						if (_monsterData.GetExpNum > 0 && _monsterData.SelectMonster.NextExperience != 0)
						{
								expGauge.SwitchColor = true;
						}
						else
						{
								expGauge.SwitchColor = false;
						}
						GameObject unteroObjFirstObj = _powerUpConOtherCloneObj.transform.FindChild("ExpNextNumFont").gameObject;
						fontUILabel = unteroObjFirstObj.GetComponent<UILabel>();
						// Label shows experience still needed, NextExperience minus Experience, or
						// 0 when NextExperience is 0.
						if (_monsterData.SelectMonster.NextExperience == 0)
						{
								fontUILabel.text = _monsterData.SelectMonster.NextExperience.ToString();
						}
						else
						{
								fontUILabel.text = (_monsterData.SelectMonster.NextExperience - 
									_monsterData.SelectMonster.Experience).ToString();
						}
						int fontNum = fontUILabel.text.Length;
						GameObject unteroObjNextObj = _powerUpConOtherCloneObj.transform.FindChild("ExpNextFont").gameObject;
						Vector3 unteroObjFirstObjPos = unteroObjFirstObj.transform.localPosition;
						Vector3 unteroObjNextObjPos = unteroObjNextObj.transform.localPosition;
						// Only ExpNextFont is moved, to ExpNextNumFont's x minus 14 units per
						// character; e.g. "250" places it 42 units left. ExpNextNumFont's own
						// position is not written back.
						unteroObjFirstObjPos.x -= (_fontXOfs * fontNum);
						unteroObjNextObjPos.x = unteroObjFirstObjPos.x;
						unteroObjNextObj.transform.localPosition = unteroObjNextObjPos;
						if (!_monsterData.IconUpdateFlag)
						{	
								_monsterData.IconUpdateFlag = true;
						}
				}
				
				// Blink timer: counts down by Director.DeltaTime and, at each expiry, flips
				// _delayFlag and restarts at _switchTime, so it keeps cycling until a refresh with
				// an affordable cost zeroes _delayTime.
				if (_delayTime > 0.0f)
				{
						_delayTime -= Director.DeltaTime;
						if (_delayTime <= 0.0f)
						{
								if (_costOverFlag)
								{
										// Alternates: one expiry tweens white toward light red,
										// the next tweens light red back to white, each with
										// BounceIn easing.
										if (_delayFlag == true)
										{
												TweenColor tweenLight = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 1.0f, 1.0f));
                								tweenLight.from = new Color(1.0f, 0.6f, 0.6f);
                								tweenLight.method = UITweener.Method.BounceIn;
                    					}
                    					else
                    					{
										        TweenColor tweenColor = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 0.6f, 0.6f));
                								tweenColor.from = new Color(1.0f, 1.0f, 1.0f);
                								tweenColor.method = UITweener.Method.BounceIn;
                    					}
								}
								_delayFlag = !_delayFlag;
								_delayTime = _switchTime;
						}
				}
		}
}
}
