/*
 * Fills a reward dialog with up to six rewards taken from a shared BingoGetData object, then
 * rebuilds its bingo line text through a GenerateBingoLineFontSSA child. Awake finds the data
 * object by name and caches this dialog's root. Update polls the data object's
 * RewardInfoUpdateFlag each frame and, when it is false, sets it back and runs InfoUpdate.
 * InfoUpdate uses _updateMode to pick one of six RewardNUpdate methods, where method N fills slots
 * 1 to N. Each slot reads one index from four parallel arrays (kind, icon id, name, info), and
 * kinds 1 to 3 send the icon id to ItemIconChange or IconChange, which swap the sprite's atlas and
 * sprite name.
 */
using Dalledex;
using Dalledex.Engine;
using Dalledex.Network;
using UnityEngine;

namespace Dalledex.BingoGet
{
//*****
//RewardInfoDlog
//****
    public class RewardInfoDlog : MonoBehaviour
    {

//*********************************************************
//Member
//*********************************************************
        private BingoGetData    _bingoGetData;
        /// <summary>
        /// Cached in Awake so the child lookups in the reward methods start from this dialog's
        /// root.
        /// </summary>
        private GameObject      obj;


        /// <summary>
        /// Number of reward slots to fill, 1 to 6, set per dialog in the inspector; any other value
        /// fills nothing and builds no font.
        /// </summary>
        [SerializeField]
        private int             _updateMode;

//*********************************************************
//Awake
//*********************************************************
        private void Awake () {         
            // Needs an active object named "BingoGetData" when this dialog wakes, because
            // GameObject.Find skips inactive objects and a null result makes GetComponent throw
            // here. The scene script looks up the same name, so both share one data instance, and
            // the flag and reward arrays set there are what this dialog reads.
            _bingoGetData   = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
            // obj is the same object as this.gameObject, which the RewardNUpdate methods use as
            // dlog, so the font child and the slot children are all searched from one root.
            obj             = this.gameObject;
        }

//*********************************************************
//Start
//*********************************************************
        private void Start () {
        }

//*********************************************************
//Update
//*********************************************************
        private void Update () {

            // The flag is a one-shot request shared through BingoGetData: this sets it back to
            // true so the dialog refills once per request, not every frame.
            if(!_bingoGetData.RewardInfoUpdateFlag){
                // Cleared before the refill runs, so if InfoUpdate throws on a missing child or a
                // short array, the flag is already true and the failing refill is not retried
                // every frame.
                _bingoGetData.RewardInfoUpdateFlag = true;

                // The refill happens in the same frame that the false flag is seen. With several
                // dialogs reading one BingoGetData, whichever Update runs first that frame takes
                // the request, and the others then see true.
                InfoUpdate();

            }
            
        }

