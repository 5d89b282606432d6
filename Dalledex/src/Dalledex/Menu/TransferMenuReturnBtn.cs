/*
 * Plays a short bounce tween on this button, with TransferMenuData showing the input mask, and
 * once the tween finishes hides the mask, plays the configured sound and sets SceneTransferMenu's
 * root_id to TRANSFER_GETID.
 */
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.Menu
{
    public class TransferMenuReturnBtn : MonoBehaviour 
    {
        private TransferMenuData _transferData;
        
        [SerializeField]
        private string _seName;
        
        // Use this for initialization
        void Start ()
        {
            // Start must run before BtnClickAnim, because _transferData stays null until this
            // lookup succeeds.
            _transferData = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
        }
        
        public void BtnClickAnim()
        {
            TweenScale tween = _transferData.SetBtnClickAnime(gameObject);
            // Resetting restarts the tween from the 0.9 scale, so repeated clicks replay the
            // bounce.
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, HomeBtnClick);
        }
        
        /// <summary>
        /// Returns the menu to the password-entry page by setting root_id.
        /// </summary>
        public void HomeBtnClick()
        {
            _transferData.SetMaskDisp(false);
            _transferData.SePlay(_seName);

            SceneTransferMenu _s = GameObject.Find("TransferMenu").GetComponent<SceneTransferMenu>();
            _s.root_id = (int)SceneTransferMenu.TransferMenu_ROOT_ID.TRANSFER_GETID;
        }
    }
}
