/*
 * Closes the bingo info window with a press effect. BtnClickAnim restarts a scale tween obtained
 * from the shared RaidMenuData. When the tween finishes, CloseDetail hides the mask, plays the
 * configured sound and asks the current scene's menu to hide the window.
 */
using UnityEngine;

namespace Dalledex.Raid{
	public class RaidBingoCloseBtn : MonoBehaviour {

		private RaidMenuData _raidmenuData;

		[SerializeField] private string	_seName;

		// Use this for initialization
		void Start () {
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Update is called once per frame
		void Update () {
		
		}

        /// <summary>
        /// ボタンを押した時の演出
        /// </summary>
		public void BtnClickAnim()
		{
			TweenScale	ts		= _raidmenuData.SetBtnClickAnime(gameObject);
			
			ts.ResetToBeginning();
			ts.Play();
			// ResetToBeginning and Play restart the tween from its start on each press, and
			// CloseDetail is registered on the tween's finish list so closing waits for the
			// effect.
			EventDelegate.Add(ts.onFinished,CloseDetail);
		}

        /// <summary>
        /// 詳細クローズ処理
        /// </summary>
        public void CloseDetail()
        {
            _raidmenuData.SetMaskDisp(false);
            _raidmenuData.SePlay(_seName);
            // レイドメニュー呼び出し
            if (Application.loadedLevelName == "RaidMenu")
            {
                SceneRaidMenu component = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
                component.WarningDisp(false, "BingoInfoWindow", string.Empty);
            }
            // クエストメニュー呼び出し
            else if (Application.loadedLevelName == "QuestMenu")
            {
                QuestMenu component = GameObject.Find("QuestMenu").GetComponent<QuestMenu>();
                component.WarningDisp(false, "BingoInfoWindow", string.Empty);
            }
            // ホームメニュー呼び出し
            else if (Application.loadedLevelName == "HomeMenu")
            {
			    // HomeMenu is found on an object named "Scene" and takes the "Other/"-prefixed
			    // window path; in a scene other than these three, only the mask and sound take
			    // effect.
			    Dalledex.Menu.HomeMenu component = GameObject.Find("Scene").GetComponent<Dalledex.Menu.HomeMenu>();
			    component.WarningDisp(false, "Other/BingoInfoWindow", string.Empty);
            }
        }

	}
}
