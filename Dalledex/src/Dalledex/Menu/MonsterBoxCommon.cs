/*
 * Sets up the small overlay images and labels on one monster icon in a box list: the portrait
 * sprite, left and right badges, the lock mark, the tap-skill mark, a level or sort-stat readout,
 * and the highlight colour. It also spawns a monster model for a detail view. Each public method
 * works on one GameObject and one Model.Monster, and some also read a MonsterBoxData. Overloads
 * that take x, y and depth place the object at a fixed offset from (x, y) before setting its
 * sprite. Overloads without them only change the sprite, text or visibility and keep the object's
 * current position.
 */
#region

using Dalledex.Engine;
using UnityEngine;

#endregion

namespace Dalledex.Menu
{
    /// <summary>
    ///     モンスターボックス共通クラス
    /// </summary>
    public class MonsterBoxCommon : MonoBehaviour
    {
        /// <summary>
        /// Sprite names for the right-hand badge, indexed by a skill-up count. Index 0 is empty
        /// because callers only index when the count is above zero, so 2 gives "icon_powerup_2".
        /// Index 5 holds the favourite mark.
        /// </summary>
        private string[] right_icon_name = { "", "icon_powerup_1", "icon_powerup_2", "icon_powerup_3", "icon_powerup_4", "icon_fav" };
        /// <summary>
        /// Tap-skill sprite names indexed by the parsed tap skill id. For example, id "3" selects
        /// "icon_tap_3". Index 0 is empty.
        /// </summary>
        private string[] _tapSkillName = { "", "icon_tap_1", "icon_tap_2", "icon_tap_3", "icon_tap_4", "icon_tap_5", "icon_tap_6", "icon_tap_7", "icon_tap_8", "icon_tap_9" };
        /// <summary>
        /// Rarity sprite names indexed by Monster.Rarity. Rarities 6 through 9 all map to
        /// "icon_rarity6", so anything above 6 reuses the top star image.
        /// </summary>
        private string[] _iconStarName = { "", "icon_rarity1", "icon_rarity2", "icon_rarity3", "icon_rarity4", "icon_rarity5", "icon_rarity6" ,"icon_rarity6" ,"icon_rarity6" ,"icon_rarity6"};

        /// <summary>
        /// 絵柄表示用
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconSetSprite(GameObject icon, Model.Monster monster, float x, float y, int depth)
        {
            // The position is read, edited and written back as a whole because Unity returns
            // localPosition as a copy. Changing a field on the property directly would not move
            // the object.
            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x;
            pos.y = y;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得

            var uisprite = icon.GetComponent<UISprite>();

            // The atlas is replaced only when one is found for this model id. Otherwise the sprite
            // keeps whatever atlas it already had.
            var obj = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
            if (obj != null)
            {
                uisprite.atlas = obj.GetComponent<UIAtlas>();
            }

            // The sprite name is set only when some atlas is present, which may be an older one
            // kept from earlier. With no atlas at all, the previous sprite name stays.
            if (uisprite.atlas != null)
            {
                uisprite.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
            }
            var uiButton = icon.GetComponent<UIButton>();
            if (uiButton != null)
            {
                // The button's normal sprite is copied from the new name so the button's normal
                // state shows the same image as the sprite.
                uiButton.normalSprite = uisprite.spriteName;
            }
        }

        /// <summary>
        /// Same atlas and sprite steps as the positioned overload, but the icon is left where it
        /// is.
        /// </summary>
        public void MonsterIconSetSprite(GameObject icon, Model.Monster monster)
        {
            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();

            var obj = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
            if (obj != null){
                uisprite.atlas = obj.GetComponent<UIAtlas>();
            }

            if (uisprite.atlas != null){
                uisprite.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
            }
            var uiButton = icon.GetComponent<UIButton>();
            if (uiButton != null){
                uiButton.normalSprite = uisprite.spriteName;
            }
        }

