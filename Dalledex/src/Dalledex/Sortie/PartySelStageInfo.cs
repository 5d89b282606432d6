/*
 * Shows the selected stage's name, number, recommended rank, stamina cost, wave count, difficulty
 * and event ribbon on this object's children, which are looked up by fixed child paths. Start
 * finds SortieData by object name, and Update polls its PartyStageInfoUpdateFlag each frame,
 * calling SetParameter once per raised flag. Every value comes from SelectStageProg and the
 * EventInfoQuest fields, so these must be filled before the flag is raised. Nothing here raises
 * the flag.
 */
using System;
using UnityEngine;

namespace Dalledex.Sortie
{
	/// <summary>
	/// Fills the stage panel from SortieData.SelectStageProg whenever PartyStageInfoUpdateFlag is
	/// set.
	/// </summary>
	public class PartySelStageInfo : MonoBehaviour
	{
		/// <summary>
		/// Stays null until Start runs; Update's null check means no refresh happens before then.
		/// </summary>
		private SortieData _sortieData;

		/// <summary>
		/// Indexed by StageDifficulty - 1, so difficulty must be 1 to 3. The size and position
		/// tables below use the same index.
		/// </summary>
		private string[] _diffFont = new string[]
		{
			"QU_07",
			"QU_08",
			"QU_09"
		};

		/// <summary>
		/// All three widths and all three x positions are the same, so difficulty changes only the
		/// text key, not the layout. A difficulty outside 1 to 3 gives an index outside these
		/// tables and throws.
		/// </summary>
		private int[] _diffSize = new int[]
		{
			64,
			64,
			64
		};

		private float[] _diffPosX = new float[]
		{
			-225.5f,
			-225.5f,
			-225.5f
		};

		private void Start()
		{
			// If no object is named "SortieData", Find returns null and the GetComponent call
			// throws.
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
		}

		private void SetParameter()
		{
			GameObject childObj = base.transform.FindChild("StageNameFont").gameObject;
			UILabel label = childObj.GetComponent<UILabel>();
			// Newlines are removed so the area name shows on one line.
			label.text = GameData.GetLocalizedText(this._sortieData.SelectStageProg.AreaName, string.Empty).Replace("\n", string.Empty);
			childObj = base.transform.FindChild("StageNumFont").gameObject;
			label = childObj.GetComponent<UILabel>();
			// StageId must be an integer string. It is zero-padded to three digits, e.g. "7"
			// becomes "007".
			label.text = string.Format("{0:D3}", int.Parse(this._sortieData.SelectStageProg.StageId));
			childObj = base.transform.FindChild("LevelFont").gameObject;
			UISprite sprite = childObj.GetComponent<UISprite>();
			if (sprite != null)
			{
				// The recommended rank is mapped to a sprite name by the same helper the party
				// panels use. The widget is then resized to that sprite's own size, because rank
				// sprites can differ in size.
				sprite.spriteName = GameHelper.GetRankIconName((int)this._sortieData.SelectStageProg.StageRecommendedPartyRank);
				UIWidget rankWidget = sprite.GetComponent<UIWidget>();
				if (rankWidget != null)
				{
					UISpriteData spriteData = sprite.atlas.GetSprite(sprite.spriteName);
					rankWidget.width = spriteData.width;
					rankWidget.height = spriteData.height;
				}
			}
			childObj = base.transform.FindChild("StaminaNumFont/NguiNumberPrefab").gameObject;
			NguiSimpleNumber number = childObj.GetComponent<NguiSimpleNumber>();
			// When the two costs differ, the campaign stamina is shown instead of the normal cost.
			if (this._sortieData.SelectStageProg.StageStamina == this._sortieData.SelectStageProg.CampaignStageStamina)
			{
				// The stamina and wave values are cast to int for the number display.
				number.Value = (int)this._sortieData.SelectStageProg.StageStamina;
			}
			else
			{
				number.Value = (int)this._sortieData.SelectStageProg.CampaignStageStamina;
			}
			childObj = base.transform.FindChild("WaveNumFont/NguiNumberPrefab").gameObject;
			number = childObj.GetComponent<NguiSimpleNumber>();
			number.Value = (int)this._sortieData.SelectStageProg.StageWaveNum;
			childObj = base.transform.FindChild("DiffBg").gameObject;
			sprite = childObj.GetComponent<UISprite>();
			UIWidget diffWidget = sprite.GetComponent<UIWidget>();
			// For example, difficulty 3 gives index 2, so the width is 64 and x is -225.5. The
			// same index then picks "QU_09" for the label.
			diffWidget.width = this._diffSize[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			Vector3 localPosition = childObj.transform.localPosition;
			localPosition.x = this._diffPosX[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			childObj.transform.localPosition = localPosition;
			childObj = base.transform.FindChild("DiffFont").gameObject;
			label = childObj.GetComponent<UILabel>();
			UILocalize localize = childObj.GetComponent<UILocalize>();
			localize.key = this._diffFont[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			// Sets the localized value directly so the text is right in this frame, rather than
			// waiting for UILocalize to refresh.
			localize.value = GameData.GetLocalizedText(localize.key, string.Empty);
			// The label gets the same x as its background, so the two stay aligned.
			localPosition = childObj.transform.localPosition;
			localPosition.x = this._diffPosX[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			childObj.transform.localPosition = localPosition;
			// Only the first open event, in this fixed order, labels the ribbon. The ribbon is
			// hidden when no event in the list is open.
			if (this._sortieData.EventInfoQuest.Count > 0)
			{
				bool eventOpen = false;
				childObj = base.transform.FindChild("RibbonFont").gameObject;
				label = childObj.GetComponent<UILabel>();
				// The event infos are checked one at a time, and the first one QuestEventOpenCheck
				// accepts stops the chain. Events later in the list cannot replace an earlier
				// label.
				if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestCostStamina))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestCostStamina.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestDrop))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestDrop.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestBonusWave))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestBonusWave.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetCoin))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetCoin.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetExp))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetExp.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetCertification))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetCertification.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestTreasure))
				{
					eventOpen = true;
					label.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestTreasure.Object1, string.Empty);
				}
				// The ribbon text and its icon are always shown or hidden together, so neither is
				// left visible without the other.
				if (eventOpen)
				{
					childObj.SetActive(true);
					childObj = base.transform.FindChild("RibbonIcon").gameObject;
					childObj.SetActive(true);
				}
				else
				{
					childObj.SetActive(false);
					childObj = base.transform.FindChild("RibbonIcon").gameObject;
					childObj.SetActive(false);
				}
			}
			else
			{
				// When the event list is empty, no event is checked at all and the ribbon is
				// hidden.
				childObj = base.transform.FindChild("RibbonIcon").gameObject;
				childObj.SetActive(false);
				childObj = base.transform.FindChild("RibbonFont").gameObject;
				childObj.SetActive(false);
			}
		}

		private void Update()
		{
			if (this._sortieData != null && this._sortieData.PartyStageInfoUpdateFlag)
			{
				// The flag is cleared before SetParameter runs. A refresh that throws is therefore
				// not retried every frame; it runs again only when the flag is raised again.
				this._sortieData.PartyStageInfoUpdateFlag = false;
				this.SetParameter();
			}
		}
	}
}
