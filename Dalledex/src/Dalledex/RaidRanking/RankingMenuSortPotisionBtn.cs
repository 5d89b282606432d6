/*
 * Toggles the ranking between the Free and Self range modes. After the tap animation, the handler
 * swaps which of _First and _Self is active and flips PositionOrderFlag on RankingMenuData. It
 * then raises RankingListUpdateFlag, clears LiveUpdateFlag and reloads the list through
 * OnServerRankingListConnector_. That request uses the Free range while the flag is true and the
 * Self range while it is false.
 */
using UnityEngine;
using Dalledex.RaidRanking;

namespace Dalledex.RaidRanking
{
	public class RankingMenuSortPotisionBtn : MonoBehaviour
	{
		private RankingMenuData _rankingmenuData;
		
		private GameObject obj;
		private UISprite BtnIcn;
		private GameObject LodingInfo;
		
		[SerializeField] private string _seName;
		[SerializeField] public GameObject _First;
		[SerializeField] public GameObject _Self;
		
		private SceneRankingMenu sce;
		
		/// <summary>
		/// Finds RankingMenuData, the NowLoadingPanel and the RankingMenu scene by object name;
		/// each must exist when this button wakes.
		/// </summary>
		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			obj = gameObject;

			GameObject NowLoadPanel = GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = NowLoadPanel.transform.FindChild( "NowLoadingPlate" ).gameObject;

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
			// A true flag becomes false, which activates _First and makes the next request use the
			// Self range. A false flag becomes true, which activates _Self and switches back to
			// the Free range.
			if(_rankingmenuData.PositionOrderFlag) {
				_First.SetActive(true);
				_Self.SetActive(false);
				_rankingmenuData.PositionOrderFlag = false;
				_rankingmenuData.RankingListUpdateFlag = true;
				_rankingmenuData.LiveUpdateFlag = false;
				// The reload is skipped while no page is present and a request is still loading, so
				// a tap during the initial load doesn't start a second request.
				if(0 < _rankingmenuData.RankingList.Count || _rankingmenuData.ServerLoaded) {
					// Shows the loading display. StateRankingList_ turns it off when the request
					// succeeds.
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			} else {
				_First.SetActive(false);
				_Self.SetActive(true);
				_rankingmenuData.PositionOrderFlag = true;
				_rankingmenuData.RankingListUpdateFlag = true;
				_rankingmenuData.LiveUpdateFlag = false;
				if(0 < _rankingmenuData.RankingList.Count || _rankingmenuData.ServerLoaded) {
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			}
		}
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
