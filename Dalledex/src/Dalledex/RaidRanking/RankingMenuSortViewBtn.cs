/*
 * Toggles the ranking between all players and friends. After the tap animation, the handler flips
 * SelectOrderFlag, which the ranking request maps to RankingSearchType.All when false and Friend
 * when true. It also swaps the BtnSort icon, raises RankingListUpdateFlag and reloads the list
 * from the first page.
 */
using UnityEngine;
using Dalledex.RaidRanking;

namespace Dalledex.RaidRanking
{
	public class RankingMenuSortViewBtn : MonoBehaviour
	{
		private RankingMenuData _rankingmenuData;
		
		private GameObject LodingInfo;
		
		private GameObject obj;
		private UISprite BtnIcn;
		[SerializeField] private string _seName;
		
		private SceneRankingMenu sce;
		
		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			
			GameObject NowLoadPanel = GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = NowLoadPanel.transform.FindChild( "NowLoadingPlate" ).gameObject;
			
			obj = gameObject;
			// The button needs a child named BtnSort that carries a UISprite; the icon swaps are
			// applied to it.
			BtnIcn = obj.transform.FindChild("BtnSort").GetComponent<UISprite>();
			
			sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
		}
		
		// Use this for initialization
		private void Start () {
		}
		
		// Update is called once per frame
		private void Update () {
		}
		
		public void BtnClickAnim() {
			TweenScale tween = _rankingmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			EventDelegate.Add(tween.onFinished,HomeBtnClick);
		}
		
		public void HomeBtnClick() {
			_rankingmenuData.SetMaskDisp(false);
			_rankingmenuData.SePlay(_seName);
			// Switching back to All shows the btn_allrank icon; switching to Friend shows
			// btn_friendrank.
			if(_rankingmenuData.SelectOrderFlag) {
				ChangeBtnICN("btn_allrank");
				_rankingmenuData.SelectOrderFlag = false;
				_rankingmenuData.RankingListUpdateFlag = true;
				// Reloads when a page is already present or no request is loading. This avoids
				// overlapping the initial load.
				if(0 < _rankingmenuData.RankingList.Count || _rankingmenuData.ServerLoaded) {
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			} else {
				ChangeBtnICN("btn_friendrank");
				_rankingmenuData.SelectOrderFlag = true;
				_rankingmenuData.RankingListUpdateFlag = true;
				if(0 < _rankingmenuData.RankingList.Count || _rankingmenuData.ServerLoaded) {
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			}
		}
		/// <summary>
		/// Sets the sprite and resizes its rect to the atlas sprite's width and height. The saved
		/// localPosition is restored after SetRect so that only the size changes.
		/// </summary>
		private void ChangeBtnICN(string Name) {
			BtnIcn.spriteName = Name;
			UISpriteData sprite = BtnIcn.GetAtlasSprite();
			UIRect rect = BtnIcn.GetComponent<UIRect>();
			Vector3 pos = rect.transform.localPosition;
			
			rect.SetRect(0.0f,0.0f,sprite.width,sprite.height);
			rect.transform.localPosition = pos;
		}
	}
}
