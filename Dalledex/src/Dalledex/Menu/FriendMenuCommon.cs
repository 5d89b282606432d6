/*
 * Shared helpers for the friend menu screens: RefreshRequestList and RefreshList empty a list grid
 * found by name and have its GenerateFriendRequestList component build the cells again. IconChange
 * points a sprite at a monster's icon, and IconSetColor gives a button a single colour in every
 * state. FriendDetailInGame reaches this component through the FriendMenuData object.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendMenuCommon : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;
        /// <summary>
        /// Holds whichever grid generator was used last; both refresh methods overwrite it.
        /// </summary>
        private GenerateFriendRequestList _requestlistgrid;

//--------------------------------------------------------------------------------
// 共通
//--------------------------------------------------------------------------------
        private void Awake()
        {
            // Set in Awake, before any other script's Start could call into this component.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        /// <summary>
        /// フレンド申請一覧更新
        /// </summary>
        public void RefreshRequestList()
        {
            GameObject parent = GameObject.Find("FriendRequestListGrid");
            Transform children = parent.transform;
            // Children are destroyed from the last index down; the count comes from
            // the grid itself, so every existing cell is removed.
            for (int i = children.childCount; i > 0; i--)
            {
                // Each call to GetChild(i-1) takes the current last child, so the index stays
                // valid even if a destroyed child leaves the parent at once.
                NGUITools.Destroy(children.GetChild(i-1).gameObject);
            }
            _requestlistgrid = GameObject.Find("FriendRequestListGrid").GetComponent<GenerateFriendRequestList>();
            // New cells are built only after every old child has been queued for destruction.
            _requestlistgrid.CreateCell();
        }

        /// <summary>
        /// フレンド一覧更新
        /// </summary>
        public void RefreshList()
        {
            GameObject parent = GameObject.Find("FriendListInGameGrid");
            Transform children = parent.transform;
            // This list grid is also cleared by its own child count.
            for (int i = children.childCount; i > 0; i--)
            {
                NGUITools.Destroy(children.GetChild(i - 1).gameObject);
            }

            // The in-game list grid is expected to carry the same GenerateFriendRequestList
            // generator as the request grid.
            _requestlistgrid = GameObject.Find("FriendListInGameGrid").GetComponent<GenerateFriendRequestList>();
            _requestlistgrid.CreateCell();

        }

//--------------------------------------------------------------------------------
// 各種パーツ変更
//--------------------------------------------------------------------------------

        public void IconChange(string modelID, GameObject icon)
        {
            //--------------------------------------------------------------------------------
            // モンスターのアイコン変更
            //--------------------------------------------------------------------------------

            UISprite targetSprite = icon.GetComponent<UISprite>();


            // If no atlas is found for the model, the sprite keeps the atlas it already had.
            GameObject monsterIconAtlasObj = GameHelper.GetMonsetrIconAtlas(modelID); 

            if (monsterIconAtlasObj != null)
            {
                targetSprite.atlas = monsterIconAtlasObj.GetComponent<UIAtlas>();
            }

            // The sprite name is set only when an atlas is present, whether it is new or the one
            // kept from before.
            if (targetSprite.atlas != null)
            {
                targetSprite.spriteName = GameHelper.GenerateMonsterIconName(modelID, true);
            }
        }

        public void IconSetColor(GameObject obj, Color color)
        {
            UIButtonColor buttonColor = obj.GetComponent<UIButtonColor>();
            if (buttonColor != null)
            buttonColor.defaultColor = buttonColor.hover = buttonColor.pressed = color;

            TweenColor tweenColor = obj.GetComponent<TweenColor>();
            if (tweenColor != null)
            tweenColor.to = tweenColor.from = color;

            UISprite sprite = obj.GetComponent<UISprite>();
            UIWidget widget = sprite.GetComponent<UIWidget>();
            // The widget colour is applied last; the object must carry a UISprite for this step.
            widget.color = color;
            
        }
    }
}
