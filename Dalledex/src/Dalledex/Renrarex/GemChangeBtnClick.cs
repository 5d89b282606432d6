/*
 * Handles taps on an exchange row's price button. A tap plays the release tween and a sound effect
 * and sets _btnOn, which blocks further taps. When the tween finishes, the matching End handler
 * stores this row's ShopLineup on ShopData, raises DialogUpdateFlag, and asks SceneRenrarex to
 * show either a confirm warning or a shortfall warning. The gem path and the gear path are
 * parallel. They differ only in which currency is compared with the price and which ShopData field
 * and warning keys they use. GearExchangeCreate sets ShopData and ChangeData when it builds each
 * row.
 */
using UnityEngine;

namespace Dalledex.Renrarex
{
    public class GemChangeBtnClick : MonoBehaviour
    {
        private RenrarexData _shopData = null;
        private Dalledex.Model.ShopLineup _changeData = null;
        [SerializeField]
        private string _seName = null;

        /// <summary>
        /// True from the tap until the tween-finish handler runs. While it is true, further taps on
        /// this button are ignored.
        /// </summary>
        private bool _btnOn = false;

        public RenrarexData ShopData
        {
            get { return this._shopData; }
            set { this._shopData = value; }
        }
        public Dalledex.Model.ShopLineup ChangeData
        {
            get { return this._changeData; }
            set { this._changeData = value; }
        }
        public void OnGemChangeClick ()
        {
            if( false != this._btnOn )
            {
                return;
            }
            var _tweenScale = GetComponent<TapReaction>().ReleaseTween;
            _tweenScale.ResetToBeginning();
            _tweenScale.Play();
            // The dialog logic runs only after the release tween ends, in OnGemChangeClickEnd.
            EventDelegate.Add(_tweenScale.onFinished, this.OnGemChangeClickEnd);

            // se再生
            RenrarexData _renrarexData = GameObject.Find ("RenrarexData").GetComponent<RenrarexData>() as RenrarexData;
            _renrarexData.SePlay( this._seName );
            this._btnOn = true;
        }

        // 交換ダイアログ表示
        private void OnGemChangeClickEnd()
        {
            // ボタンが押されているか。
            if( false == this._btnOn )
            {
                return;
            }
            if( null != ShopData )
            {
                SceneRenrarex _sceneRenrarex = GameObject.Find ("RenrarexMain").GetComponent<SceneRenrarex>() as SceneRenrarex;
                ShopData.DialogUpdateFlag = true;
                // ショップ情報-------
                ShopData.GemChangeData = this._changeData;
                // Equal amounts count as enough. With Gem 100 and Price 100 the confirm warning is
                // shown, and with Gem 99 the not-enough-gems warning appears.
                if( UniqueComponent<gv>.Instance.My.Gem >= ShopData.GemChangeData.Price )
                {
                    _sceneRenrarex.WarningDisp( true, "WarningGemChangeConfirm");
                }
                else
                {
                    _sceneRenrarex.WarningDisp( true, "WarningRenrarexNoGem");
                }
                // ------------
            }
            // The lock is released even when ShopData is null, so the button accepts taps again.
            this._btnOn = false;
        }
        public void OnGearChangeClick ()
        {
            // ボタンが押されているか。
            if( false != this._btnOn )
            {
                return;
            }
            var _tweenScale = GetComponent<TapReaction>().ReleaseTween;
            _tweenScale.ResetToBeginning();
            _tweenScale.Play();
            EventDelegate.Add(_tweenScale.onFinished, this.OnGearChangeClickEnd);
            // se再生
            RenrarexData _renrarexData = GameObject.Find ("RenrarexData").GetComponent<RenrarexData>() as RenrarexData;
            _renrarexData.SePlay( this._seName );
            this._btnOn = true;
        }
        // 交換ダイアログ表示
        private void OnGearChangeClickEnd()
        {
            // ボタンが押されているか。
            if( false == this._btnOn )
            {
                return;
            }
            if( null != ShopData )
            {
                SceneRenrarex _sceneRenrarex = GameObject.Find ("RenrarexMain").GetComponent<SceneRenrarex>() as SceneRenrarex;
                ShopData.DialogUpdateFlag = true;
                // ショップ情報-------
                ShopData.GearChangeData = this._changeData;
                // The same rule applies to gear: the confirm warning appears when Gear is at least
                // the price, otherwise the not-enough-points warning.
                if( UniqueComponent<gv>.Instance.My.Gear >= ShopData.GearChangeData.Price )
                {
                    _sceneRenrarex.WarningDisp( true, "WarningGearChangeConfirm");
                }
                else
                {
                    _sceneRenrarex.WarningDisp( true, "WarningGearNoPoint");
                }
                // ------------
            }
            this._btnOn = false;
        }
    }
}
