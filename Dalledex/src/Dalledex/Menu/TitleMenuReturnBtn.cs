/*
 * Runs a return button's close sequence as a chain of NGUI tweens. BtnClickAnim plays the button's
 * scale tween from TitleMenuData, and its finish calls ReturnTitleMenuBtnClick. That hides the
 * mask, plays _seName and plays the TransferPlate tween, whose finish calls HideDlogWindow to set
 * SceneTitleMenu.root_id to 2.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class TitleMenuReturnBtn : MonoBehaviour
    {
        TitleMenuData _titleMenuData;
        [SerializeField]
        string _seName;
        void Start()
        {
            _titleMenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
        }

        void Update()
        {
        }

        public void BtnClickAnim()
        {
            TweenScale anime = _titleMenuData.SetBtnClickAnime(this.gameObject);
            anime.ResetToBeginning();
            anime.Play();
            EventDelegate.Add(anime.onFinished, ReturnTitleMenuBtnClick);
        }

        public void ReturnTitleMenuBtnClick()
        {
            _titleMenuData.SetMaskDisp(false);
            _titleMenuData.SePlay(_seName);
            TweenScale anime = GameObject.Find("TransferPlate").GetComponent<TweenScale>();
            anime.ResetToBeginning();
            anime.Play();
            // Set replaces the plate tween's finish handlers, while Add above appends to the
            // button tween's list.
            EventDelegate.Set(anime.onFinished, HideDlogWindow);
        }

        public void HideDlogWindow()
        {
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.root_id = 2;

        }
    }
}
