/*
 * Plays the popup's own scale tween from the start each time the object is enabled, and turns off
 * the BingoGetData mask when the tween finishes.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Engine;

using Dalledex.Network;

namespace Dalledex.BingoGet
{
    public class ShowBingoGet : MonoBehaviour
    {
        private BingoGetData    _bingoGetData;

        private void Start () {
        }

      private void OnEnable(){
        _bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
        //ダイアログ表示
        ShowDlog();  
      }
      
      public void ShowDlog()
      {
          TweenScale tween = this.gameObject.GetComponent<TweenScale>();
          tween.ResetToBeginning();
          tween.Play();
          // Set replaces earlier finish handlers, so enabling the object again does not stack
          // calls.
          EventDelegate.Set(tween.onFinished, ShowDlogWindow);

      }
      public void ShowDlogWindow() {
            _bingoGetData.SetMaskDisp(false);
        }

    }
}
