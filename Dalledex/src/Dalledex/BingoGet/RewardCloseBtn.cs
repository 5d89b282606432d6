/*
 * Drives the reward popup's close sequence as three chained steps. A click shows the input mask
 * and plays the button's scale tween. When that tween finishes, a sound plays and the reward
 * window's tween starts. When the window tween finishes, the reward display is removed, and the
 * code either starts the bingo-complete animation or returns to the normal bingo screen with the
 * OK button shown.
 */
using UnityEngine;

namespace Dalledex.BingoGet
{
    public class RewardCloseBtn : MonoBehaviour
    {
//---------------------------------------------------------
        private BingoGetData        _bingoGetData;

        [SerializeField]
        private string                  _seName;

        [SerializeField]
        private GameObject              _RewardWindow;
        [SerializeField]
        private GameObject              _GetReward;
//---------------------------------------------------------
        
//*********************************************************
//Awake
//*********************************************************
        private void Awake(){

            // An active object named BingoGetData must be in the scene; otherwise Find returns
            // null and the GetComponent call throws.
            _bingoGetData       = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
        }


//*********************************************************
//OKボタン　貰った報酬の表示を隠す
//通常のビンゴゲット画面に戻る
//*********************************************************
        public void BtnClickAnim()
        {
            // The mask stays on through both tweens and is turned off only in HideDlogWindow.
            _bingoGetData.SetMaskDisp(true);
            TweenScale tween = _bingoGetData.SetBtnClickAnime(this.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            // Add appends OKBtnClick to the tween's finish handlers, while OKBtnClick uses Set,
            // which replaces any handlers already on the window tween.
            EventDelegate.Add(tween.onFinished, OKBtnClick);
        }

        public void OKBtnClick(){

            _bingoGetData.SePlay(_seName);

            TweenScale tween = _RewardWindow.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Set(tween.onFinished, HideDlogWindow);
        }

        public void HideDlogWindow() {

            _bingoGetData.SetMaskDisp(false);
//*********************************
//表示物の削除
//*********************************
            GenerateBingoLineFontSSA fontSSA = _RewardWindow.transform.FindChild("GenerateBingoLineFontSSA").GetComponent<GenerateBingoLineFontSSA>();
            // The window must have a child named GenerateBingoLineFontSSA; its generated content
            // is removed before the reward object is hidden.
            fontSSA.Destroy();

            _GetReward.SetActive(false);

            // When the bingo is complete, the OK button is not restored here, and the plate's
            // animation takes over with argument 16; otherwise the bingo button is re-enabled and
            // OK is shown.
            if(_bingoGetData.BingoCompleteFlg == true){
//----BINGO完成----

                 BingoGetAnimController bingoAnime = GameObject.Find("BingoPlate").GetComponent<BingoGetAnimController>();
                bingoAnime.BingoAnimationPlayer(16);

            }else{

                 _bingoGetData.BingoBtnActiveFlag = true;
                 _bingoGetData.ShowOKBtn();

            }
            
        }

        private void Start () {
        }

        private void Update () {
        }
    }
}
