/*
 * Shows one bingo card whose look follows its world x position. Each frame, unless a click is in
 * progress, _StateMain turns the distance from x = 0 into a factor between 0 and 1 that scales and
 * brightens the Card child, scales the BingoPlate child and decides whether the card can be
 * clicked. A click plays a bounce tween, and when it ends BingoCardClick copies the card's area
 * and rate values into BingoMenuData and requests the detail list.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Bingoカード共通
    /// </summary>
    public class BingoCard : MonoBehaviour
    {
        /// <summary>
        /// Card scale runs from BINGO_MIN_SCALE at the edge of the band to BINGO_MIN_SCALE +
        /// BINGO_Parcent_SCALE (1.25) at its centre.
        /// </summary>
        private const float BINGO_MIN_SCALE = 1.0f; // 最小スケール
        private const float BINGO_Parcent_SCALE = 0.25f;    // スケール値(％)

        [SerializeField]
        private string _seName;

        private BingoMenuData _bingomenuData;

        private bool selectcard = false;

        public UILabel[] m_label_bingo_achieve;
        public UILabel m_label_areaName;
        public int[] bingoAchieve;

        int _easy = 0;
        int _normal = 0;
        int _hard = 0;
        string _areaName;

        public string _areaID;

        public int bingo_card_type;

        public int Easy
        {
            set { _easy = value; }
            get { return _easy; }
        }

        public int Normal
        {
            set { _normal = value; }
            get { return _normal; }
        }

        public int Hard
        {
            set { _hard = value; }
            get { return _hard; }
        }

        public string AreaName
        {
            set { _areaName = value; }
            get { return _areaName; }
        }

        public string AreaID
        {
            set { _areaID = value; }
            get { return _areaID; }
        }

        // Use this for initialization
        void Start()
        {
            _bingomenuData = GameObject.Find(@"BingoMenuData").GetComponent<BingoMenuData>();
            // Easy, Normal and Hard must be set before Start runs; bingoAchieve needs at least
            // three elements, and m_label_bingo_achieve needs at least as many labels as
            // bingoAchieve has entries, or the indexers throw.
            bingoAchieve[0] = Easy;
            bingoAchieve[1] = Normal;
            bingoAchieve[2] = Hard;
            m_label_areaName.text = AreaName;

            SetBingoAchieve(bingoAchieve);
        }

        /// <summary>
        /// True from a click until BingoCardClick, so Update stops recomputing scale while the
        /// click tween runs.
        /// </summary>
        private bool sel = false;

        void OnClick()
        {
            // selectcard reflects the latest _StateMain pass, so only a card inside the centre
            // band reacts to a click.
            if (selectcard)
            {
                sel = true;

                TweenScale tweenScale = SetBtnClickAnime(this.gameObject);
                tweenScale.ResetToBeginning();
                tweenScale.Play();

                EventDelegate.Add(tweenScale.onFinished, BingoCardClick);
            }
        }

        private float AREA_SPACE = 0.5f;

        /// <summary>
        /// Tweens obj over 0.3 s from 0.9 to this card's current localScale with BounceIn, and
        /// shows the mask, which BingoCardClick hides again.
        /// </summary>
        public TweenScale SetBtnClickAnime(GameObject obj)
        {
            TweenScale tweenScale = TweenScale.Begin(obj, 0.3f, this.transform.localScale);
            tweenScale.from = new Vector3(0.9f, 0.9f, 1.0f);
            tweenScale.method = UITweener.Method.BounceIn;

            _bingomenuData.SetMaskDisp(true);

            return tweenScale;
        }

        public void BingoCardClick()
        {
            _bingomenuData.SetMaskDisp(false);
            _bingomenuData.SePlay(_seName);

            sel = false;
            _bingomenuData.BingoCardType = bingo_card_type;
            _bingomenuData.BingoAreaNeme = AreaName;
            _bingomenuData.BingoCardAreaID = AreaID;
            _bingomenuData.AchievementRateEasy = Easy;
            _bingomenuData.AchievementRateNormal = Normal;
            _bingomenuData.AchievementRateHard = Hard;

            _bingomenuData.GetBingoDetailList_();
        }

        void OnEnable()
        {
            _StateMain();
        }

        void SetBingoAchieve(int[] _par)
        {
            for (int i = 0; i < _par.Length; i++)
            {
                m_label_bingo_achieve[i].text = _par[i].ToString() + "%";

                // Exactly 100 turns the label yellow; other values leave the label colour
                // unchanged.
                if (_par[i] == 100)
                {
                    m_label_bingo_achieve[i].color = new Color(1, 1, 0);
                }

            }
        }


        void Update()
        {
            if (this.transform.lossyScale == this.transform.lossyScale)
            {
                if (sel)
                {
                    return;
                }
                else
                {
                    _StateMain();
                }
            }

        }

        void _StateMain()
        {
            float _parcent = 0;
            if (this.transform.position.x <= AREA_SPACE && this.transform.position.x >= -AREA_SPACE)
            {
                // Example: x = 0.2 gives (0.5 − 0.2) / 0.5 = 0.6, and x = 0 gives 1. At x = ±0.5
                // the factor is 0 while the card is still selectable, and outside the band the
                // factor stays 0.
                _parcent = (AREA_SPACE - Mathf.Abs(this.transform.position.x)) / (AREA_SPACE);
                selectcard = true;
            }
            else
            {
                selectcard = false;
            }
            UpdateBigoScale(_parcent);
            UpdatePanelScale(_parcent);

        }

        void UpdateBigoScale(float _parcent)
        {
            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            var _gameObjct1 = _gameObjct.transform.Find("Card");
            var _card = _gameObjct1.gameObject;
            float _scale = 0;
            // A factor of 0.6 gives 0.25 × 0.6 + 1 = 1.15.
            _scale = BINGO_Parcent_SCALE * _parcent + BINGO_MIN_SCALE;
            _card.transform.localScale = new Vector3(_scale, _scale, _scale);
            
            UISprite _UIcard = this.transform.FindChild("Card").GetComponent<UISprite>();
            // Grey level is 1 − 0.5(1 − p): 0.5 at or outside the band edge and 1 at the centre,
            // with alpha kept at 1. For p = 0.6 it is 0.8.
            float _alphacard = 0.5f*(1-_parcent);
            _alphacard = 1 - _alphacard;
            _UIcard.color = new Color(_alphacard, _alphacard, _alphacard, 1.0f);


        }

        void UpdatePanelScale(float _parcent)
        {
            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            var _gameObjct1 = _gameObjct.transform.Find("BingoPlate");
            var _panel = _gameObjct1.gameObject;
            // The plate scales with the factor directly, so it is at zero scale outside the band
            // and full size only at x = 0.
            _panel.transform.localScale = new Vector3(_parcent, _parcent, _parcent);

        }

    }
}