        /// <summary>
        /// Left badge for the power-up screen, placed 28 units left of and 28 units above (x, y).
        /// When PowerUpUseMonster is false, the "icon_deck" badge is shown. When it is true, the
        /// badge is hidden unless the monster is new, in which case "icon_new" is shown.
        /// </summary>
        public void MonsterIconLeftSetSprite(MonsterBoxData data, GameObject icon, Model.Monster monster, float x, float y, int depth)
        {
            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x - 28.0f;
            pos.y = y + 28.0f;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();
            uisprite.depth = depth;
            if (data.PowerUpUseMonster(monster.Id) == false)
            {
                icon.SetActive(true);
                uisprite.spriteName = "icon_deck";
            }
            else
            {
                // The badge is hidden first and turned back on only in the new-monster branch, so
                // a true result with IsNew false leaves it hidden with the "icon_deck" name
                // already set.
                icon.SetActive(false);
                if (monster.IsNew)
                {
                    uisprite.spriteName = "icon_new";
                    icon.SetActive(true);
                }
                else
                {
                    uisprite.spriteName = "icon_deck";
                }
            }
        }

        /// <summary>
        /// 左側絵柄表示用
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconLeftSetSprite(MonsterBoxData data, GameObject icon, Model.Monster monster, float x, float y, int depth, int party)
        {
            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x - 28.0f;
            pos.y = y + 28.0f;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();
            uisprite.depth = depth;
            if (data.PartyUseMonster(monster.Id, party) == false)
            {
                icon.SetActive(true);
                uisprite.spriteName = "icon_deck";
            }
            else
            {
                icon.SetActive(false);
                if (monster.IsNew)
                {
                    uisprite.spriteName = "icon_new";
                    icon.SetActive(true);
                }
                else
                {
                    uisprite.spriteName = "icon_deck";
                }
            }
        }

        /// <summary>
        /// 左側絵柄表示用　NGUIレベビから呼ぶとき
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconLeftSetSprite(MonsterBoxData data, GameObject icon, Model.Monster monster)
        {
            // Only toggles visibility using the power-up check. It does not set a sprite name,
            // position or depth, and it does not look at IsNew.
            if (data.PowerUpUseMonster(monster.Id) == false)
            {
                icon.SetActive(true);
            }
            else
            {
                icon.SetActive(false);
            }
        }

        /// <summary>
        /// Visibility-only version of the party check. It shows the icon when PartyUseMonster
        /// returns false.
        /// </summary>
        public void MonsterIconLeftSetSprite(MonsterBoxData data, GameObject icon, Model.Monster monster, int party)
        {
            if (data.PartyUseMonster(monster.Id, party) == false)
            {
                icon.SetActive(true);
            }
            else
            {
                icon.SetActive(false);
            }
        }

        /// <summary>
        /// 右側絵柄表示用
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconRightSetSprite(GameObject icon, Model.Monster monster, float x, float y, int depth)
        {
            // The count is used directly as an index into right_icon_name. For example, 3 selects
            // "icon_powerup_3".
            var count = monster.SkillUpCount;

            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x + 30.0f;
            pos.y = y + 30.0f;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();
            uisprite.depth = depth;

            // A count of zero or less hides the badge and leaves its sprite name unchanged.
            if (count > 0L)
            {
                icon.SetActive(true);
                uisprite.spriteName = right_icon_name[count];
            }
            else
            {
                icon.SetActive(false);
            }
        }