        /// <summary>
        /// Picks how many slots to refresh from _updateMode and rebuilds the font once afterwards.
        /// For example, with _updateMode 3, Reward3Update writes GetReward1 to GetReward3 from
        /// array indices 0 to 2, and then Generate runs a single time.
        /// </summary>
        private void InfoUpdate(){

            // Looked up before the switch, so the child "GenerateBingoLineFontSSA" must exist even
            // when _updateMode is out of range.
            GenerateBingoLineFontSSA fontSSA = obj.transform.FindChild("GenerateBingoLineFontSSA").GetComponent<GenerateBingoLineFontSSA>();

            // Text and icons are filled first and the font is built after, so Generate sees the
            // new labels.
            switch(_updateMode){
                // Case N calls RewardNUpdate, which rewrites slots 1 to N only, so with mode 4 any
                // GetReward5 or GetReward6 child keeps its old icon and text.
                case 1:
                    Reward1Update();
                    // Generate sits inside each case and runs only after the slot method returns;
                    // if that method throws, the font is not rebuilt for this request.
                    fontSSA.Generate();
                    break;
                case 2:
                    Reward2Update();
                    fontSSA.Generate();
                    break;
                case 3:
                    Reward3Update();
                    fontSSA.Generate();
                    break;
                case 4:
                    Reward4Update();
                    fontSSA.Generate();
                    break;
                case 5:
                    Reward5Update();
                    fontSSA.Generate();
                    break; 
                // Mode 6 is the largest and needs six slot children and at least six entries in
                // each reward array.
                case 6:
                    Reward6Update();
                    fontSSA.Generate();
                    break; 
                // Modes 0, negative values and values above 6 fall here. No slot is touched and
                // Generate is skipped, so every label keeps the text it had before.
                default:
                    break;
            }
        }

//******
//報酬1を表示
//******
        private void Reward1Update(){
            // Same object as the cached obj; every slot lookup below starts from this dialog's
            // root.
            GameObject dlog = this.gameObject;
            // FindChild with a plain name checks direct children only, so "GetReward1" must sit
            // right under the dialog root; if it is absent, the null result throws on .gameObject.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            // Kind 0 leaves the icon as it is, 1 and 2 both use the item atlas, 3 the monster
            // atlas; other values also leave it unchanged. Name and info text are still set for
            // every kind.
            switch(_bingoGetData.GetRewardKind[0]){
                // Kind 0 is a no-op for the icon, so the slot keeps the sprite it already shows
                // while its name and info text are still replaced.
                case 0:
                    break;
                case 1:
                    // The slot object itself is passed as the icon target, so the UISprite must be
                    // on GetReward1 and not on one of its children.
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    // Kind 2 takes the same item branch as kind 1, and the icon id still comes
                    // from index 0 of GetRewardICN.
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    // Kind 3 sends the same array entry to the monster atlas lookup instead of the
                    // item one.
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            // Child names must match the slot number exactly, for example "GetReward1Font" and
            // "Reward1Font" under "GetReward1"; a missing child throws.
            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            // Read at index 0 like the kind and icon id, so the four reward arrays must stay
            // aligned: entry i in each of them describes one reward.
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            // The info label is a sibling of the name label under the same slot object and is
            // found by its own slot-numbered name.
            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

        }


//******
//報酬1と2を表示
//******
        private void Reward2Update(){
            // Same as Reward1Update plus slot 2. GetRewardKind, GetRewardICN, GetRewardName and
            // GetRewardInfo must each hold at least 2 entries or indexing throws.
            GameObject dlog = this.gameObject;
            // Slot 1 here repeats Reward1Update line for line, so a change to how one slot is
            // filled must be made in each of the six RewardNUpdate methods to keep the modes
            // consistent.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            switch(_bingoGetData.GetRewardKind[0]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

            // Slot n reads array index n-1, so "GetReward2" takes index 1.
            GameObject tweenObj2 = dlog.transform.FindChild("GetReward2").gameObject;

            // Slot 2 reads index 1. For GetRewardKind {1, 3}, slot 1 gets an item icon from
            // GetRewardICN[0] and slot 2 gets a monster icon from GetRewardICN[1].
            switch(_bingoGetData.GetRewardKind[1]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                default:
                    break;
            }

            // Label names carry the slot number too, so "GetReward2Font" is looked up under
            // "GetReward2", not under the dialog root.
            UILabel rewardName2Font = tweenObj2.transform.FindChild("GetReward2Font").GetComponent<UILabel>();
            rewardName2Font.text    = _bingoGetData.GetRewardName[1];

            // An info array shorter than 2 throws here after the slot 2 name label was already
            // set, which leaves the dialog partly updated.
            UILabel rewardInfo2Font  = tweenObj2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
            rewardInfo2Font.text     = _bingoGetData.GetRewardInfo[1];
        }

//******
//報酬1と2と3を表示
//******
        private void Reward3Update(){
            // Slots 1 to 3; the reward arrays need at least 3 entries.
            GameObject dlog = this.gameObject;
            // Slots 1 and 2 below match Reward2Update; only the third block is new.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            switch(_bingoGetData.GetRewardKind[0]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

           // The second slot is again found from the root, not from the first slot object.
           GameObject tweenObj2 = dlog.transform.FindChild("GetReward2").gameObject;

            switch(_bingoGetData.GetRewardKind[1]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                default:
                    break;
            }

            UILabel rewardName2Font = tweenObj2.transform.FindChild("GetReward2Font").GetComponent<UILabel>();
            rewardName2Font.text    = _bingoGetData.GetRewardName[1];

            UILabel rewardInfo2Font  = tweenObj2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
            rewardInfo2Font.text     = _bingoGetData.GetRewardInfo[1];

            // Found from dlog rather than from tweenObj2, so the slots are siblings under the
            // dialog root, not nested in each other.
            GameObject tweenObj3 = dlog.transform.FindChild("GetReward3").gameObject;

            // Index 2 serves slot 3. With GetRewardKind {0, 0, 3}, slots 1 and 2 keep their icons
            // and only slot 3 gets a monster icon from GetRewardICN[2].
            switch(_bingoGetData.GetRewardKind[2]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                default:
                    break;
            }

            UILabel rewardName3Font = tweenObj3.transform.FindChild("GetReward3Font").GetComponent<UILabel>();
            rewardName3Font.text    = _bingoGetData.GetRewardName[2];

            // Like every info label, this text is written whatever the kind, even when kind 0 left
            // the icon alone.
            UILabel rewardInfo3Font  = tweenObj3.transform.FindChild("Reward3Font").GetComponent<UILabel>();
            rewardInfo3Font.text     = _bingoGetData.GetRewardInfo[2];
        }

//******
//報酬1と2と3と4を表示
//******
        private void Reward4Update(){
            // Slots 1 to 4; the reward arrays need at least 4 entries.
            GameObject dlog = this.gameObject;
            // Slots 1 to 3 repeat Reward3Update; the fourth block further down is the only
            // addition.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            switch(_bingoGetData.GetRewardKind[0]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

           // The same "GetReward2" name is looked up in every mode from 2 upward.
           GameObject tweenObj2 = dlog.transform.FindChild("GetReward2").gameObject;

            switch(_bingoGetData.GetRewardKind[1]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                default:
                    break;
            }

            UILabel rewardName2Font = tweenObj2.transform.FindChild("GetReward2Font").GetComponent<UILabel>();
            rewardName2Font.text    = _bingoGetData.GetRewardName[1];

            UILabel rewardInfo2Font  = tweenObj2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
            rewardInfo2Font.text     = _bingoGetData.GetRewardInfo[1];

            // Third slot, reached in modes 3 to 6.
            GameObject tweenObj3 = dlog.transform.FindChild("GetReward3").gameObject;

            switch(_bingoGetData.GetRewardKind[2]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                default:
                    break;
            }

            UILabel rewardName3Font = tweenObj3.transform.FindChild("GetReward3Font").GetComponent<UILabel>();
            rewardName3Font.text    = _bingoGetData.GetRewardName[2];

            UILabel rewardInfo3Font  = tweenObj3.transform.FindChild("Reward3Font").GetComponent<UILabel>();
            rewardInfo3Font.text     = _bingoGetData.GetRewardInfo[2];

            // "GetReward4" must exist as a direct child whenever a dialog is set to mode 4, 5 or
            // 6.
            GameObject tweenObj4 = dlog.transform.FindChild("GetReward4").gameObject;

            // Index 3 serves slot 4; a kind outside 0 to 3 leaves this icon as it is, just as kind
            // 0 does.
            switch(_bingoGetData.GetRewardKind[3]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                default:
                    break;
            }

            // Name text from index 3, paired with the kind and icon id read just above.
            UILabel rewardName4Font = tweenObj4.transform.FindChild("GetReward4Font").GetComponent<UILabel>();
            rewardName4Font.text    = _bingoGetData.GetRewardName[3];

            // Within each slot the name label is written before the info label, so an exception on
            // the info lookup still leaves the new name showing.
            UILabel rewardInfo4Font  = tweenObj4.transform.FindChild("Reward4Font").GetComponent<UILabel>();
            rewardInfo4Font.text     = _bingoGetData.GetRewardInfo[3];
        }

//******
//報酬1と2と3と4と5を表示
//******
        private void Reward5Update(){
            // Slots 1 to 5; the reward arrays need at least 5 entries.
            GameObject dlog = this.gameObject;
            // Mode 5 runs five slot blocks, each with its own lookup, icon switch and two label
            // writes, in slot order 1 to 5.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            switch(_bingoGetData.GetRewardKind[0]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

           GameObject tweenObj2 = dlog.transform.FindChild("GetReward2").gameObject;

            switch(_bingoGetData.GetRewardKind[1]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                default:
                    break;
            }

            UILabel rewardName2Font = tweenObj2.transform.FindChild("GetReward2Font").GetComponent<UILabel>();
            rewardName2Font.text    = _bingoGetData.GetRewardName[1];

            UILabel rewardInfo2Font  = tweenObj2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
            rewardInfo2Font.text     = _bingoGetData.GetRewardInfo[1];

            GameObject tweenObj3 = dlog.transform.FindChild("GetReward3").gameObject;

            switch(_bingoGetData.GetRewardKind[2]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                default:
                    break;
            }

            UILabel rewardName3Font = tweenObj3.transform.FindChild("GetReward3Font").GetComponent<UILabel>();
            rewardName3Font.text    = _bingoGetData.GetRewardName[2];

            UILabel rewardInfo3Font  = tweenObj3.transform.FindChild("Reward3Font").GetComponent<UILabel>();
            rewardInfo3Font.text     = _bingoGetData.GetRewardInfo[2];

            GameObject tweenObj4 = dlog.transform.FindChild("GetReward4").gameObject;

            switch(_bingoGetData.GetRewardKind[3]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                default:
                    break;
            }

            UILabel rewardName4Font = tweenObj4.transform.FindChild("GetReward4Font").GetComponent<UILabel>();
            rewardName4Font.text    = _bingoGetData.GetRewardName[3];

            UILabel rewardInfo4Font  = tweenObj4.transform.FindChild("Reward4Font").GetComponent<UILabel>();
            rewardInfo4Font.text     = _bingoGetData.GetRewardInfo[3];

            // Fifth slot, reached only in modes 5 and 6.
            GameObject tweenObj5 = dlog.transform.FindChild("GetReward5").gameObject;

            // Index 4 serves slot 5; the kind decides only the icon, not whether the text below is
            // written.
            switch(_bingoGetData.GetRewardKind[4]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                default:
                    break;
            }

            // Name label for slot 5, from GetRewardName[4].
            UILabel rewardName5Font = tweenObj5.transform.FindChild("GetReward5Font").GetComponent<UILabel>();
            rewardName5Font.text    = _bingoGetData.GetRewardName[4];

            // Last write of mode 5; a sixth slot, if the dialog has one, keeps its old content.
            UILabel rewardInfo5Font  = tweenObj5.transform.FindChild("Reward5Font").GetComponent<UILabel>();
            rewardInfo5Font.text     = _bingoGetData.GetRewardInfo[4];

        }

//******
//報酬1と2と3と4と5と6を表示
//******
        private void Reward6Update(){
            // Slots 1 to 6; the reward arrays need at least 6 entries, and the dialog needs
            // children "GetReward1" to "GetReward6".
            GameObject dlog = this.gameObject;
            // Mode 6 is the longest path: all six slots are rewritten, in order 1 to 6.
            GameObject tweenObj = dlog.transform.FindChild("GetReward1").gameObject;

            switch(_bingoGetData.GetRewardKind[0]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[0], tweenObj);
                    break;
                default:
                    break;
            }

            UILabel rewardName1Font = tweenObj.transform.FindChild("GetReward1Font").GetComponent<UILabel>();
            rewardName1Font.text    = _bingoGetData.GetRewardName[0];

            UILabel rewardInfo1Font  = tweenObj.transform.FindChild("Reward1Font").GetComponent<UILabel>();
            rewardInfo1Font.text     = _bingoGetData.GetRewardInfo[0];

           GameObject tweenObj2 = dlog.transform.FindChild("GetReward2").gameObject;

            switch(_bingoGetData.GetRewardKind[1]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[1], tweenObj2);
                    break;
                default:
                    break;
            }

