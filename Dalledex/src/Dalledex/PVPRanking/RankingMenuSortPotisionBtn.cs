/*
 * Toggles whether the ranking list uses the Free or Self position range. Each press flips
 * PositionOrderFlag in the shared RankingMenuData, swaps which of the _First and _Self markers is
 * visible, and marks the list for update. It then refetches from position 0, but only if a list
 * has already been loaded.
 */
using UnityEngine;

namespace Dalledex.PVPRanking
{
	public class RankingMenuSortPotisionBtn : MonoBehaviour {
		
		RankingMenuData _rankingmenuData;
		GameObject obj;
		UISprite BtnIcn;

		GameObject LodingInfo;

		[SerializeField] string _seName;
		
		//順位Objが入るもの
		[SerializeField] public GameObject _First;
		[SerializeField] public GameObject _Self;
		
		private SceneRankingMenu sce;
		
		// Use this for initialization
		void Awake () {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			obj = gameObject;

			GameObject panel = GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = panel.transform.FindChild("NowLoadingPlate").gameObject;

			sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
		}
		
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void BtnClickAnim(){
			TweenScale scAnim = _rankingmenuData.SetBtnClickAnime(this.gameObject);
			scAnim.ResetToBeginning();
			scAnim.Play();
			
			// The toggle runs when the press tween ends.
			EventDelegate.Add(scAnim.onFinished, HomeBtnClick);
		}
		
		public void HomeBtnClick(){

			_rankingmenuData.SetMaskDisp(false);

			//SE
			_rankingmenuData.SePlay(_seName);
			
			// True means Free is in use now; switching to false makes the next request use the
			// Self range.
			if(_rankingmenuData.PositionOrderFlag){
				_First.SetActive(true);
				_Self.SetActive(false);
				_rankingmenuData.PositionOrderFlag = false;
				_rankingmenuData.RankingListUpdateFlag = true;
				_rankingmenuData.LiveUpdateFlag = false;
				// With an empty list nothing is fetched, and only the flags change.
				if(0 < _rankingmenuData.RankingList.Count){
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			}
			else{
				_First.SetActive(false);
				_Self.SetActive(true);
				_rankingmenuData.PositionOrderFlag = true;
				_rankingmenuData.RankingListUpdateFlag = true;
				_rankingmenuData.LiveUpdateFlag = false;
				if(0 < _rankingmenuData.RankingList.Count){
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			}
		}

		/// <summary>
		/// Sets the sprite and resizes its rect to the atlas sprite's size.
		/// </summary>
		void ChangeBtnICN(string Name){
			BtnIcn.spriteName = Name;

			//UISpriteを更新するとき、そのままではcolliderのサイズが変更されない。
			//BoxColliderのリサイズ
			UISpriteData atlas = BtnIcn.GetAtlasSprite();
			UIRect rect = BtnIcn.GetComponent<UIRect>();
			
			// The local position is saved and restored around SetRect, so only the size changes.
			Vector3 pos = rect.transform.localPosition;
			rect.SetRect(0.0f,0.0f,atlas.width,atlas.height);
			rect.transform.localPosition = pos;


		}
	}
}
