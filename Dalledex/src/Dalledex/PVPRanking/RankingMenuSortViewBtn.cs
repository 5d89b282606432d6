/*
 * Toggles the ranking list between all players and friends. Each press flips SelectOrderFlag in
 * the shared RankingMenuData, changes the button icon to match, marks the list for update and, if
 * a list is already loaded, refetches it from position 0.
 */
using UnityEngine;

namespace Dalledex.PVPRanking
{
	public class RankingMenuSortViewBtn : MonoBehaviour {

		RankingMenuData _rankingmenuData;
		GameObject LodingInfo;
		GameObject obj;
		UISprite BtnIcn;

		[SerializeField] string _seName;
		
		private SceneRankingMenu sce;

		// Use this for initialization
		void Awake () {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

			GameObject panel = GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = panel.transform.FindChild("NowLoadingPlate").gameObject;

			obj = gameObject;
			// The icon sprite is the child named BtnSort.
			BtnIcn = obj.transform.FindChild("BtnSort").GetComponent<UISprite>();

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
			
			EventDelegate.Add(scAnim.onFinished, HomeBtnClick);
		}
		
		public void HomeBtnClick(){

			_rankingmenuData.SetMaskDisp(false);

			//SE
			_rankingmenuData.SePlay(_seName);
			
			// True means friends are shown now, so this switches back to all players and shows the
			// all-rank icon.
			if(_rankingmenuData.SelectOrderFlag){
				ChangeBtnICN("btn_allrank");
				
				_rankingmenuData.SelectOrderFlag = false;
				_rankingmenuData.RankingListUpdateFlag = true;
				// A fetch happens only when a list already exists; otherwise only the flag and
				// icon change.
				if(0 < _rankingmenuData.RankingList.Count){
					sce.SetLoadActive();
					_rankingmenuData.OnServerRankingListConnector_();
				}
			}
			else{
				ChangeBtnICN("btn_friendrank");
				
				_rankingmenuData.SelectOrderFlag = true;
				_rankingmenuData.RankingListUpdateFlag = true;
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

			// SetRect also moves the rect, so the original local position is put back.
			Vector3 pos = rect.transform.localPosition;
			rect.SetRect(0.0f,0.0f,atlas.width,atlas.height);
			rect.transform.localPosition = pos;
		}
	}
}
