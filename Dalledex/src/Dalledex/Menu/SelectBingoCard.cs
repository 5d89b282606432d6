/*
 * Bingo card summary showing an area name and three completion percentages. The Easy, Normal and
 * Hard properties and AreaName must be set before Start runs. Start copies them into bingoAchieve,
 * writes the localized area name with its newlines removed, and fills the percentage labels.
 * Update slides the card left each frame until its x position is -260 or less.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class SelectBingoCard : MonoBehaviour
    {
        #region publicメンバ変数

        // ラベル 
        public UILabel[] m_label_bingo_achieve;
        /// <summary>
        /// Receives the localized area name with line breaks removed.
        /// </summary>
        public UILabel m_label_areaName;

        // ビンゴ達成率
        public int[] bingoAchieve;

        #endregion

        #region privateメンバ変数

        /// <summary>
        /// Achievement values copied into bingoAchieve slots 0, 1 and 2 in Start.
        /// </summary>
        private int _easy;
        private int _normal;
        private int _hard;
        private string _areaName;
        private Vector3 localPos;

        #endregion

        #region 外部参照用変数

        public int Easy
        {
            get { return _easy; }
            set { _easy = value; }
        }

        public int Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        public int Hard
        {
            get { return _hard; }
            set { _hard = value; }
        }

        public string AreaName
        {
            get { return _areaName; }
            set { _areaName = value; }
        }

        #endregion

        //------------------------------------------------------------------------
        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {

        }

        //------------------------------------------------------------------------
        // Use this for initialization
        /// <summary>
        /// 開始
        /// </summary>
        void Start()
        {
            // ビンゴデータ取得
            bingoAchieve[0] = Easy;
            // bingoAchieve needs at least three slots, and m_label_bingo_achieve needs at least as
            // many labels as bingoAchieve has entries.
            bingoAchieve[1] = Normal;
            bingoAchieve[2] = Hard;

            // Looks up AreaName as a localization key with an empty default.
            string _getareaname = GameData.GetLocalizedText(AreaName, string.Empty);

            // 改行文字排除
            _getareaname = _getareaname.Replace("\n", string.Empty);

            // エリア名をラベルに設置
            m_label_areaName.text = _getareaname;

            // ビンゴラベルに割合記入
            SetBingoAchieve(bingoAchieve);

            GameObject parent = this.gameObject;
            GameObject trans = parent.transform.Find("Card").gameObject;
            // Enlarges the Card child to 1.25 times its scale.
            trans.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);

        }

        //------------------------------------------------------------------------
        // Update is called once per frame
        /// <summary>
        /// 更新
        /// </summary>
        
        void Update()
        {
            // Moves 18 units per frame while x is above -260. Starting at 0, x is -252 after 14
            // frames, so one more step gives -270, where movement stops.
            if (-260 < transform.localPosition.x)
            {
                transform.localPosition -= new Vector3(18.0f, 0, 0);
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// ビンゴ達成率をラベルにセットする
        /// </summary>
        /// <param name="_par">達成率配列</param>
        void SetBingoAchieve(int[] _par)
        {
            // Writes each value with a "%" suffix; only exactly 100 turns the label yellow (red 1,
            // green 1, blue 0).
            for (int i = 0; i < _par.Length; i++)
            {
                m_label_bingo_achieve[i].text = _par[i].ToString() + "%";

                if (_par[i] == 100)
                { 
                    m_label_bingo_achieve[i].color = new Color(1, 1, 0);
                }
            }
        }
    }
}
