///-----------------------------------------------------
/// <summary>
/// 結果画面：モンスターアイコン長押しの汎用コンポーネント
/// </summary>
///-----------------------------------------------------
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.Menu
{
//判定用
[RequireComponent(typeof(UIButton))]
public class ResultMenuWhHoldPressBtn : MonoBehaviour
{
	[SerializeField]
	private bool _CallActionFirstPress = false;
	/// <summary>
	/// Seconds the icon must be held, without scrolling, before the action fires.
	/// </summary>
	[SerializeField]
	private float _IntervalAction = 0.5f;
	private float _NextTime = 0f;

	private ResultMenuData _resultMenuData;
	private bool _Pressed = false;

	[SerializeField]
	private string _seName;

	private ResultMenuFriendRequest _friendRequest;
	public bool Pressed
	{
		get{ return _Pressed; }
	}

	// Use this for initialization
	void Start ()
	{
		_resultMenuData = GameObject.Find("ResultMenuData").GetComponent<ResultMenuData>();
		_friendRequest = GameObject.Find("FriendRequest").GetComponent<ResultMenuFriendRequest>();
	}

	private bool _pressNotScroll = true;
	private Vector3 _scrollPos = new Vector3();


	// Update is called once per frame
	void Update ()
	{
		// Fires once per press: _Pressed is cleared, so holding longer does not repeat the action
		// until the next press.
		if( _Pressed && _pressNotScroll && _NextTime < Time.realtimeSinceStartup ){
			_NextTime = Time.realtimeSinceStartup + _IntervalAction;

			//アクション呼出
			_Pressed = false;
			{
				ReturnMonsterDetailsBtnClick();
			}
		}

		if( _Pressed && _pressNotScroll ){
			UIDragScrollView dsView = GetComponent<UIDragScrollView>();
			if( dsView != null && dsView.scrollView != null ){
				// Moving the scroll view more than 0.5 units on x or y from its press-time
				// position cancels the hold for the rest of this press.
				if( _scrollPos.x > dsView.scrollView.transform.localPosition.x + 0.5f ||
					_scrollPos.x < dsView.scrollView.transform.localPosition.x - 0.5f ||
					_scrollPos.y > dsView.scrollView.transform.localPosition.y + 0.5f ||
					_scrollPos.y < dsView.scrollView.transform.localPosition.y - 0.5f ){
					_pressNotScroll = false;
				}
			}
		}
	}

	/// <summary>
	/// Releasing clears _Pressed. Every press or release pushes _NextTime _IntervalAction seconds
	/// ahead, so the delay counts from the latest press.
	/// </summary>
	void OnPress ( bool pressed )
	{
		_Pressed = pressed;
		if( pressed ){
			_pressNotScroll = true;
			UIDragScrollView dsView = GetComponent<UIDragScrollView>();
			if( dsView != null && dsView.scrollView != null ){
				_scrollPos = dsView.scrollView.transform.localPosition;
			}
		}
		// On release this only matters until the next press resets it.
		_NextTime = Time.realtimeSinceStartup + _IntervalAction;
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//ボタンが押された時
	public void ReturnMonsterDetailsBtnClick ()
	{
		GameHelper.Log ( "ReturnMonsterDetailsBtnClick" );

		var r = GetComponent<TapReaction>();
		if( r != null ){
			r.SetRelease();
		}

		// The scale tween restarts from its beginning; its finish callback opens the details.
		TweenScale tweenScale = _resultMenuData.SetBtnClickAnime( gameObject );
		tweenScale.ResetToBeginning();
		tweenScale.Play();
		EventDelegate.Add( tweenScale.onFinished, new EventDelegate.Callback( ReturnMonsterDetailsBtnClickEnd ) );
		
		//フレンドがいた場合、音を鳴らす
		if ( _friendRequest.Friend != null ) {
			_resultMenuData.SePlay( _seName );
		}
	}

	private void ReturnMonsterDetailsBtnClickEnd()
	{
		GameHelper.Log ( "ReturnMonsterDetailsBtnClickEnd" );
		// The mask is shown in every case. Only when a friend is set does this record the icon and
		// friend in ResultMenuData, set PowerUpResultFlag and ask SceneResultMenu to show monster
		// details.
		_resultMenuData.SetMaskDisp( true );

		//フレンドがいた場合、詳細表示モンスターを最初に呼んだやつに戻す
		if ( _friendRequest.Friend != null ) {
			SceneResultMenu sRM = GameObject.Find("ResultMenu").GetComponent<SceneResultMenu>();
			_resultMenuData.DetaileMonsterIconObj = gameObject;
			_resultMenuData.DetailsFriend = _friendRequest.Friend;
			_resultMenuData.PowerUpResultFlag = true;
			sRM.SetMonsterDetails();
		}
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	public void OnNoGragOutCheck ()
	{
	}
}
}
