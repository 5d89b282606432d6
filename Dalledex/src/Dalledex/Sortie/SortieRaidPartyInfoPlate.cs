/*
 * Fills in the raid info plate: boss name, level and ticket mark. Its layout assumes each name
 * character takes fontSize units of width. Awake resolves SortieData and raises InfoUpdateFlag.
 * Start records the background size and the base positions of the level label and ticket mark. The
 * first Update then calls ShowInformation once, after Start has run. For every name character
 * beyond the first, the background widens and the level label and both ticket marks shift right by
 * fontSize. The full-attack flag decides which ticket mark is shown.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    /// <summary>
    /// レイド選択時の表示・情報取得をする。
    /// </summary>
    public class SortieRaidPartyInfoPlate : MonoBehaviour
    {
        SortieData _sortieData = null;
        GameObject obj;

        UISprite RaidInfoMarkBg;

        /// <summary>
        /// Base size of RaidBg, recorded in Start; widening is always computed from this, never
        /// from the current size.
        /// </summary>
        int widthRaidBg;
        int heightRaidBg;

        /// <summary>
        /// Base positions recorded in Start. Offsets are applied to these saved values, so calling
        /// ShowInformation again does not shift things further.
        /// </summary>
        UnityEngine.Vector3 LevelPosition;
        UnityEngine.Vector3 TicketPosition;

        /// <summary>
        /// Makes ShowInformation run once, on the first Update after Awake.
        /// </summary>
        bool InfoUpdateFlag;

        /// <summary>
        /// Assumed width per character of the boss name, used for every size and offset on the
        /// plate.
        /// </summary>
        int fontSize = 24;

        void Awake()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
            obj = gameObject;
            InfoUpdateFlag = true;
        }

        void Start()
        {

            UISprite RaidBg = obj.transform.FindChild("RaidBg").GetComponent<UISprite>();
            UIWidget widgetRaid = RaidBg.GetComponent<UIWidget>();

            widthRaidBg = widgetRaid.width;
            heightRaidBg = widgetRaid.height;

            UILabel RaidMonsterLevelFont = obj.transform.FindChild("RaidMonsterLevelFont").GetComponent<UILabel>();
            LevelPosition = RaidMonsterLevelFont.transform.localPosition;

            UISprite RaidInfoMarkBgNormal = obj.transform.FindChild("RaidInfoMarkBgNormal").GetComponent<UISprite>();
            TicketPosition = RaidInfoMarkBgNormal.transform.localPosition;
        }

        void Update()
        {
            if (InfoUpdateFlag)
            {
                InfoUpdateFlag = false;

                ShowInformation();
            }
        }

        void ShowInformation()
        {            
            GameHelper.Log("<color=yellow>Select RaidID:" + Director.GameData.RaidData.RaidID + "</color>");
            string raidName = Director.GameData.RaidData.BossName;

            // raidName must be non-null here. An empty name gives count 0, and its layout block is
            // skipped.
            int count = raidName.Length;
            int counter = count - 1;

            UILabel RaidMonsterNameFont = obj.transform.FindChild("RaidMonsterNameFont").GetComponent<UILabel>();
            RaidMonsterNameFont.text = raidName;
            UIWidget widget = obj.transform.FindChild("RaidMonsterNameFont").GetComponent<UIWidget>();
            // Example: a 5-character name gets a label width of 5 * 24 = 120.
            widget.width = count * fontSize;

            // Names of 0 or 1 character keep the base layout. Example: 5 characters gives counter
            // 4, so the background grows by 96 and the level and ticket marks move right by 96.
            if (1 < count)
            {
                UISprite RaidBg = obj.transform.FindChild("RaidBg").GetComponent<UISprite>();
                UIRect rect = RaidBg.GetComponent<UIRect>();
                // The position is saved before SetRect and restored after it, so only the size
                // changes.
                UnityEngine.Vector3 vec = rect.transform.localPosition;
                rect.SetRect(0f, 0f, widthRaidBg + counter * fontSize, heightRaidBg);
                rect.transform.localPosition = vec;

                UILabel RaidMonsterLevelFont = obj.transform.FindChild("RaidMonsterLevelFont").GetComponent<UILabel>();
                UnityEngine.Vector3 vecL = LevelPosition;
                vecL.x = LevelPosition.x + (counter * fontSize);
                RaidMonsterLevelFont.transform.localPosition = vecL;

                GameObject RaidInfoMarkBgNormal = obj.transform.FindChild("RaidInfoMarkBgNormal").gameObject;
                GameObject RaidInfoMarkBgFull = obj.transform.FindChild("RaidInfoMarkBgFull").gameObject;
                UnityEngine.Vector3 vecT = TicketPosition;
                vecT.x = TicketPosition.x + (counter * fontSize);
                RaidInfoMarkBgNormal.transform.localPosition = vecT;
                // Both marks move together, so whichever one is shown below sits in the same
                // place.
                RaidInfoMarkBgFull.transform.localPosition = vecT;
            }

            UILabel RaidMonsterLevelFonttext = obj.transform.FindChild("RaidMonsterLevelFont").GetComponent<UILabel>();
            RaidMonsterLevelFonttext.text = "Lv." + Director.GameData.RaidData.BossLevel;
            
            // Exactly one mark is active: the full mark when IsFullAttack is true, otherwise the
            // normal mark.
            if (Director.GameData.RaidData.IsFullAttack)
            {//ｺﾝﾌﾟﾘﾄ表示
                GameObject landscapeNormal = obj.transform.FindChild("RaidInfoMarkBgNormal").gameObject;
                landscapeNormal.SetActive(false);

                GameObject landscapeFull = obj.transform.FindChild("RaidInfoMarkBgFull").gameObject;
                landscapeFull.SetActive(true);

                // On a first raid the visible mark's ticket label is overwritten with fixed text.
                // Otherwise the label keeps whatever text it already had.
                if (Director.GameData.RaidData.IsFirstRaid)
                {
                    UILabel uiLabel = landscapeFull.transform.FindChild("ticketNumFont").GetComponent<UILabel>();
                    uiLabel.text = "3枚";
                }
            }
            else
            {//通常表示
                GameObject landscapeNormal = obj.transform.FindChild("RaidInfoMarkBgNormal").gameObject;
                landscapeNormal.SetActive(true);

                GameObject landscapeFull = obj.transform.FindChild("RaidInfoMarkBgFull").gameObject;
                landscapeFull.SetActive(false);

                if (Director.GameData.RaidData.IsFirstRaid)
                {
                    UILabel uiLabel = landscapeNormal.transform.FindChild("ticketNumFont").GetComponent<UILabel>();
                    uiLabel.text = "0枚";
                }
            }
        }

    }
}
