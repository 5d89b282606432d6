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
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
		}

		private void SetParameter()
		{
			GameObject gameObject = base.transform.FindChild("StageNameFont").gameObject;
			UILabel component = gameObject.GetComponent<UILabel>();
			component.text = GameData.GetLocalizedText(this._sortieData.SelectStageProg.AreaName, string.Empty).Replace("\n", string.Empty);
			gameObject = base.transform.FindChild("StageNumFont").gameObject;
			component = gameObject.GetComponent<UILabel>();
			// StageId must be an integer string. It is zero-padded to three digits, e.g. "7"
			// becomes "007".
			component.text = string.Format("{0:D3}", int.Parse(this._sortieData.SelectStageProg.StageId));
			gameObject = base.transform.FindChild("LevelFont").gameObject;
			UISprite uISprite = gameObject.GetComponent<UISprite>();
			if (uISprite != null)
			{
				uISprite.spriteName = GameHelper.GetRankIconName((int)this._sortieData.SelectStageProg.StageRecommendedPartyRank);
				UIWidget component2 = uISprite.GetComponent<UIWidget>();
				if (component2 != null)
				{
					UISpriteData sprite = uISprite.atlas.GetSprite(uISprite.spriteName);
					component2.width = sprite.width;
					component2.height = sprite.height;
				}
			}
			gameObject = base.transform.FindChild("StaminaNumFont/NguiNumberPrefab").gameObject;
			NguiSimpleNumber component3 = gameObject.GetComponent<NguiSimpleNumber>();
			// When the two costs differ, the campaign stamina is shown instead of the normal cost.
			if (this._sortieData.SelectStageProg.StageStamina == this._sortieData.SelectStageProg.CampaignStageStamina)
			{
				component3.Value = (int)this._sortieData.SelectStageProg.StageStamina;
			}
			else
			{
				component3.Value = (int)this._sortieData.SelectStageProg.CampaignStageStamina;
			}
			gameObject = base.transform.FindChild("WaveNumFont/NguiNumberPrefab").gameObject;
			component3 = gameObject.GetComponent<NguiSimpleNumber>();
			component3.Value = (int)this._sortieData.SelectStageProg.StageWaveNum;
			gameObject = base.transform.FindChild("DiffBg").gameObject;
			uISprite = gameObject.GetComponent<UISprite>();
			UIWidget component4 = uISprite.GetComponent<UIWidget>();
			component4.width = this._diffSize[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.x = this._diffPosX[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			gameObject.transform.localPosition = localPosition;
			gameObject = base.transform.FindChild("DiffFont").gameObject;
			component = gameObject.GetComponent<UILabel>();
			UILocalize component5 = gameObject.GetComponent<UILocalize>();
			component5.key = this._diffFont[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			// Sets the localized value directly so the text is right in this frame, rather than
			// waiting for UILocalize to refresh.
			component5.value = GameData.GetLocalizedText(component5.key, string.Empty);
			localPosition = gameObject.transform.localPosition;
			localPosition.x = this._diffPosX[(int)(this._sortieData.SelectStageProg.StageDifficulty - 1L)];
			gameObject.transform.localPosition = localPosition;
			// Only the first open event, in this fixed order, labels the ribbon. The ribbon is
			// hidden when no event in the list is open.
			if (this._sortieData.EventInfoQuest.Count > 0)
			{
				bool flag = false;
				gameObject = base.transform.FindChild("RibbonFont").gameObject;
				component = gameObject.GetComponent<UILabel>();
				if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestCostStamina))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestCostStamina.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestDrop))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestDrop.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestBonusWave))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestBonusWave.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetCoin))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetCoin.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetExp))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetExp.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestGetCertification))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestGetCertification.Object1, string.Empty);
				}
				else if (this._sortieData.QuestEventOpenCheck(this._sortieData.EventInfoQuestTreasure))
				{
					flag = true;
					component.text = GameData.GetLocalizedText(this._sortieData.EventInfoQuestTreasure.Object1, string.Empty);
				}
				if (flag)
				{
					gameObject.SetActive(true);
					gameObject = base.transform.FindChild("RibbonIcon").gameObject;
					gameObject.SetActive(true);
				}
				else
				{
					gameObject.SetActive(false);
					gameObject = base.transform.FindChild("RibbonIcon").gameObject;
					gameObject.SetActive(false);
				}
			}
			else
			{
				gameObject = base.transform.FindChild("RibbonIcon").gameObject;
				gameObject.SetActive(false);
				gameObject = base.transform.FindChild("RibbonFont").gameObject;
				gameObject.SetActive(false);
			}
		}

		private void Update()
		{
			if (this._sortieData != null && this._sortieData.PartyStageInfoUpdateFlag)
			{
				this._sortieData.PartyStageInfoUpdateFlag = false;
				this.SetParameter();
			}
		}
	}
}