        /// <summary>
        /// 右側絵柄表示用 NGUIレベビから呼ぶとき
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconRightSetSprite(GameObject icon, Model.Monster monster)
        {
            // Same count rule as the positioned overload, without moving the icon or changing its
            // depth.
            var count = monster.SkillUpCount;

            if (count > 0L)
            {
                icon.SetActive(true);
                //Nguiのスプライトコンポーネント取得
                var uisprite = icon.GetComponent<UISprite>();
                // The sprite component is fetched only in the visible branch, since a hidden badge
                // needs no sprite name.
                uisprite.spriteName = right_icon_name[count];

            }
            else
            {
                icon.SetActive(false);
            }
        }
        //monster.SkillUpCountが取りにくい場合等から呼ぶ
        public void MonsterIconRightSetSprite(GameObject icon, int count)
        {
            // Used when only a raw count is available rather than a Monster.
            if (count > 0L)
            {
                // Counts above 4 are capped, so 7 shows "icon_powerup_4". This overload therefore
                // never reaches the favourite entry at index 5.
                if (count > 4)
                {
                    count = 4;
                }
                icon.SetActive(true);
                //Nguiのスプライトコンポーネント取得
                var uisprite = icon.GetComponent<UISprite>();
                uisprite.spriteName = right_icon_name[count];

            }
            else
            {
                icon.SetActive(false);
            }
        }
        //ロックする/しないを表示する
        public void MonsterIconLockedSetSprite(GameObject icon, Model.Monster monster)
        {
            // The lock mark's visibility follows Monster.Locked directly.
            icon.SetActive(monster.Locked);
        }


