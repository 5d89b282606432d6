/*
 * Button that switches the ranking between its two range types. Each click plays the shared tween.
 * When the tween finishes, the handler flips RankingMenuData.PositionOrderFlag, swaps which of
 * _First and _Self is shown, raises RankingListUpdateFlag and clears LiveUpdateFlag. If a list is
 * already loaded, it also shows the loading display and asks for a full reload from offset 0,
 * where the new flag selects range Free or Self.
 */
using UnityEngine;

namespace Dalledex
{
    namespace BattleRanking
    {
        public class RankingMenuSortPotisionBtn : MonoBehaviour
        {
            private RankingMenuData _rankingmenuData;

            private GameObject obj;
            private UISprite BtnIcn;
            private GameObject LodingInfo;
            [SerializeField]
            private string _seName;

            /// <summary>
            /// _First is shown while PositionOrderFlag is false (range Self), and _Self while it is
            /// true (range Free).
            /// </summary>
            [SerializeField]
            public GameObject _First;
            [SerializeField]
            public GameObject _Self;

            private SceneRankingMenu sce;
            private void Awake()
            {
                _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

                obj = gameObject;

                GameObject Loding = GameObject.Find("NowLoadingPanel").gameObject;
                LodingInfo = Loding.transform.FindChild("NowLoadingPlate").gameObject;

                // Looked up once on wake and reused to show the loading display, which
                // StateRankingList_ hides on success.
                sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
            }

            private void Start()
            {
            }

            private void Update()
            {
            }

            public void BtnClickAnim()
            {
                TweenScale _TweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
                _TweenScale.ResetToBeginning();
                _TweenScale.Play();
                EventDelegate.Add(_TweenScale.onFinished, HomeBtnClick);
            }

            public void HomeBtnClick()
            {
                // The mask raised by SetBtnClickAnime is lowered first, before the flag change
                // starts any request.
                _rankingmenuData.SetMaskDisp(false);
                _rankingmenuData.SePlay(_seName);
                if (_rankingmenuData.PositionOrderFlag == true)
                {
                    _First.SetActive(true);
                    _Self.SetActive(false);
                    _rankingmenuData.PositionOrderFlag = false;
                    _rankingmenuData.RankingListUpdateFlag = true;
                    _rankingmenuData.LiveUpdateFlag = false;

                    // Reloads only when RankingList has rows. With an empty list only the flags
                    // and icons change, and the next ranking request picks up the new range type.
                    if (0 < _rankingmenuData.RankingList.Count)
                    {
                        sce.SetLoadActive();
                        _rankingmenuData.OnServerRankingListConnector_();
                    }
                }
                else
                {
                    _First.SetActive(false);
                    _Self.SetActive(true);
                    _rankingmenuData.PositionOrderFlag = true;
                    _rankingmenuData.RankingListUpdateFlag = true;
                    _rankingmenuData.LiveUpdateFlag = false;

                    if (0 < _rankingmenuData.RankingList.Count)
                    {
                        sce.SetLoadActive();
                        _rankingmenuData.OnServerRankingListConnector_();
                    }
                }
            }

            private void ChangeBtnICN(string Name)
            {
                BtnIcn.spriteName = Name;

                UISpriteData _atlasSprite = BtnIcn.GetAtlasSprite();
                UIRect _UIRect = BtnIcn.GetComponent<UIRect>();

                Vector3 _TransformWork = _UIRect.transform.localPosition;
                _UIRect.SetRect(
                    0f,
                    0f,
                    _atlasSprite.width,
                    _atlasSprite.height);
                _UIRect.transform.localPosition = _TransformWork;
            }

        }
    }
}
