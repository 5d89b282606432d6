/*
 * Home button on the transfer menu. A click plays a bounce-scale tween taken from
 * TransferMenuData. When the tween finishes, the button plays its sound, hides the mask and sets
 * the SceneTransferMenu route to TRANSFER_HOME.
 */
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.Menu
{
    public class TransferMenuHomeBtn : MonoBehaviour
    {
        private TransferMenuData _transferData;

        [SerializeField]
        private string _seName;

        // Use this for initialization
        void Start ()
        {
            // The object named TransferMenuData must exist when Start runs, since both click
            // handlers use this reference.
            _transferData = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
        }

        public void BtnClickAnim()
        {
            TweenScale tween = _transferData.SetBtnClickAnime(gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, HomeBtnClick);
        }

        public void HomeBtnClick()
        {
            _transferData.SePlay(_seName);
            _transferData.SetMaskDisp(false);

            SceneTransferMenu _s = GameObject.Find("TransferMenu").GetComponent<SceneTransferMenu>();
            _s.root_id = (int)SceneTransferMenu.TransferMenu_ROOT_ID.TRANSFER_HOME;
        }
    }
}