        /// <summary>
        /// Fills the stat area under an icon according to the current sort mode. icon is a sprite
        /// such as the Lv mark, rarity stars or a type tag. icon2 holds a child named
        /// "NguiNumberPrefab" whose NguiSimpleNumber draws digits. Sort modes not listed below
        /// leave both objects as they were.
        /// </summary>
        public void MonsterIconLevelSet(MonsterBoxData data, GameObject icon, GameObject icon2, Model.Monster monster, float x, float y, int depth)
        {
            // NguiNumberPrefabのNguiSimpleNumberコンポーネント取得
            var sn = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();

            // GetSortFlagId is cast straight to SORT_MODE, so the mode is chosen by its numeric
            // value.
            switch ((MonsterBoxData.SORT_MODE)(data.GetSortFlagId()))
            {
                //取得日時、レベル、属性の場合はレベルを表示する
                case MonsterBoxData.SORT_MODE.GET:
                case MonsterBoxData.SORT_MODE.LEVEL:
                case MonsterBoxData.SORT_MODE.ELEMENT:
                    icon.SetActive(true);
                    // Below the cap, the level is drawn as "Lv" plus digits. At or above MaxLevel,
                    // a single wider "lvmax" sprite is used and the number object is hidden.
                    if (monster.Level < monster.MaxLevel)
                    {
                        uisprite.spriteName = "icon_lv";
                        uisprite.width = 35;

                        // Two digits are reserved for the level.
                        sn.Digits = 2;
                        sn.Color = new Color(1.0f, 1.0f, 1.0f);
                        sn.Value = (int)monster.Level;
                        // UpdateNum runs before NumEndPos is read, so the end position reflects
                        // the newly set value.
                        sn.UpdateNum();

                        var endPos = sn.NumEndPos;
                        //ローカル座標からワールド座標に変換
                        //NguiSimpleNumberのx座標はログを見る限り最末の数値のx座標が返しされる
                        //ここでLvのスプライトと結合したかったのでローカル->ワールド座標に変換して"icon"オブジェ#クトのx座標にあわせている
                        //(実機で座標がずれるかもしれません・少なくとも僕のMacbook上ではピッタリ止まりました)
                        endPos.x += icon2.transform.localPosition.x;

                        // The Lv sprite is placed from the digits' end position plus icon2's own x
                        // offset, minus 17. For example, an end x of 10 and an icon2 x of 40 put
                        // the sprite at x 33, always at y -39.
                        icon.transform.localPosition = new Vector3(endPos.x - 17.0f, -39.0f, 1.0f);
                        icon2.SetActive(true);
                    }
                    else
                    {
                        uisprite.spriteName = "icon_lvmax";
                        uisprite.width = 60;
                        // The max-level sprite is 60 wide and sits at a fixed x of 16.
                        icon.transform.localPosition = new Vector3(16.0f, -39.0f, 1.0f);
                        icon2.SetActive(false);
                    }
                    break;

                //コストの場合はコストを表示する
                case MonsterBoxData.SORT_MODE.COST:
                    // In cost mode the sprite icon is hidden and only the number is shown, with
                    // three digits reserved.
                    icon.SetActive(false);
                    icon2.SetActive(true);

                    sn.Digits = 3;
                    sn.Color = new Color(1.0f, 1.0f, 1.0f);
                    sn.Value = (int)monster.Cost;
                    break;
                //攻撃力の合計
                case MonsterBoxData.SORT_MODE.ATK:
                    icon.SetActive(false);
                    icon2.SetActive(true);

                    // Attack is shown as base plus addition, cast to int, with six digits reserved
                    // and a reddish tint.
                    sn.Digits = 6;
                    sn.Color = new Color(1.0f, 0.4f, 0.4f);
                    sn.Value = (int)(monster.Attack + monster.AttackAddition);
                    break;
                //体力の合計
                case MonsterBoxData.SORT_MODE.HP:
                    icon.SetActive(false);
                    icon2.SetActive(true);

                    // HP is shown as base plus addition, cast to int, with six digits reserved and
                    // a green tint.
                    sn.Digits = 6;
                    sn.Color = new Color(0.6f, 1.0f, 0.0f);
                    sn.Value = (int)(monster.Hp + monster.HpAddition);
                    break;
                // Rarity mode shows only the star sprite. The number object is hidden.
                case MonsterBoxData.SORT_MODE.RARE:
                    icon.SetActive(true);
                    icon2.SetActive(false);
                    // The rarity value indexes _iconStarName, so rarity 2 selects "icon_rarity2".
                    uisprite.spriteName = _iconStarName[(int)monster.Rarity];
                    //Nguiのウィジット取得
                    var uiwidget = uisprite.GetComponent<UIWidget>();
                    if (uiwidget != null)
                    {
                        // widthとかheightを変更したいんだけれどもdepthをリセットしてしまうので
                        // その為にスプライトのデータから取得
                        var data2 = uisprite.atlas.GetSprite(uisprite.spriteName);
                        // The widget is resized to the sprite's own width and height as stored in
                        // the atlas, so the stars keep their native size.
                        uiwidget.width = data2.width;
                        uiwidget.height = data2.height;

                        // The stars are centred on x 50. uiwidget.width / 2 is integer division,
                        // so a width of 61 gives 50 - 30 = 20.
                        icon.transform.localPosition = new Vector3((50.0f - uiwidget.width / 2), -39.0f, 1.0f);
                    }

                    break;
                // Type mode hides the number. Type values outside 1 to 10 leave the sprite icon's
                // visibility and sprite unchanged.
                case MonsterBoxData.SORT_MODE.TYPE:
                    icon2.SetActive(false);
                    gv.MonsterType type = monster.Type;
                    if ((long)type >= 1L &&
                        (long)type <= 10L)
                    {
                        //Atk = 1,
                        //Hp = 2,
                        //Combo = 3,
                        //Chain = 4,
                        //Shield = 5,
                        //Support = 6,
                        //Step = 7,
                        //Charm = 8,
                        //Reflect = 9,
                        //Other = 10,
                        switch ((int)type - 1)
                        {
                            // The switch uses type minus one, so case 0 is type 1 (Atk). For
                            // example, type 4 (Chain) lands in case 3.
                            case 0:
                                icon.SetActive(true);
                                uisprite.spriteName = "icon_type_atk";
                                // Each type tag gets its own width and x position so tags of
                                // different lengths line up at y -39.
                                uisprite.width = 44;
                                icon.transform.localPosition = new Vector3(23.0f, -39.0f, 1.0f);
                                break;
                            case 1:
                                icon.SetActive(true);
                                uisprite.spriteName = "icon_type_hp";
                                uisprite.width = 41;
                                icon.transform.localPosition = new Vector3(25.0f, -39.0f, 1.0f);
                                break;
                            case 2:
                                icon.SetActive(true);
                                uisprite.spriteName = "icon_type_combo";
                                uisprite.width = 59;
                                icon.transform.localPosition = new Vector3(16.0f, -39.0f, 1.0f);
                                break;
                            case 3:
                                icon.SetActive(true);
                                uisprite.spriteName = "icon_type_chain";
                                uisprite.width = 68;
                                icon.transform.localPosition = new Vector3(14.0f, -39.0f, 1.0f);
                                break;
                            // Types 5 through 10 share the "icon_type_sp" tag, width 46, at x 21.
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                icon.SetActive(true);
                                uisprite.spriteName = "icon_type_sp";
                                uisprite.width = 46;
                                icon.transform.localPosition = new Vector3(21.0f, -39.0f, 1.0f);
                                break;
                         }
                    }
                    break;
            }
        }