            UILabel rewardName2Font = tweenObj2.transform.FindChild("GetReward2Font").GetComponent<UILabel>();
            rewardName2Font.text    = _bingoGetData.GetRewardName[1];

            UILabel rewardInfo2Font  = tweenObj2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
            rewardInfo2Font.text     = _bingoGetData.GetRewardInfo[1];

            GameObject tweenObj3 = dlog.transform.FindChild("GetReward3").gameObject;

            switch(_bingoGetData.GetRewardKind[2]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[2], tweenObj3);
                    break;
                default:
                    break;
            }

            UILabel rewardName3Font = tweenObj3.transform.FindChild("GetReward3Font").GetComponent<UILabel>();
            rewardName3Font.text    = _bingoGetData.GetRewardName[2];

            UILabel rewardInfo3Font  = tweenObj3.transform.FindChild("Reward3Font").GetComponent<UILabel>();
            rewardInfo3Font.text     = _bingoGetData.GetRewardInfo[2];

            GameObject tweenObj4 = dlog.transform.FindChild("GetReward4").gameObject;

            switch(_bingoGetData.GetRewardKind[3]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[3], tweenObj4);
                    break;
                default:
                    break;
            }

            UILabel rewardName4Font = tweenObj4.transform.FindChild("GetReward4Font").GetComponent<UILabel>();
            rewardName4Font.text    = _bingoGetData.GetRewardName[3];

            UILabel rewardInfo4Font  = tweenObj4.transform.FindChild("Reward4Font").GetComponent<UILabel>();
            rewardInfo4Font.text     = _bingoGetData.GetRewardInfo[3];

            // Fifth slot of mode 6, found from the root like the others.
            GameObject tweenObj5 = dlog.transform.FindChild("GetReward5").gameObject;

            switch(_bingoGetData.GetRewardKind[4]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[4], tweenObj5);
                    break;
                default:
                    break;
            }

            UILabel rewardName5Font = tweenObj5.transform.FindChild("GetReward5Font").GetComponent<UILabel>();
            rewardName5Font.text    = _bingoGetData.GetRewardName[4];

            UILabel rewardInfo5Font  = tweenObj5.transform.FindChild("Reward5Font").GetComponent<UILabel>();
            rewardInfo5Font.text     = _bingoGetData.GetRewardInfo[4];

            // Sixth and last slot; no mode goes past it.
            GameObject tweenObj6 = dlog.transform.FindChild("GetReward6").gameObject;

            // Index 5 is the highest index any mode reads, so six entries per array are enough for
            // every mode.
            switch(_bingoGetData.GetRewardKind[5]){
                case 0:
                    break;
                case 1:
                    ItemIconChange(_bingoGetData.GetRewardICN[5], tweenObj6);
                    break;
                case 2:
                    ItemIconChange(_bingoGetData.GetRewardICN[5], tweenObj6);
                    break;
                case 3:
                    IconChange(_bingoGetData.GetRewardICN[5], tweenObj6);
                    break;
                default:
                    break;
            }

            // Name label for slot 6, from GetRewardName[5].
            UILabel rewardName6Font = tweenObj6.transform.FindChild("GetReward6Font").GetComponent<UILabel>();
            rewardName6Font.text    = _bingoGetData.GetRewardName[5];

            // Final write before InfoUpdate calls Generate, so the font is built after all six
            // info labels hold their new text.
            UILabel rewardInfo6Font  = tweenObj6.transform.FindChild("Reward6Font").GetComponent<UILabel>();
            rewardInfo6Font.text     = _bingoGetData.GetRewardInfo[5];
        }

