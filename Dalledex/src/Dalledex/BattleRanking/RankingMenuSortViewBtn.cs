/*
 * Button that switches the ranking between friend and all-player search. After the shared tween,
 * the handler flips RankingMenuData.SelectOrderFlag and swaps the button sprite to match the new
 * mode. If a list is already loaded, it shows the loading display, starts a full reload from
 * offset 0 and clears the TitleUpDate and NaviTitleUpDate flags.
 */
using UnityEngine;

namespace Dalledex
{
    namespace BattleRanking
    {
        public class RankingMenuSortViewBtn : MonoBehaviour
        {
            private RankingMenuData _rankingmenuData;
            private UILocalize loc;

            private GameObject obj;
            private UISprite BtnIcn;
            [SerializeField]
            private string _seName;

            private SceneRankingMenu sce;
            private void Awake()
            {
                _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

                obj = gameObject;

                BtnIcn = obj.transform.FindChild("BtnSort").GetComponent<UISprite>();

                sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();

                // The starting sprite matches SelectOrderFlag's default of true, which is the
                // friend search.
                ChangeBtnICN("btn_friendrank");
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
                _TweenScale.PlayForward();
                EventDelegate.Add(_TweenScale.onFinished, HomeBtnClick);
            }

            public void HomeBtnClick()
            {
                _rankingmenuData.SetMaskDisp(false);
                _rankingmenuData.SePlay(_seName);
                // Friend search (true) switches to all-player search with the "btn_allrank"
                // sprite, and the reverse click restores "btn_friendrank".
                if (_rankingmenuData.SelectOrderFlag == true)
                {
                    ChangeBtnICN("btn_allrank");
                    _rankingmenuData.SelectOrderFlag = false;
                    _rankingmenuData.RankingListUpdateFlag = true;

                    // Without loaded rows only the flag and sprite change; the next ranking
                    // request uses the new search type.
                    if (0 < _rankingmenuData.RankingList.Count)
                    {
                        sce.SetLoadActive();
                        _rankingmenuData.OnServerRankingListConnector_();
                        _rankingmenuData.TitleUpDate = false;
                        _rankingmenuData.NaviTitleUpDate = false;
                    }
                }
                else
                {
                    ChangeBtnICN("btn_friendrank");
                    _rankingmenuData.SelectOrderFlag = true;
                    _rankingmenuData.RankingListUpdateFlag = true;

                    if (0 < _rankingmenuData.RankingList.Count)
                    {
                        sce.SetLoadActive();
                        _rankingmenuData.OnServerRankingListConnector_();
                        _rankingmenuData.TitleUpDate = false;
                        _rankingmenuData.NaviTitleUpDate = false;
                    }
                }
            }

            /// <summary>
            /// Sets the sprite, then resizes the widget to that sprite's width and height in the
            /// atlas. The local position is saved before SetRect and put back afterwards, so only
            /// the size changes.
            /// </summary>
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
