/*
 * Handles the buttons on the friend menu's warning and confirmation dialogs. Each action comes as
 * a pair of methods. The *Anim method plays a click tween that FriendMenuData builds for this
 * button, and registers the matching plain method to run when the tween finishes. That plain
 * method hides the mask through FriendMenuData. It then either carries out a friend operation on
 * FriendMenuData (remove, accept, deny, deny all) or closes the named warning on SceneFriendMenu.
 * Both objects are found by name, so objects named FriendMenuData and FriendMenu must exist in the
 * scene.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class FriendMenuWarningBtn : MonoBehaviour
{
    /// <summary>
    /// Cached once in Awake and used by every handler. If no object named FriendMenuData exists,
    /// Awake throws and this stays null.
    /// </summary>
    private FriendMenuData _friendmenuData;

    void OnEnable(){
        // Turned back on every time the dialog button is activated, whatever state the collider
        // was left in, so the button can take clicks again.
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    
    void Awake(){
        _friendmenuData=GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
    }

    public void OnWarningRejectAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        // Rewinding before Play makes the tween start from its first frame even if it already ran
        // on an earlier click. Every *Anim method below follows this same rewind, play and
        // register sequence.
        scale.ResetToBeginning();
        scale.Play();
        // EventDelegate.Set replaces any callbacks already on onFinished, so only OnWarningReject
        // runs when this tween ends.
        EventDelegate.Set(scale.onFinished, OnWarningReject);
    }
    
    public void OnWarningReject()
    {
        // The mask is hidden first, then the removal is handed to FriendMenuData.
        // RemoveFriendUserID was staged by FriendRejectBtn before this dialog opened.
        _friendmenuData.SetMaskDisp(false);
        _friendmenuData.RemoveFriend();
	}
    
    public void OnWarningCancelRejectAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningCancelReject);
    }
    
    public void OnWarningCancelReject()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        // Closing passes false together with the key of the dialog to hide, and an empty name
        // argument.
        _friendMenu.WarningDisp(false,"WarningFriendRemoveConfirm",string.Empty);
	}
    
    public void OnWarningFriendRemoveErrorAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningFriendRemoveError);
    }
    
    public void OnWarningFriendRemoveError()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendRemoveError",string.Empty);
	}
    
    public void OnWarningAceptRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningAceptRequest);
    }
    
    public void OnWarningAceptRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        // AcceptRequestUserID and AcceptRequestUserName were staged by
        // FriendRequestListBtnClick.AceptRequest before this confirm dialog opened.
        _friendmenuData.AcceptFriendRequest();
	}
    
    public void OnWarningCancelAceptRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningCancelAceptRequest);
    }
    
    public void OnWarningCancelAceptRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendAgreementConfirm",string.Empty);
	}
    
    public void OnWarningFriendAgreementErrorAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningFriendAgreementError);
    }
    
    public void OnWarningFriendAgreementError()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendAgreementError",string.Empty);
	}
    
    public void OnWarningDeniedRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningDeniedRequest);
    }
    
    public void OnWarningDeniedRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        // DeniedRequestUserID was staged by FriendRequestListBtnClick.DeniedRequest before this
        // confirm dialog opened.
        _friendmenuData.DeniedFriendRequest();
	}
    
    public void OnWarningCancelDeniedRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningCancelDeniedRequest);
    }
    
    public void OnWarningCancelDeniedRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendRejectConfirm",string.Empty);
	}
    
    public void OnWarningFriendRejectErrorAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningFriendRejectError);
    }
    
    public void OnWarningFriendRejectError()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendRejectError",string.Empty);
	}

    public void OnWarningAllDeniedRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningAllDeniedRequest);
    }
    
    public void OnWarningAllDeniedRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        // Unlike the single deny above, no user ID is staged by the buttons shown here before this
        // call.
        _friendmenuData.AllDeniedFriendRequest();
	}
    
    public void OnWarningCancelAllDeniedRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningCancelAllDeniedRequest);
    }
    
    public void OnWarningCancelAllDeniedRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningAllRequestRejectConfirm",string.Empty);
	}
    
    public void OnWarningFriendNotFoundAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningFriendNotFound);
    }
    
    public void OnWarningFriendNotFound()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningFriendNotFound",string.Empty);
	}
    
    public void OnWarningMaxFriendAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningMaxFriend);
    }
    
    public void OnWarningMaxFriend()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.WarningDisp(false,"WarningMaxFriend",string.Empty);
    }
    
    public void OnWarningSendFriendRequestAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningSendFriendRequest);
    }
    
    public void OnWarningSendFriendRequest()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        // Sets root_id to 5 before closing, as the send-error handler below also does. All other
        // close handlers leave root_id unchanged.
        _friendMenu.root_id=5;
        _friendMenu.WarningDisp(false,"WarningSendFriendRequest",string.Empty);
	}
    
    public void OnWarningSendFriendRequestErrorAnim()
    {
        TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
        scale.ResetToBeginning();
        scale.Play();
        EventDelegate.Set(scale.onFinished, OnWarningSendFriendRequestError);
    }
    
    public void OnWarningSendFriendRequestError()
    {
        _friendmenuData.SetMaskDisp(false);
        SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
        _friendMenu.root_id=5;
        _friendMenu.WarningDisp(false,"WarningSendFriendRequestError",string.Empty);
	}
}
}