//******
//モンスターアイコン画像変更処理
//******
        public void IconChange(string modelID, GameObject icon){
            // The target object must carry a UISprite.
            var unitIconSprite  = icon.GetComponent<UISprite>();

            // The monster atlas is chosen from modelID alone, and a null result leaves the
            // sprite's current atlas in place.
            var baseResources = GameHelper.GetMonsetrIconAtlas(modelID);
            // With no atlas found, the sprite keeps the atlas it already had; the name is then
            // still set against that old atlas.
            if (baseResources != null)
            {
                // Taken from the found object's UIAtlas component, so that object must carry one
                // for the sprite to switch atlas.
                unitIconSprite.atlas = baseResources.GetComponent<UIAtlas>();
            }

            // The sprite name is only set when an atlas is present, so a sprite with no atlas is
            // left blank, not given a name it cannot resolve.
            if (unitIconSprite.atlas != null)
            {    
                // The name is built from the same modelID that chose the atlas, so atlas and
                // sprite name refer to one monster id.
                unitIconSprite.spriteName   = GameHelper.GenerateMonsterIconName(modelID, isNGUI: true);
            }
        }
    //******
    //アイテムアイコン画像変更処理
    //******
        public void ItemIconChange(string modelID, GameObject icon){
            // Same flow as IconChange, but with the item atlas and item sprite name.
            var unitIconSprite  = icon.GetComponent<UISprite>();

            // Item counterpart of the monster lookup; the id is the GetRewardICN entry passed in
            // for kinds 1 and 2.
            var baseResources = GameHelper.GetItemIconAtlas(modelID);
            // A null here keeps the previous atlas, which may still be a monster atlas if this
            // slot showed a monster reward on an earlier refill.
            if (baseResources != null)
            {
                // Assigned only when the lookup succeeded, as in IconChange.
                unitIconSprite.atlas = baseResources.GetComponent<UIAtlas>();
            }

            // Checked after the assignment, so it also passes when the atlas came from an earlier
            // call or from the dialog's own setup.
            if (unitIconSprite.atlas != null)
            {    
                // Item sprite names come from GenerateItemIconName, and passing the same modelID
                // keeps the name and the atlas tied to one item id.
                unitIconSprite.spriteName   = GameHelper.GenerateItemIconName(modelID, isNGUI: true);
            }
        }

    }

}
