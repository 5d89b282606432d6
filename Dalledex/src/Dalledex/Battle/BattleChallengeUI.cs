/*
 * Shows a challenge text with a star icon during a battle wave and turns the star on once the
 * controller reports the challenge as cleared. It runs as a stack of state methods, one of which
 * is current at a time; each returns Yield and moves on with State.Swap. ApplyWaveInit and
 * ApplyWaveTerm clear the stack and restart it at StateInit_ or StateHide_, so either one cuts off
 * whatever step was running. Between waves the stack rests in StateWait_, which does nothing.
 */
using UnityEngine;

namespace Dalledex
{
  namespace Battle
  {
    public class BattleChallengeUI: BattleUIBase
    {
      [SerializeField]
      Engine.AssetsController _assetsPool=null;
      [SerializeField]
      UILabel _textLabel=null;
      [SerializeField]
      UISprite _star=null;

      OneShotSSA _oneShotSSA=null;
      bool _isCleared=false;

      protected override void Start()
      {
        base.Start();
        // Nothing is shown until ApplyWaveInit is called.
        State.Push(StateWait_);
      }

      protected override void Update()
      {
        base.Update();
      }

      public void ApplyWaveInit()
      {
        State.Clear();
        State.Push(StateInit_);
      }

      public void ApplyWaveTerm()
      {
        State.Clear();
        State.Push(StateHide_);
      }

      StateStack.Result StateWait_()
      {
        var r=StateStack.Result.Yield;
        return r;
      }

      StateStack.Result StateInit_()
      {
        var r=StateStack.Result.Yield;
        if(State.Begin)
        {
          // The star and the cleared flag are reset on every wave, so a star cleared in the last
          // wave does not carry over.
          _isCleared=false;
          _textLabel.text=_controller.GetChallengeText();
          _star.spriteName ="icon_challange_e";
          // With empty text the machine stays in StateInit_ and the panel never enters for this
          // wave.
          if(!string.IsNullOrEmpty(_textLabel.text))
          {
            State.Swap(StateShow_);
          }
        }
        return r;
      }

      StateStack.Result StateShow_()
      {
        var r=StateStack.Result.Yield;
        if(State.Begin)
        {
          PlayTweenWithTagId("ChallengeEnter", true);
        }
        if(TweenEndFlg)
        {
          State.Swap(StateMain_);
        }
        return r;
      }

      StateStack.Result StateMain_()
      {
        var r=StateStack.Result.Yield;
        // Polled every frame; the first frame the flag is true, the effect starts and the state
        // moves on, so the sound plays only once per wave.
        if(_controller.IsChallengeCleared)
        {
          //Ｓｔａｒ光らせる effect 
          Director.SoundManager.Play("SE_challenge_clear");
          _oneShotSSA = OneShotSSA.Factory(_assetsPool, "sef_challenge", null, true);
          if(_oneShotSSA != null) 
          {
            var t = _oneShotSSA.transform;
            t.parent = _star.transform;
            // The negative z places the effect just in front of the star it is parented to.
            t.localPosition = new Vector3(0.0f,0.0f,-0.1f);
            t.localScale    = Vector3.one;
            _oneShotSSA.SSRoot.NameLabelEnd = "icon_popframe";
            _oneShotSSA.RenderMode  = OneShotSSA.RenderModes.Overlay;
            _oneShotSSA.Layer       = GameHelper.UILayer;
            // The star turns green only when the first effect ends; if Factory returns null here,
            // the star keeps its first sprite and _isCleared stays false.
            _oneShotSSA.ExitCallback = ()=>{
              _oneShotSSA = null;

              //★を緑色に
              _star.spriteName ="icon_challange";
              _isCleared=true;
              //二重化のためにもう一度effectを発動
              _oneShotSSA = OneShotSSA.Factory(_assetsPool, "sef_challenge", null, true);
              if(_oneShotSSA != null) 
              {
                var t1 = _oneShotSSA.transform;
                t1.parent = _star.transform;
                t1.localPosition = new Vector3(0.0f,0.0f,-0.1f);
                t1.localScale    = Vector3.one;
                // Unlike the first effect, this one sets NameLabelStart rather than NameLabelEnd.
                _oneShotSSA.SSRoot.NameLabelStart = "icon_popframe";
                _oneShotSSA.RenderMode  = OneShotSSA.RenderModes.Overlay;
                _oneShotSSA.Layer       = GameHelper.UILayer;
                _oneShotSSA.ExitCallback = ()=>{
                  _oneShotSSA=null;
                  return false;
                };
              }
              return false;
            };
          }
          // Swaps straight away and does not wait for the effects, which run through their
          // callbacks on their own.
          State.Swap(StateClear_);
        }
        return r;
      }

      StateStack.Result StateClear_()
      {
        var r=StateStack.Result.Yield;
        if (_isCleared ) 
        {
          return r;
        }
        return r;
      }

      StateStack.Result StateHide_()
      {
        var r=StateStack.Result.Yield;

        if(State.Begin)
        {
          PlayTweenWithTagId("ChallengeLeave", true);
        }
        if(TweenEndFlg)
        {
          State.Swap(StateTerm_);
        }
        return r;
      }

      StateStack.Result StateTerm_()
      {
        var r=StateStack.Result.Yield;
        // Returns to the idle state, which waits for the next ApplyWaveInit.
        State.Swap(StateWait_);
        return r;
      }
    }
  }
}