        /// <summary>
        /// モンスターのレベル表示
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconLevelSet(GameObject icon, Model.Monster monster, float x, float y, int depth)
        {
            // The label is placed 44 units right of and 38 units below (x, y).
            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x + 44.0f;
            pos.y = y - 38.0f;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得
            var uilabel = icon.GetComponent<UILabel>();
            uilabel.depth = depth;
            if (monster.Level < monster.MaxLevel)
            {
                // Below the cap, the label reads "Lv." and the level, so level 12 gives "Lv.12".
                uilabel.text = "Lv." + monster.Level.ToString();
            }
            else
            {
                // At or above MaxLevel, the text uses NGUI colour markup. [FFFF00] turns the text
                // yellow and [-] ends the colour.
                uilabel.text = "[FFFF00]Lv.最大[-]";
            }
        }

        /// <summary>
        /// モンスターのレベル表示 NGUIレベビから呼ぶとき
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconLevelSet(GameObject icon, GameObject icon2, Model.Monster monster, float x, float y, int depth)
        { }
        public void MonsterIconLevelSet(MonsterBoxData data, GameObject icon, Model.Monster monster)
        { }
        /// <summary>
        /// モンスターのレベル表示 NGUIレベビから呼ぶとき
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="monster"></param>
        public void MonsterIconLevelSet(GameObject icon, Model.Monster monster)
        {
            //Nguiのスプライトコンポーネント取得
            var uilabel = icon.GetComponent<UILabel>();
            // Same text rules as the positioned label overload, without moving the label or
            // changing its depth.
            if (monster.Level < monster.MaxLevel)
            {
                uilabel.text = "Lv." + monster.Level.ToString();
            }
            else
            {
                uilabel.text = "[FFFF00]Lv.最大[-]";
            }

        }
        /// <summary>
        /// Same Lv-sprite-and-number layout as the level branch of the sort-mode overload. It does
        /// not set the digit count or colour, and it does not depend on any sort mode.
        /// </summary>
        public void MonsterIconLevelSet(GameObject icon, GameObject icon2, Model.Monster monster)
        {
            // NguiNumberPrefabのNguiSimpleNumberコンポーネント取得
            var sn = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();

            if (monster.Level < monster.MaxLevel)
            {
                uisprite.spriteName = "icon_lv";
                uisprite.width = 35;
                sn.Value = (int)monster.Level;
                // The number is refreshed before NumEndPos is read, so the position matches the
                // new value.
                sn.UpdateNum();

                var uiwidget = sn.NumEndPos;
                //ローカル座標からワールド座標に変換
                //NguiSimpleNumberのx座標はログを見る限り最末の数値のx座標が返しされる
                //ここでLvのスプライトと結合したかったのでローカル->ワールド座標に変換して"icon"オブジェ#クトのx座標にあわせている
                //(実機で座標がずれるかもしれません・少なくとも僕のMacbook上ではピッタリ止まりました)
                uiwidget.x += icon2.transform.localPosition.x;

                // The Lv sprite goes 17 units left of the digits' end x, after adding icon2's
                // local x, at y -39.
                icon.transform.localPosition = new Vector3(uiwidget.x - 17.0f, -39.0f, 1.0f);
                icon2.SetActive(true);
            }
            else
            {
                uisprite.spriteName = "icon_lvmax";
                uisprite.width = 60;
                icon.transform.localPosition = new Vector3(16.0f, -39.0f, 1.0f);
                icon2.SetActive(false);
            }
        }

