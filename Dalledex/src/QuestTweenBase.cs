/*
 * Base class that plays groups of NGUI tweens found among this object's children, selected by
 * group number or tag id. It keeps a flag that is cleared when a play starts and set again by
 * TweenEnd. Each frame it steps the shared StateStack.
 */
using UnityEngine;

//タブに対応したParentTweenを再生するための基底クラス。
//QuestTabClickerはIGreeUIPanelも必要とし互換性がないので継承しない。
public class QuestTweenBase : MonoBehaviour {
	private UITweener[]		_tweeners;
	private TweenPosition[]	_tweenPos;
	private bool			_isTweenEnd = true;

	protected StateStack	_stateStack = new StateStack();
	protected StateStack	State { get { return _stateStack; } }
	protected bool	TweenEndFlg { get { return _isTweenEnd; } }

	protected virtual void Start() {
		// The tweeners are collected once. Calls to play or look up a tween need this to have run
		// first.
		_tweeners = gameObject.GetComponentsInChildren<UITweener>();
		_tweenPos = gameObject.GetComponentsInChildren<TweenPosition>();
	}

	protected virtual void Update()
	{
		State.Update();
	}

	protected void PlayTween(int group, bool reset = true){
		foreach(UITweener _tween in _tweeners){
			if(_tween.tweenGroup == group){
				if(reset){
					_tween.ResetToBeginning();
				}
				// Cleared whenever a matching tween starts. Only TweenEnd sets it back.
				_isTweenEnd = false;
				_tween.enabled = true;
				_tween.PlayForward();
			}
		}
	}

	/// <summary>
	/// Unlike PlayTween, this does not rewind by default.
	/// </summary>
	protected void PlayTweenWithTagId(string tagId, bool reset = false){
		foreach(UITweener _tween in _tweeners){
			if(_tween.tweenTagId == tagId){
				if(reset){
					_tween.ResetToBeginning();
				}
				_isTweenEnd = false;
				_tween.enabled = true;
				_tween.PlayForward();
			}
		}
	}
	
	/// <summary>
	/// Returns the first position tween with the tag, or null if none has it.
	/// </summary>
	protected TweenPosition GetPosTweenTagId(string tagId)
	{
		foreach(TweenPosition _tween in _tweenPos){
			if(_tween.tweenTagId == tagId){
				return _tween;
			}
		}
		return null;
	}

	protected StateStack.Result StateAbort()
	{
		StateStack.Result _ret = StateStack.Result.Yield;

		// An error is logged only on the state's first step. The result is always Yield.
		if ( State.Begin ) {
			GameHelper.Error( "Aborted" );
		}

		return _ret;
	}

	public void TweenEnd()
	{
		_isTweenEnd = true;
	}

}
