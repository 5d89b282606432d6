/*
 * Shows the combo count and damage ratio while a combo is running in battle. Callers post requests
 * through ApplyBoot and ApplyHide; the state methods read these requests and clear them when acted
 * on. The panel enters only once the controller's combo reaches 2. After that, the shown count
 * climbs one step at a time toward the controller's count, and each step runs a pulse animation
 * that is pushed onto the state stack and popped off when done. SetDigit lays out up to three
 * digits and rescales them by how many are shown.
 */
using UnityEngine;

namespace Dalledex
{
  namespace Battle
  {
    public class BattleComboUI: BattleUIBase
    {
      public enum States
      {
        None, //!< 変化なし
        Boot, //!< コンボ開始
        Hide, //!< 終了時
      }


      [SerializeField]
      SimpleDigit[] _comboNumber=null;
      [SerializeField]
      SimpleNumber _comboRatioDec=null;
      [SerializeField]
      SimpleNumber _comboRatioOne=null;
      [SerializeField]
      GameObject _comboRatioObj=null;
      [SerializeField]
      GameObject _comboCountObj=null;
      [SerializeField]
      GameObject _comboDamage=null;
      int _comboCount=0;
      /// <summary>
      /// A pending request; it is set to None only after the state machine acts on it.
      /// </summary>
      States _requestState=States.None;

      protected override void Start()
      {
        base.Start();
        State.Push(StateInit_);
      }

      protected override void Update()
      {
        base.Update();
      }

      public void ApplyBoot()
      {
        _requestState = States.Boot;
      }

      public void ApplyHide()
      {
        _requestState = States.Hide;
      }

      StateStack.Result StateInit_()
      {
        var r=StateStack.Result.Yield;
        if(State.Begin)
        {
          _comboCount = 0;
          _comboRatioObj.SetActive(false);
          _comboCountObj.SetActive(false);
        }

        // A Boot request stays pending until the controller's combo reaches 2. Because _comboCount
        // is reset to 0 on entry, a combo of 1 never shows the panel.
        if(_requestState == States.Boot)
        {
          var count = _controller.ComboCount;

          if ((_comboCount < 2)&&(2 <= count))
          {
            State.Swap(StateShow_);
            _requestState = States.None;
          }
        }
        return r;
      }