        /// <summary>
        /// 選択されてないときのデフォルトの色等を設定
        /// </summary>
        /// <param name="obj"></param>
        public void MonsterIconSetDefault(GameObject obj)
        {
            // Hides the SelectBg and SelectNum children. FindChild returning null for a missing
            // child would fail at .gameObject.
            var to_obj = obj.transform.FindChild("SelectBg").gameObject;
            to_obj.SetActive(false);
            to_obj = obj.transform.FindChild("SelectNum").gameObject;
            to_obj.SetActive(false);

            var tween = obj.GetComponent<TweenColor>();
            var but = obj.GetComponent<UIButtonColor>();
            // The button colours for default, hover and pressed, and both ends of the colour
            // tween, are all set to white. This keeps later hover, press or tween updates from
            // bringing a tint back.
            but.defaultColor = but.hover = but.pressed  = tween.to = tween.from = new Color(1.0f, 1.0f, 1.0f);
            var uispr = obj.GetComponent<UISprite>();
            var uiwid = uispr.GetComponent<UIWidget>();
            // The widget colour is set as well, because changing the button and tween targets
            // alone does not recolour what is already drawn.
            uiwid.color = new Color(1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Same colour spread as MonsterIconSetDefault, but with a caller-chosen colour. The button
        /// and tween are each skipped when absent, and no child objects are touched.
        /// </summary>
        public void IconSetColor(GameObject obj, Color color)
        {
            var but = obj.GetComponent<UIButtonColor>();
            if (but != null)
            {
                but.defaultColor = but.hover = but.pressed  = color;
            }
            var tween = obj.GetComponent<TweenColor>();
            if (tween != null)
            {
                tween.to = tween.from = color;
            }
            var uispr = obj.GetComponent<UISprite>();
            var uiwid = uispr.GetComponent<UIWidget>();
            // The sprite's widget is always recoloured. The object must carry a UISprite.
            uiwid.color = color;
        }


        /// <summary>
        /// The lock mark is placed 30 units right of and 18 units above (x, y), just below the
        /// right badge's 30-unit offset, and shown only when Locked.
        /// </summary>
        public void MonsterIconLockedSetSprite(GameObject icon, Model.Monster monster, float x, float y, int depth)
        {
            Vector3 pos = icon.transform.localPosition;
            //初audage1リサイズ対応
            pos.x = x + 30.0f;
            pos.y = y + 18.0f;
            icon.transform.localPosition = pos;

            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();
            uisprite.depth = depth;

            if (monster.Locked)
            {
                icon.SetActive(true);
            }
            else
            {
                icon.SetActive(false);
            }
        }

        public void MonsterTapIconSetSprite(GameObject icon, Model.Monster monster)
        {
            //Nguiのスプライトコンポーネント取得
            var uisprite = icon.GetComponent<UISprite>();
            // TapSkillId is a string parsed with int.Parse. A non-numeric id throws
            // FormatException, and the parsed number indexes _tapSkillName directly.
            uisprite.spriteName = _tapSkillName[int.Parse(monster.TapSkillId)];
        }

        /// <summary>
        /// モンスター3D読み込み・表示用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="monster"></param>
        public void MonsterSetSprite(MonsterBoxData data, GameObject monster)
        {
            //情報テーブルに情報が登録されてなかったら表示しない
            if (monster != null)
            {
                // The copy is created first so every following setting applies to the new instance
                // rather than to the prefab.
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                // The copy is placed at a fixed local position. The z of -10 sets its depth along
                // the view axis.
                data.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10.0f);

                PLBtlUnit btl_unit = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                //ノックバックされない
                btl_unit.rigidbody2D.isKinematic = true;
                // After the physics body is made kinematic, the unit is flagged standalone,
                // SkillEnter is applied, and its scale is taken from data.MonsterScale.
                btl_unit.IsStandalone = true;
                btl_unit.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                btl_unit.Scale = data.MonsterScale;
            }
            else
            {
                // Clearing the reference means callers can tell that no model was created for this
                // monster.
                data.DetaileMonsterObj = null;
            }
        }
    }
}
