/*
 * Shows either the power-up button or the reason it is unavailable, re-evaluated only on frames
 * where MonsterBoxData.EnterBtnUpdateFlag is set. The checks run in order: no selected materials,
 * fewer than two owned monsters, then not enough coin or zero coin when player data exists. The
 * first check that holds hides the button and navigator and shows a localized message with a
 * warning icon. If none holds, the button is shown, the warnings are hidden and the navigator is
 * started from the bundle cache.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Menu
{
	public class PowerUpEnterBtn : MonoBehaviour {

		[SerializeField]
		private GameObject _naviBase;		/** ナビゲーターの元 */ 
		
		private MonsterBoxData _monsterData;		/** 選択モンス情報 */

		/// <summary>
		/// Navigator position and draw offset passed to SetNaviIconStart when the button is
		/// enabled.
		/// </summary>
		private Vector3 _naviIconPos = new Vector3(-150.0f, -234.0f, 0.0f);		/** ナビゲーター座標 */
		private int _naviIconDrawOfs = 15;	/** ナビゲーターの描画座標 */
		/// <summary>
		/// Per-character shift used to place the warning icon to the left of the message.
		/// </summary>
		private float _mojiOfsX = -12.0f;

		// Use this for initialization
		void Start ()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(_monsterData != null)
			{
				if(_monsterData.EnterBtnUpdateFlag == true)
				{
					// Cleared before acting, so each time the flag is raised the panel refreshes
					// once.
					_monsterData.EnterBtnUpdateFlag = false;

					if(_monsterData.SelectMonsters.Count <= 0)
					{
						if(_naviBase != null)
						{
							_naviBase.SetActive(false);
						}
						transform.FindChild("PowerUpBtn").gameObject.SetActive(false);
						transform.FindChild("NotPowerUpIcon").gameObject.SetActive(true);

						GameObject go;
						Vector3 pos;
						UILocalize local = null;
						go = transform.FindChild("NotMatFont").gameObject;
						go.SetActive(true);
						local = go.GetComponent<UILocalize>();
						local.key = "MO_46";
						local.value = GameData.GetLocalizedText(local.key, string.Empty);

						UILabel label = go.GetComponent<UILabel>();

						go = transform.FindChild("ExclamationIcon").gameObject;
						go.SetActive(true);
						pos = go.transform.localPosition;
						// Icon x = (text length + 2) * -12 + label x; e.g. a 10-character message
						// puts the icon 144 units left of the label.
						pos.x = (label.text.Length + 2) * _mojiOfsX + label.transform.localPosition.x;
						go.transform.localPosition = pos;
					}else
					if(Director.GameData.Monsters.Count < 2)
					{
						if(_naviBase != null)
						{
							_naviBase.SetActive(false);
						}
						transform.FindChild("PowerUpBtn").gameObject.SetActive(false);
						transform.FindChild("NotPowerUpIcon").gameObject.SetActive(true);

						GameObject go;
						Vector3 pos;
						UILocalize local = null;
						go = transform.FindChild("NotMatFont").gameObject;
						go.SetActive(true);
						local = go.GetComponent<UILocalize>();
						local.key = "MO_78";
						local.value = GameData.GetLocalizedText(local.key, string.Empty);

						UILabel label = go.GetComponent<UILabel>();

						go = transform.FindChild("ExclamationIcon").gameObject;
						go.SetActive(true);
						pos = go.transform.localPosition;
						pos.x = (label.text.Length + 2) * _mojiOfsX + label.transform.localPosition.x;
						go.transform.localPosition = pos;
					}else
					{
						bool NotCoin = false;
						
						// With no player data the coin check is skipped and the button is enabled.
						if(UniqueComponent<gv>.Instance.My != null)
						{
							// Zero coin blocks the button even when the needed amount is 0.
							if(_monsterData.NeedCoinNum > UniqueComponent<gv>.Instance.My.Coin ||
							   UniqueComponent<gv>.Instance.My.Coin == 0)
							{
								if(_naviBase != null)
								{
									_naviBase.SetActive(false);
								}
								transform.FindChild("PowerUpBtn").gameObject.SetActive(false);
								transform.FindChild("NotPowerUpIcon").gameObject.SetActive(true);

								GameObject go;
								Vector3 pos;
								UILocalize local = null;
								go = transform.FindChild("NotMatFont").gameObject;
								go.SetActive(true);
								local = go.GetComponent<UILocalize>();
								local.key = "MO_77";
								local.value = GameData.GetLocalizedText(local.key, string.Empty);
	
								UILabel label = go.GetComponent<UILabel>();
	
								go = transform.FindChild("ExclamationIcon").gameObject;
								go.SetActive(true);
								pos = go.transform.localPosition;
								pos.x = (label.text.Length + 2) * _mojiOfsX + label.transform.localPosition.x;
								go.transform.localPosition = pos;
	
								NotCoin = true;
							}
						}

						if(NotCoin == false)
						{
							transform.FindChild("PowerUpBtn").gameObject.SetActive(true);
							transform.FindChild("NotPowerUpIcon").gameObject.SetActive(false);
							transform.FindChild("NotMatFont").gameObject.SetActive(false);
							transform.FindChild("ExclamationIcon").gameObject.SetActive(false);

							if(_naviBase != null)
							{
								_naviBase.SetActive(true);

								NaviIconCreate create = _naviBase.GetComponent<NaviIconCreate>();
								create.SetNaviIconStart(_monsterData.MonsterBundle.GetCache(), 
						        	                    _naviIconPos, 
								                    	_naviIconDrawOfs);
							}
						}
					}
				}
			}
		}
	}
}