      StateStack.Result StateShow_()
      {
        var r=StateStack.Result.Yield;

        if (State.Begin)
        {
          PlayTweenWithTagId("ComboEnter", true);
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
        if (State.Begin)
        {
          _comboRatioObj.SetActive(true);
          _comboCountObj.SetActive(true);
        }
        // A Boot request that arrives while the panel is shown reaches the default branch, logs an
        // error and aborts.
        switch(_requestState)
        {
        case States.None:
          {
            var count= _controller.ComboCount;
            // When the count jumps by more than one, for example from 3 to 5, 4 and 5 are each
            // shown with their own pulse, since StateCount_ must finish before this check runs
            // again.
            if(_comboCount < count)
            {
              _comboCount++;
              SetDigit(_comboCount);
              // The ratio is split into its hundreds and remainder: a ratio of 125 shows 1 and 25.
              _comboRatioDec.Value = _controller.GetComboRatio(_comboCount) % 100;
              _comboRatioOne.Value = _controller.GetComboRatio(_comboCount) / 100;
              State.Push(StateCount_);
            }
          }
          break;
        case States.Hide:
          {
            State.Swap(StateHide_);
            _requestState = States.None;
          }
          break;
        default:
          {
            GameHelper.Error("Invalid request states.");
            State.Swap(StateAbort);
            return r;
          }
        }
        return r;
      }

      StateStack.Result StateHide_()
      {
        var r=StateStack.Result.Yield;

        if(State.Begin)
        {
          PlayTweenWithTagId("ComboLeave", true);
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
        // Going back to StateInit_ resets the shown count, so the next combo has to reach 2 again
        // before the panel shows.
        State.Swap(StateInit_);
        return r;
      }

      StateStack.Result StateCount_()
      {
        var r=StateStack.Result.Yield;
        const float timeUnit = 0.002f;//定数

        if (State.Begin)
        {
          // Tags 0 to 2 start at once below. The check further down then starts one more tag per
          // frame, 3 through 8, once the timer has passed the phase's slot of 0.002 seconds.
          State.Phase = 2;
          State.Timer = State.Phase * timeUnit;
          PlayTweenWithTagId("ComboPingpong" + 0, true);
          PlayTweenWithTagId("ComboPingpong" + 1, true);
          PlayTweenWithTagId("ComboPingpong" + 2, true);
          PlayTweenWithTagId("ComboRatioPingpong", true);
        }
        // With a normal frame time, Timer/timeUnit is far above Phase, so this adds one tag each
        // frame until Phase reaches 8.
        if((State.Phase < 8)&&(State.Phase < (int)(State.Timer / timeUnit)))
        {
          State.Phase++;
          PlayTweenWithTagId("ComboPingpong" + State.Phase, true);
        }


        if (TweenEndFlg)
        {
          // Pops back to StateMain_, which may push another count step on its next frame.
          State.Pull();
        }

        // The timer is advanced after the check, so the frame that starts the state plays no extra
        // tag.
        State.Timer += Director.DeltaTime;

        return r;
      }

      /// <summary>
      /// Splits count into hundreds, tens and ones across _comboNumber[0..2]. unit ends up as the
      /// number of digits shown: 123 gives 3, 45 gives 2 and 7 gives 1. A tens digit of 0 is still
      /// shown when there is a hundreds digit, so 105 shows "1 0 5".
      /// </summary>
      void SetDigit(int _count)
      {
        var count = _count;
        var exponent = new int[] { 100, 10, 1 };
        var unit = exponent.Length;
        var digit = count / exponent[0];

        if (digit > 0)
        {
          _comboNumber[0].gameObject.SetActive(true);
          _comboNumber[0].Number = digit;
        }
        else 
        {
          _comboNumber[0].gameObject.SetActive(false);
        }
        count %= exponent[0];

        digit = count / exponent[1];
        if (_comboNumber[0].gameObject.activeSelf)
        {
          _comboNumber[1].gameObject.SetActive(true);
          _comboNumber[1].Number = digit;
        }
        else if(digit > 0)
        {
          _comboNumber[1].gameObject.SetActive(true);
          _comboNumber[1].Number = digit;
          unit = 2;
        }
        else
        {
          _comboNumber[1].gameObject.SetActive(false);
          unit = 1;
        }
        count %= exponent[1];

        // The ones digit is never hidden here, so a count of 0 still shows "0".
        _comboNumber[2].Number = count;

        var scaling = 1.1f;
        switch(unit)
        {
        default:
        case 3:
          // Only the tens and ones digits are moved and rescaled: x is -0.35 and 0.15 at base
          // scale 0.7. The hundreds digit keeps its place.
          for(int d = 1; d < 3; ++d)
          {
            var ts = _comboNumber[d].transform.GetComponent<TweenScale>();
            var x= 0.15f + (d - 2) * 0.5f;
            ts.from = new Vector3(0.7f, 0.7f, 0.7f);
            ts.to = new Vector3(0.7f * scaling, 0.7f * scaling, 0.7f * scaling);
            _comboNumber[d].transform.localPosition = new Vector3(x, _comboNumber[d].transform.localPosition.y, _comboNumber[d].transform.localPosition.z);
          }
          break;
        case 2:
          for (int d = 1; d < 3; ++d)
          {
            var ts = _comboNumber[d].transform.GetComponent<TweenScale>();
            // Two digits sit at x -0.45 and 0.1 at base scale 0.9.
            var x = 0.1f + (d - 2) * 0.55f;
            ts.from = new Vector3(0.9f, 0.9f, 0.9f);
            ts.to = new Vector3(0.9f * scaling, 0.9f * scaling, 0.9f * scaling);
            _comboNumber[d].transform.localPosition = new Vector3(x, _comboNumber[d].transform.localPosition.y, _comboNumber[d].transform.localPosition.z);
          }
          break;
        case 1:
          {
            // A single digit is centred at x 0 at full scale. Each case sets the pulse tween to
            // grow by 10% from the base scale.
            var ts = _comboNumber[2].transform.GetComponent<TweenScale>();
            int x = 0;
            ts.from = new Vector3(1.0f, 1.0f, 1.0f);
            ts.to = new Vector3(1.0f * scaling, 1.0f * scaling, 1.0f * scaling);
            _comboNumber[2].transform.localPosition = new Vector3(x, _comboNumber[2].transform.localPosition.y, _comboNumber[2].transform.localPosition.z);
          }
          break;
        }

      }
    }
  }
}
