/*
 * Drives the shake-search result list for one of three flows (gacha, trade or friend), chosen once
 * in Awake from the GameObject's name. Each frame Update polls the BlueToothMessage component. It
 * rebuilds the result rows in the NGUI grid when the found count changes. When a connection or an
 * invitation flag appears, it opens the matching connect window and deactivates this list. Rows
 * are created from FriendBasepr and named by their index into foundList, so SetSelectFriend can
 * turn a tapped row back into that index. The back and home buttons stop the search and return to
 * the search screen or the top screen.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Menu
{
    public class ShakeGachaSearchList : MonoBehaviour
    {
        [SerializeField]
        private SceneShakeMenu shakeMenu;

        [SerializeField]
        private GameObject ShakeMenuDataObj;
        // 相手の情報が入っている
        [SerializeField]
        private GameObject BTMassageObj;


        [SerializeField]
        private GameObject ShakeTop;

        [SerializeField]
        private GameObject ShakeGacha;


        [SerializeField]
        private GameObject ShakeTradeSet;
        [SerializeField]
        private GameObject ShakeFriend;
        /// <summary>
        /// Taken from BTMassageObj in Awake. Its flags and found list are polled every frame, and
        /// this class also clears isConnectFriend on it.
        /// </summary>
        private BlueToothMessage BTMessage;
        private ShakeMenuData shakeMenuData;
        /// <summary>
        /// The flow this list serves. None means the object's name matched none of the three names,
        /// and every flow-specific branch below is skipped.
        /// </summary>
        private enum Controller
        {
            None = 0,
            Gacha = 1,
            Trade = 2,
            Friend = 3
        }

        [SerializeField]
        private GameObject ScrollBase;
        [SerializeField]
        private GameObject ScrollGrid;
        [SerializeField]
        private GameObject FriendBasepr;
        [SerializeField]
        private GameObject SearchFindNum;
        GameObject SelectFriend;
        [SerializeField]
        private GameObject ShakeGachaConnectWindow;
        [SerializeField]
        private GameObject ShakeTradeConnectWindow;
        [SerializeField]
        private GameObject ShakeFriendConnectWindow;
        /// <summary>
        /// Local latch, so ConnectFriend runs once when BTMessage.isConnect turns true. It is reset
        /// in OnEnable and by ConnectFriend when it hands off.
        /// </summary>
        bool isConnect = false; // つながった
        bool isPartnerSet = false;//相手データセット用
        /// <summary>
        /// The BTMessage.foundCount the grid was last built for. It starts at 0, so a count of zero
        /// on the first call builds nothing.
        /// </summary>
        int foundCount = 0;
        bool resetReposition = false;


        List<GameObject> CharList = new List<GameObject>();

        Controller controller = Controller.None;

        void Awake()
        {
            BTMessage = BTMassageObj.GetComponent<BlueToothMessage>();



            // The exact GameObject name selects the flow; any other name leaves controller at
            // None.
            if (this.gameObject.name.Equals("ShakeGachaSearchList")) controller = Controller.Gacha;
            else if (this.gameObject.name.Equals("ShakeTradeSearchList")) controller = Controller.Trade;
            else if (this.gameObject.name.Equals("ShakeFriendSearchList")) controller = Controller.Friend;

            shakeMenuData = ShakeMenuDataObj.GetComponent<ShakeMenuData>();
        }
        void Start()
        {
            SetCharList();
        }
        void OnEnable()
        {
            // Turns off the gem shop button each time the list opens. It also clears the latch, so
            // a connection that is already active when the list reopens is handled again.
            shakeMenu.setGemShopBtnEnabled(false);
            isConnect = false;
        }
        void Update()
        {
            // Reacts only on the first frame the shared flag is seen true. ConnectFriend then acts
            // only if isConnectFriend is also set.
            if (!isConnect && BTMessage.isConnect)
            {
                isConnect = true;
                ConnectFriend();
            }


            // Called every frame; SetCharList skips the rebuild unless the found count changed.
            SetCharList();

            // An incoming invitation for this flow opens its connect window and hides this list.
            // The invite flag is not cleared here.
            if (controller == Controller.Gacha)
            {
                if (this.BTMessage.isInviteGacha == true)
                {
                    this.ShakeGachaConnectWindow.SetActive(true);

                    this.gameObject.SetActive(false);
                }
            }
            else if (controller == Controller.Trade)
            {
                if (this.BTMessage.isInviteTrade == true)
                {

                    ShakeTradeConnectWindow.SetActive(true);

                    this.gameObject.SetActive(false);
                }
            }
            else if (controller == Controller.Friend)
            {
                if (this.BTMessage.isInviteFriend == true)
                {
                    this.ShakeFriendConnectWindow.SetActive(true);

                    this.gameObject.SetActive(false);
                }
            }

        }
        void LateUpdate()
        {
            // SetCharList hides the grid while it deletes and recreates rows. Turning it back on
            // here, after every Update of the frame, shows the rebuilt list.
            if (!ScrollGrid.activeSelf) ScrollGrid.SetActive(true);
        }
        // list化
        void SetCharList()
        {
            // The label shows foundList.Count, while the rebuild is triggered by
            // BTMessage.foundCount; the two values are read separately.
            int foundNum = BTMessage.foundList.Count;

            // Countが同じ場合は更新しない
            if (BTMessage.foundCount != foundCount)
            {
                // Example: foundCount moves from 2 to 3 and foundList holds three entries. The old
                // rows are destroyed, and rows named "0", "1" and "2" are created.
                ScrollGrid.SetActive(false);
                foundCount = BTMessage.foundCount;
                // 検索結果を消す
                foreach (Transform t in ScrollGrid.transform)
                {
                    // Destroy is deferred to the end of the frame, so the old rows stay under the
                    // grid until then. Hiding the grid above keeps them out of view.
                    Destroy(t.gameObject);
                }

                CharList.Clear();

                SearchFindNum.GetComponent<UILabel>().text = "" + foundNum;

                for (int i = 0; i < foundNum; ++i)
                {
                    GameObject instance = (GameObject)Instantiate(FriendBasepr, Vector3.zero, Quaternion.identity);		// インスタンス化
                    instance.GetComponent<ShakeSelectFriend>().SetParent(gameObject);
                    instance.transform.parent = ScrollGrid.transform;

                    instance.transform.localScale = Vector3.one;
                    // The index name links a row back to foundList; SetSelectFriend parses it to
                    // pick the partner.
                    instance.name = "" + i;
                    shakeMenu.setCharData(instance, BTMessage.foundList[i]);
                }

                // Asks UIGrid to lay out the new children on its next update.
                ScrollGrid.GetComponent<UIGrid>().repositionNow = true;
            }
        }
        public void CharListSetActive()
        {
            foreach (GameObject list in CharList)
            {
                list.SetActive(true);
            }
        }

        /// <summary>
        /// Remembers the tapped row and sends the gacha connect request for the foundList index
        /// stored in the row's name, so a row named "2" requests entry 2. A name that is not an
        /// integer makes int.Parse throw.
        /// </summary>
        public void SetSelectFriend(GameObject friendObject)
        {
            SelectFriend = friendObject;

            BTMessage.SendConnectRequestGacha(int.Parse(friendObject.name));
        }

        /// <summary>
        /// Acts only when the shared isConnectFriend flag is set. It clears that flag and the local
        /// latch, loads the partner data for BTMessage.connectNo, passes the same number to this
        /// flow's connect window and hides this list. With controller None, the flags are cleared
        /// but nothing is shown.
        /// </summary>
        public void ConnectFriend()
        {
            if (BTMessage.isConnectFriend)
            {
                BTMessage.isConnectFriend = false;
                isConnect = false;

                if (controller == Controller.Gacha)
                {
                    // The window is activated before setConnectNo is called on it, and the list
                    // deactivates itself last.
                    this.ShakeGachaConnectWindow.SetActive(true);

                    BTMessage.SetPartnerData(BTMessage.connectNo);

                    this.ShakeGachaConnectWindow.GetComponent<ShakeGachaConnectWindow>().setConnectNo(BTMessage.connectNo);

                    this.gameObject.SetActive(false);
                }
                else if (controller == Controller.Trade)
                {
                    ShakeTradeConnectWindow.SetActive(true);

                    BTMessage.SetPartnerData(BTMessage.connectNo);

                    ShakeTradeConnectWindow.GetComponent<ShakeTradeConnect>().setConnectNo(BTMessage.connectNo);

                    this.gameObject.SetActive(false);
                }

                else if (controller == Controller.Friend)
                {
                    this.ShakeFriendConnectWindow.SetActive(true);

                    BTMessage.SetPartnerData(BTMessage.connectNo);

                    this.ShakeFriendConnectWindow.GetComponent<ShakeFriendConnectWindow>().setConnectNo(BTMessage.connectNo);

                    this.gameObject.SetActive(false);

                }
            }
        }

        #region シェイク自由化実装まで文字が出ていたので入れておきます
        /// <summary>
        /// Stops the search, records the shake time and returns to this flow's search screen
        /// through its BackFromList, then hides this list.
        /// </summary>
        public void onBackButton()
        {
            shakeMenuData.SePlay ("se_button_decide");
            Director.GameData.ShakeData.SetLastShakeTime();
            // 検索終了を送る
            BTMessage.SendStopSearch();

            BTMessage.isConnectFriend = false;

            // The waiting coroutine runs on shakeMenu because this object is deactivated at the
            // end of this method, and Unity stops coroutines on inactive objects.
            shakeMenu.StartCoroutine(shakeMenu.searchStopWaiting());

            // 検索画面を出す
            if (controller == Controller.Gacha)
            {
                this.ShakeGacha.SetActive(true);
                ShakeGacha shakeGacha = this.ShakeGacha.GetComponent<ShakeGacha>();
                shakeGacha.BackFromList();
            }
            else if (controller == Controller.Trade)
            {
                this.ShakeTradeSet.SetActive(true);
                ShakeTradeSet shakeTradeSet = this.ShakeTradeSet.GetComponent<ShakeTradeSet>();
                shakeTradeSet.BackFromList();
            }
            else if (controller == Controller.Friend)
            {
                this.ShakeFriend.SetActive(true);
                ShakeFriend shakeFriend = this.ShakeFriend.GetComponent<ShakeFriend>();
                shakeFriend.BackFromList();

            }

            this.gameObject.SetActive(false);
        }


        /// <summary>
        /// Stops the search through shakeMenu.btm and marks the gacha screen as not searching,
        /// whatever the flow. ShakeTop.onHomeButton handles the return to the top screen; this list
        /// is not deactivated here.
        /// </summary>
        public void onHomeButton()
        {
            shakeMenuData.SePlay ("se_button_decide");
            Director.GameData.ShakeData.SetLastShakeTime();

            // TOP画面へ戻る
            shakeMenu.btm.SendStopSearch();

            ShakeGacha shakeGacha = this.ShakeGacha.GetComponent<ShakeGacha>();
            shakeGacha.isSearch = false;
            ShakeTop shakeTop = this.ShakeTop.GetComponent<ShakeTop>();
            shakeTop.onHomeButton();
        }
        #endregion
    }
}
