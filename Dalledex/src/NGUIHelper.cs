/*
 * Rewinds and plays an NGUI tween and registers a completion callback, calling that callback at
 * once when no tween is given.
 */
using UnityEngine;

public class NGUIHelper
{
    private static bool RequestTweenWithOnFinished(UITweener tw, EventDelegate.Callback onFinished)
    {
        bool playFlag = true;
        if (tw == null) {
            playFlag = false;
        }
        
        if (playFlag) {
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, onFinished);
        } else {
            // Called synchronously here, so the continuation runs whether or not a tween exists;
            // the return value tells which of the two happened.
            onFinished();
        }
        
        return playFlag;
    }
}
