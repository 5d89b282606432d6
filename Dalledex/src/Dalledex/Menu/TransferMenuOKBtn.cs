/*
 * OK button for entering transfer codes. A click plays a bounce tween from TransferMenuData, and
 * when the tween finishes the button hides the mask and plays a sound. It then reads InputPW1 and
 * InputPW2 under TransBefore, stores their values in TransferMenuData and starts the takeover
 * request through OnServerTakeOver_.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Menu
{
    // 引き継ぎコード入力でのOKボタン
    public class TransferMenuOKBtn : MonoBehaviour 
    {
        private UIInput pw1;
        private UIInput pw2;

        private TransferMenuData _transfermenuData;
        
        [SerializeField]
        private string _seName;
        
        // Use this for initialization
        void Start ()
        {
            _transfermenuData = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
        }
        
        public void BtnClickAnim()
        {
            TweenScale tween = _transfermenuData.SetBtnClickAnime(gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, HomeBtnClick);
        }
        
        public void HomeBtnClick()
        {
            _transfermenuData.SetMaskDisp(false);

            _transfermenuData.SePlay(_seName);

            // The inputs are looked up on every click, so the values read are the ones in the
            // fields at that moment.
            GameObject _obj = GameObject.Find("TransBefore").gameObject;

            pw1 = _obj.transform.Find("InputPW1").GetComponent<UIInput>();
            pw2 = _obj.transform.Find("InputPW2").GetComponent<UIInput>();

            _transfermenuData = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
            // TakeOverPass and TakeOverPass1 both get the first field. The request started below
            // sends TakeOverPass1 and TakeOverPass2.
            _transfermenuData.TakeOverPass = pw1.value;
            _transfermenuData.TakeOverPass1 = pw1.value;
            _transfermenuData.TakeOverPass2 = pw2.value;

            // 入力したパスワード
            _transfermenuData.OnServerTakeOver_();
        }

        void Update()
        {
        }
    }
}
