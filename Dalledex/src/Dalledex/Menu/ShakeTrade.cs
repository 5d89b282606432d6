/*
 * Trade panel where the player picks a monster to offer. Picking one activates ShakeTradeSet,
 * passes the monster to it and hides this panel. Back returns to ShakeTop, and home forwards to
 * ShakeTop.onHomeButton. Each enable shows the gem shop button again.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeTrade : MonoBehaviour 
	{
	
		[SerializeField] GameObject ShakeTopObj;
		[SerializeField] GameObject ShakeTradeSetObj;
		
		[SerializeField] SceneShakeMenu shakeMenu;		// Fix: ジェム購入ボタンの表示修正
		[SerializeField] ShakeMenuData shakeMenuData;		// Fix: SE再生用
		
		[SerializeField] GameObject ShakeGachaDirectObj;
		[SerializeField] ShakeRenrarexDirectCreate shakeGachaDirectCreate;
		
		ShakeTradeSet shakeTradeSet;	
		
		// Use this for initialization
		void Awake () 
		{
			shakeTradeSet = ShakeTradeSetObj.GetComponent<ShakeTradeSet>();
		}
		
		// Use this for initialization
		void Start () 
		{
			shakeTradeSet = ShakeTradeSetObj.GetComponent<ShakeTradeSet>();
		}
	
		void OnEnable()
		{
			shakeMenu.setGemShopBtnEnabled(true);		// Fix: ホームに戻すとガチャくじボタンが消えるのを修正
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
		
		public void onBackButton()
		{
			shakeMenuData.SePlay("se_button_decide");		// Fix: SE再生
			ShakeTopObj.SetActive(true);
			this.gameObject.SetActive(false);
		}
		
		public void onHomeButton()
		{
			shakeMenuData.SePlay("se_button_decide");		// Fix: SE再生
			ShakeTop tSet = ShakeTopObj.GetComponent<ShakeTop>();
			tSet.onHomeButton();
		}
		
		public void SetTradeMyCharactor(Dalledex.Model.Monster _monster)
		{
			shakeMenuData.SePlay("se_button_decide");		// Fix: SE再生
			// The target object is activated before it receives the monster, so its component has
			// woken before SetTradeMyCharactor runs on it.
			ShakeTradeSetObj.SetActive(true);
			shakeTradeSet.SetTradeMyCharactor(_monster);
			
			this.gameObject.SetActive(false);
		}
		
	}
}
