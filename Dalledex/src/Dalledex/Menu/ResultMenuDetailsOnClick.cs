/*
 * Handles the back button on the friend-detail panel. A tap plays the button's release tween and
 * sound, and when the tween finishes it asks ResultMenuDetailsSetBase (found on "BaseData") to
 * close the details.
 */
using System.Collections.Generic;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Menu
{
    public class ResultMenuDetailsOnClick : MonoBehaviour
    {
        private ResultMenuData _resultMenuData = null;
        /// <summary>
        /// True from the tap until the tween finishes; it blocks repeated taps and lets the finish
        /// handler run once.
        /// </summary>
        private bool _btnOn = false;

        [SerializeField]
        private string _seName;

        // Use this for initialization
        void Start()
        {
            _resultMenuData = GameObject.Find("ResultMenuData").GetComponent<ResultMenuData>();
        }

        public void OnBackBtnClick()
        {
            if (_btnOn == true)
            {
                return;
            }
            TweenScale tween = _resultMenuData.SetBtnClickAnime(gameObject);
            tween.ResetToBeginning();
            tween.Play();
            // The panel closes only after the tween's onFinished fires, not at tap time.
            EventDelegate.Add(tween.onFinished, OnBackBtnClickEnd);
            _resultMenuData.SePlay(_seName);
            _btnOn = true;
        }

        private void OnBackBtnClickEnd()
        {
            if (_btnOn == false)
            {
                return;
            }
            _resultMenuData.SetMaskDisp(true);
            GameObject baseObj = GameObject.Find("BaseData");
            ResultMenuDetailsSetBase detailBase = baseObj.GetComponent<ResultMenuDetailsSetBase>();
            detailBase.EndDetails();
            _btnOn = false;
        }
    }
}
