/*
 * Builds the grid of monsters won in a shake draw and plays their reveal. Update watches flags on
 * the shared ShakeMenuData: IconUpdateFlag triggers a rebuild through DelMonsterIcon and
 * MakeMonsterIcon, and RenrarexUpdateFlag chooses between an animated reveal and a plain display.
 * The reveal is a step machine (Init, OpenIcon, NextCheck, End, EndLoop) that counts _delayTime
 * down with Director.DeltaTime and waits while _tweenEnd is false. Slots are named after monster
 * Ids so that each step can find a won icon again, and new monsters are handed to NewMonsterMenu,
 * whose callback lets the machine finish.
 */
using System;
using System.Collections.Generic;
using Dalledex.Engine;
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeGachaGetMonsterCreate : MonoBehaviour
	{
		private void Start()
		{
			this._renrarexData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
			this._newMonsterMenu = this._newMonsterObject.GetComponent<NewMonsterMenu>();
			// The fade object is activated before its tweeners are collected, because
			// GetComponentsInChildren skips inactive children by default and would miss them.
			this._fadeObj.SetActive(true);
			this._shadeTween = this._fadeObj.GetComponentsInChildren<UITweener>();
			// Keeps the reveal machine idle until the first rebuild in Update decides whether a
			// tween must finish first.
			this._tweenEnd = false;
			this.assetsController = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>().assetsController;
		}

		/// <summary>
		/// Lays out won monster icons 6 per row, then pads the grid with placeholder hit objects.
		/// </summary>
		private void MakeMonsterIcon()
		{
			GameObject gridObj = base.gameObject;
			GameObject iconObject = this._iconObject;
			long count = this._renrarexData.GachaGetMonsters.Count;
			long slotCount = count;
			// Counts icons in the current row and wraps at _monsterIconLineNum, which is 6.
			int column = 0;
			// Resets the scroll panel's position and clip offset, so each rebuild starts at the
			// top.
			gridObj.transform.parent.localPosition = new Vector3(-67f, -101f, 0f);
			UIPanel panel = gridObj.transform.parent.gameObject.GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0f, -25f);
			this._monsterIconList.Clear();
			// Positions start at _monsterIconPos (-300, 204); each icon moves right by 120 and
			// each new row moves down by 128. For example, the seventh icon (index 6) lands at
			// (-300, 76).
			float posX = this._monsterIconPos.x;
			float posY = this._monsterIconPos.y;
			long index = 0L;
			while (index < count)
			{
				Monster monster = this._renrarexData.GachaGetMonsters[(int)index];
				GameObject slot = NGUITools.AddChild(gridObj, iconObject);
				// The slot name is how the reveal steps and SefDropStart's callers match a slot to
				// its monster later.
				slot.name = monster.Id;
				GameObject dataIcon = slot.transform.FindChild("Icon").gameObject;
				dataIcon.GetComponent<MonsterIconData>().BaseMonster = monster;
				GameObject icon = slot.transform.FindChild("Icon").gameObject;
				// For won monsters the position is set on the Icon and IconBef children, not on
				// the slot itself, so the slot keeps the prefab's own position.
				this.MonsterIconSetSprite(icon, monster, posX, posY, 400);
				GameObject part = icon.transform.FindChild("LevelFont").gameObject;
				GameObject levelNum = icon.transform.FindChild("LevelNumFont").gameObject;
				this.MonsterIconLevelSet(part, levelNum, monster, 0f, 0f, 403);
				part = icon.transform.FindChild("LeftIcon").gameObject;
				this.MonsterIconLeftSetSprite(part, monster, 0f, 0f, 401);
				part = icon.transform.FindChild("RightIcon").gameObject;
				this.MonsterIconRightSetSprite(part, monster, 404);
				part = icon.transform.FindChild("LockedIcon").gameObject;
				// The lock badge is shown only when monster.Locked is true.
				this.MonsterIconLockedSetSprite(part, monster);
				// During a fresh draw each icon first shows its element face (IconBef); the reveal
				// steps swap in the real icon later.
				if (this._renrarexData.RenrarexUpdateFlag)
				{
					icon.SetActive(false);
					icon = slot.transform.FindChild("IconBef").gameObject;
					this.ElementIconSetSprite(icon, monster, posX, posY);
					icon.SetActive(true);
				}
				else
				{
					icon.SetActive(true);
					icon = slot.transform.FindChild("IconBef").gameObject;
					icon.SetActive(false);
				}
				// Only the slot is stored; DelMonsterIcon destroys it together with its children.
				this._monsterIconList.Add(slot);
				posX += this._monsterIconXOfs;
				column++;
				if (column >= this._monsterIconLineNum)
				{
					column = 0;
					posX = this._monsterIconPos.x;
					posY -= this._monsterIconYOfs;
				}
				index += 1L;
			}
			// Fewer than 24 monsters pads to 23. The padding is then rounded up to a multiple of 6
			// plus one spare row. For example, 5 won gives 23, then 24, then 30, so 25
			// placeholders. With 24 won the result is 30 as well; with 30 won it is 36. A count
			// that is already a multiple of 6 still gains a whole row plus the spare row.
			if (slotCount < 24L)
			{
				slotCount = 23L;
			}
			// Placeholders come from the _hitObject prefab and continue from the last icon's
			// position, so they fill the rest of the current row first.
			iconObject = this._hitObject;
			// For 24 won, 24 % 6 is 0, so this line adds 6 to reach 30 and the next adds 6 more to
			// reach 36, giving 12 placeholders. Every count gets at least 6 placeholders.
			slotCount += 6L - slotCount % 6L;
			slotCount += 6L;
			// index carries on from the won count, so this loop runs slotCount minus count times.
			while (index < slotCount)
			{
				GameObject placeholder = NGUITools.AddChild(gridObj, iconObject);
				this._monsterIconList.Add(placeholder);
				Vector3 localPosition = placeholder.transform.localPosition;
				localPosition.x = posX;
				localPosition.y = posY;
				placeholder.transform.localPosition = localPosition;
				posX += this._monsterIconXOfs;
				column++;
				if (column >= this._monsterIconLineNum)
				{
					column = 0;
					posX = this._monsterIconPos.x;
					posY -= this._monsterIconYOfs;
				}
				index += 1L;
			}
		}

		/// <summary>
		/// The depth parameter is not applied here.
		/// </summary>
		private void MonsterIconSetSprite(GameObject icon, Monster monster, float x, float y, int depth)
		{
			Vector3 localPosition = icon.transform.localPosition;
			localPosition.x = x;
			localPosition.y = y;
			icon.transform.localPosition = localPosition;
			UISprite sprite = icon.GetComponent<UISprite>();
			// The atlas is replaced only when one is found for the model; otherwise the sprite
			// keeps its prefab atlas, and a name is set only if some atlas is present.
			GameObject monsetrIconAtlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
			if (monsetrIconAtlas != null)
			{
				sprite.atlas = monsetrIconAtlas.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null)
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
			}
			UIButton button = icon.GetComponent<UIButton>();
			if (button != null)
			{
				// Keeps the button's normal state on the same sprite that was just assigned.
				button.normalSprite = sprite.spriteName;
			}
		}

		public void MonsterIconLeftSetSprite(GameObject icon, Monster monster, float x, float y, int depth)
		{
			Vector3 localPosition = icon.transform.localPosition;
			// The badge sits 28 left and 28 up from the given point; with the 0, 0 passed in
			// MakeMonsterIcon it is at (-28, 28) inside the Icon.
			localPosition.x = x - 28f;
			localPosition.y = y + 28f;
			icon.transform.localPosition = localPosition;
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.depth = depth;
			// Hidden first, so the sprite name is set either way but the badge appears only for a
			// first-time monster.
			icon.SetActive(false);
			// Only a first-time monster shows the "new" badge; otherwise the icon stays hidden.
			if (this.IsFirstCheck(monster))
			{
				sprite.spriteName = "icon_new";
				icon.SetActive(true);
			}
			else
			{
				sprite.spriteName = "icon_deck";
			}
		}

		public void MonsterIconRightSetSprite(GameObject icon, Monster monster, int depth)
		{
			// A count of 0 or less hides the badge. For example, 2 shows "icon_powerup_2" and 5
			// shows "icon_fav".
			long skillUpCount = monster.SkillUpCount;
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.depth = depth;
			if (skillUpCount > 0L)
			{
				icon.SetActive(true);
				// SkillUpCount indexes right_icon_name, whose valid indices run 1 to 5; a larger
				// count throws.
				sprite.spriteName = this.right_icon_name[skillUpCount];
			}
			else
			{
				icon.SetActive(false);
			}
		}

		public void MonsterIconLockedSetSprite(GameObject icon, Monster monster)
		{
			icon.SetActive(monster.Locked);
		}

		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, Monster monster, float x, float y, int depth)
		{
			NguiSimpleNumber levelNumber = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite levelSprite = icon.GetComponent<UISprite>();
			// Below MaxLevel the label reads "icon_lv" with a two-digit number; a level of 9 puts
			// the label at x 18, while 12 moves it to x 2. At MaxLevel the wider "icon_lvmax" is
			// shown and the number is hidden.
			if (monster.Level < monster.MaxLevel)
			{
				levelSprite.spriteName = "icon_lv";
				levelSprite.width = 35;
				if (monster.Level < 10L)
				{
					icon.transform.localPosition = new Vector3(18f, -39f, 1f);
				}
				else
				{
					icon.transform.localPosition = new Vector3(2f, -39f, 1f);
				}
				levelNumber.Digits = 2;
				levelNumber.Color = new Color(1f, 1f, 1f);
				levelNumber.Value = (int)monster.Level;
				icon2.SetActive(true);
			}
			else
			{
				levelSprite.spriteName = "icon_lvmax";
				levelSprite.width = 60;
				icon.transform.localPosition = new Vector3(16f, -39f, 1f);
				icon2.SetActive(false);
			}
		}

		private void ElementIconSetSprite(GameObject icon, Monster monster, float x, float y)
		{
			// The element face takes the same x and y as the real icon, so swapping the two keeps
			// the slot in place. For example, Element 2 shows "icon_water".
			Vector3 localPosition = icon.transform.localPosition;
			localPosition.x = x;
			localPosition.y = y;
			icon.transform.localPosition = localPosition;
			UISprite sprite = icon.GetComponent<UISprite>();
			// Element indexes bef_icon_name, whose valid indices run 1 to 5; a larger value
			// throws.
			sprite.spriteName = this.bef_icon_name[monster.Element];
		}

		private void DelMonsterIcon()
		{
			foreach (GameObject icon in this._monsterIconList)
			{
				// DestroyImmediate removes the slots at once rather than at the end of the frame,
				// which is what lets Update rebuild in the same frame without the old slots still
				// present.
				UnityEngine.Object.DestroyImmediate(icon, true);
			}
			this._monsterIconList.Clear();
		}

		/// <summary>
		/// IconUpdateFlag rebuilds the grid once. With RenrarexUpdateFlag set, the reveal steps run
		/// after the shade tween finishes (TweenEnd); otherwise it jumps straight to EndLoop.
		/// </summary>
		private void Update()
		{
			if (this._renrarexData != null && this._renrarexData.IconUpdateFlag)
			{
				if (this._renrarexData.RenrarexUpdateFlag)
				{
					this._renrarexData.SetMaskDisp(true);
					this._fadeObj.SetActive(true);
					this._newMonsterObject.SetActive(true);
					this.PlayTweenWithTagId("ShadeOut", true);
					this._tweenEnd = false;
				}
				else
				{
					this._renrarexData.SetMaskDisp(false);
					this._fadeObj.SetActive(false);
					this._newMonsterObject.SetActive(false);
					// Without a reveal, _tweenEnd is set directly, so EndLoop runs from this frame
					// on.
					this._tweenEnd = true;
				}
				this._renrarexData.IconUpdateFlag = false;
				// Old icons are destroyed before the rebuild, because the reveal steps find icons
				// by name and a stale duplicate would match as well.
				this.DelMonsterIcon();
				this.MakeMonsterIcon();
				if (this._renrarexData.RenrarexUpdateFlag)
				{
					// Init first waits _timeStartEnd, which is 1 second.
					this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.Init;
					this._delayTime = this._timeStartEnd;
					this._monsterNewCnt = 0;
				}
				else
				{
					this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.EndLoop;
				}
			}
			// Nothing below runs until TweenEnd has been called after the ShadeOut tween.
			if (!this._tweenEnd)
			{
				return;
			}
			switch (this._newMonsterStep)
			{
			case ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.Init:
				this.RenrarexNewStepInit();
				break;
			case ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.OpenIcon:
				this.RenrarexNewStepOpenIcon();
				break;
			case ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.NextCheck:
				this.RenrarexNewStepNextCheck();
				break;
			case ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.End:
				this.RenrarexNewStepEnd();
				break;
			case ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.EndLoop:
				this.RenrarexNewStepEndLoop();
				break;
			}
		}

		/// <summary>
		/// After _timeStartEnd (1s), plays the drop effect on every won icon and the get sound.
		/// </summary>
		private void RenrarexNewStepInit()
		{
			// With the default timings, Init waits 1s, OpenIcon 0.5s and NextCheck 1s, so with new
			// monsters the real icons appear 2.5s after the tween ends.
			this._delayTime -= Director.DeltaTime;
			if (this._delayTime <= 0f)
			{
				this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.OpenIcon;
				this._delayTime = this._timeInitEnd;
				// _ssaList is rebuilt here from the effects SefDropStart creates; OpenIcon later
				// stops them.
				this._ssaList.Clear();
				for (int i = 0; i < this._renrarexData.GachaGetMonsters.Count; i++)
				{
					// Each won monster is matched against every slot by name; this loop does not
					// break, so any slot with a matching name gets an effect.
					foreach (GameObject slot in this._monsterIconList)
					{
						if (slot.name == this._renrarexData.GachaGetMonsters[i].Id)
						{
							this.SefDropStart(slot);
						}
					}
				}
				Director.SoundManager.Play(this._seMonsterget, 1f);
			}
		}

		private void RenrarexNewStepOpenIcon()
		{
			this._delayTime -= Director.DeltaTime;
			if (this._delayTime <= 0f)
			{
				this._delayTime = this._timeOpenEnd;
				this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.End;
				// _monsterNewEnd first records whether any monster is new.
				this._getMonsters.Clear();
				this._monsterNewEnd = false;
				for (int i = 0; i < this._renrarexData.GachaGetMonsters.Count; i++)
				{
					if (this.IsFirstCheck(this._renrarexData.GachaGetMonsters[i]))
					{
						this._getMonsters.Add(this._renrarexData.GachaGetMonsters[i]);
						this._monsterNewEnd = true;
					}
				}
				// If any monster is new, stops the effects and shows the new-monster panel. Its
				// callback sets _monsterNewEnd, which lets End advance to EndLoop.
				if (this._monsterNewEnd)
				{
					using (List<OneShotSSA>.Enumerator enumerator = this._ssaList.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							OneShotSSA oneShotSSA = enumerator.Current;
							oneShotSSA.SSRoot.AnimationStop();
						}
					}
					this._newMonsterMenu.NewMonster = this._getMonsters;
					// From here _monsterNewEnd means the panel has closed; it stays false until
					// the ApplyAction callback sets it.
					this._monsterNewEnd = false;
					this._renrarexData.SetMaskDisp(false);
					this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.NextCheck;
					this._newMonsterMenu.ApplyAction(delegate
					{
						this._renrarexData.SetMaskDisp(true);
						this._monsterNewEnd = true;
					});
				}
				else
				{
					// No new monsters: reveals the real icons at once and skips the panel.
					for (int j = 0; j < this._renrarexData.GachaGetMonsters.Count; j++)
					{
						// Stops at the first slot whose name matches, so one slot per won entry is
						// switched to its real icon.
						foreach (GameObject slot in this._monsterIconList)
						{
							if (slot.name == this._renrarexData.GachaGetMonsters[j].Id)
							{
								GameObject icon = slot.transform.FindChild("Icon").gameObject;
								icon.SetActive(true);
								icon = slot.transform.FindChild("IconBef").gameObject;
								icon.SetActive(false);
								break;
							}
						}
					}
					this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.EndLoop;
				}
			}
		}

		/// <summary>
		/// Reveals the real icons after _timeOpenEnd while the new-monster panel is open; End then
		/// waits for the panel to close.
		/// </summary>
		private void RenrarexNewStepNextCheck()
		{
			this._delayTime -= Director.DeltaTime;
			if (this._delayTime <= 0f)
			{
				for (int i = 0; i < this._renrarexData.GachaGetMonsters.Count; i++)
				{
					foreach (GameObject slot in this._monsterIconList)
					{
						if (slot.name == this._renrarexData.GachaGetMonsters[i].Id)
						{
							GameObject icon = slot.transform.FindChild("Icon").gameObject;
							icon.SetActive(true);
							icon = slot.transform.FindChild("IconBef").gameObject;
							icon.SetActive(false);
							break;
						}
					}
				}
				this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.End;
			}
		}

		private void RenrarexNewStepEnd()
		{
			if (this._monsterNewEnd)
			{
				this._newMonsterStep = ShakeGachaGetMonsterCreate.DrawRenrarexNewStep.EndLoop;
			}
		}

		private void RenrarexNewStepEndLoop()
		{
			// EndLoop runs every frame; the guard makes hiding the mask and clearing the flag
			// happen once, and the next rebuild is plain unless RenrarexUpdateFlag is set again.
			if (this._renrarexData.RenrarexUpdateFlag)
			{
				this._renrarexData.SetMaskDisp(false);
				this._renrarexData.RenrarexUpdateFlag = false;
			}
		}

		private void PlayTweenWithTagId(string tagId, bool reset = false)
		{
			// Only tweeners whose tweenTagId matches are played; with reset they restart from the
			// beginning.
			foreach (UITweener uitweener in this._shadeTween)
			{
				if (uitweener.tweenTagId == tagId)
				{
					if (reset)
					{
						uitweener.ResetToBeginning();
					}
					this._tweenEnd = false;
					uitweener.enabled = true;
					uitweener.PlayForward();
				}
			}
		}

		/// <summary>
		/// Public entry that hides the fade and releases the reveal machine.
		/// </summary>
		public void TweenEnd()
		{
			this._fadeObj.SetActive(false);
			this._tweenEnd = true;
		}

		private void SefDropStart(GameObject obj)
		{
			GameObject iconBef = obj.transform.FindChild("IconBef").gameObject;
			string effectName = "sef_drop";
			OneShotSSA oneShotSSA = OneShotSSA.Factory(this.assetsController, effectName, null, true);
			// When the effect can't be created the icon simply gets none and is left out of
			// _ssaList.
			if (oneShotSSA == null)
			{
				GameHelper.Error(effectName + " not found");
				return;
			}
			this._ssaList.Add(oneShotSSA);
			// The effect is parented to IconBef at local zero and scale one, so it plays over the
			// element face.
			oneShotSSA.transform.parent = iconBef.transform;
			oneShotSSA.Layer = GameHelper.UILayer;
			oneShotSSA.transform.localScale = Vector3.one;
			oneShotSSA.transform.localPosition = Vector3.zero;
			oneShotSSA.SSView.OffsetDrawQueue = 200;
		}

		/// <summary>
		/// A monster counts as new only for its first occurrence in this draw: an earlier entry
		/// with the same LibraryIndex makes later ones not new.
		/// </summary>
		private bool IsFirstCheck(Monster monster)
		{
			if (!monster.IsFirst)
			{
				return false;
			}
			// For example, with A then B both IsFirst and both LibraryIndex 7, A reaches itself
			// first and is new, while B meets A's matching LibraryIndex and is not.
			foreach (Monster other in this._renrarexData.GachaGetMonsters)
			{
				if (other.Id == monster.Id)
				{
					break;
				}
				if (other.LibraryIndex == monster.LibraryIndex)
				{
					return false;
				}
			}
			return true;
		}

		[SerializeField]
		private GameObject ShakeMenuDataObj;

		private ShakeMenuData _renrarexData;

		private NewMonsterMenu _newMonsterMenu;

		/// <summary>
		/// Current reveal step; Update dispatches on it each frame once _tweenEnd is true.
		/// </summary>
		private ShakeGachaGetMonsterCreate.DrawRenrarexNewStep _newMonsterStep;

		/// <summary>
		/// Seconds left before the current step acts; each step reloads it for the next one.
		/// </summary>
		private float _delayTime;

		public GameObject _iconObject;

		public GameObject _hitObject;

		public GameObject _newMonsterObject;

		public GameObject _fadeObj;

		private Vector3 _monsterIconPos = new Vector3(-300f, 204f, 0f);

		private int _monsterIconLineNum = 6;

		private float _monsterIconXOfs = 120f;

		private float _monsterIconYOfs = 128f;

		/// <summary>
		/// Holds both won slots and placeholders, so DelMonsterIcon clears the whole grid.
		/// </summary>
		private List<GameObject> _monsterIconList = new List<GameObject>();

		private int _monsterNewCnt;

		private bool _monsterNewEnd;

		private UITweener[] _shadeTween;

		private bool _tweenEnd;

		public GameObject _tutorialGetListArrowObj;

		private List<OneShotSSA> _ssaList = new List<OneShotSSA>();

		private List<Monster> _getMonsters = new List<Monster>();

		private Engine.AssetsController assetsController;

		/// <summary>
		/// Delays, in seconds, for Init, OpenIcon and NextCheck respectively.
		/// </summary>
		private float _timeStartEnd = 1f;

		private float _timeInitEnd = 0.5f;

		private float _timeOpenEnd = 1f;

		private string _seMonsterget = "se_monsterget";

		/// <summary>
		/// Index 0 is never read here, because MonsterIconRightSetSprite only indexes counts above
		/// 0.
		/// </summary>
		private string[] right_icon_name = new string[] { string.Empty, "icon_powerup_1", "icon_powerup_2", "icon_powerup_3", "icon_powerup_4", "icon_fav" };

		private string[] bef_icon_name = new string[] { string.Empty, "icon_fire", "icon_water", "icon_wood", "icon_light", "icon_dark" };

		/// <summary>
		/// Steps run in declared order, except that OpenIcon skips straight to EndLoop when no
		/// monster is new.
		/// </summary>
		public enum DrawRenrarexNewStep
		{
			Init,
			OpenIcon,
			NextCheck,
			End,
			EndLoop,
			None
		}
	}
}
