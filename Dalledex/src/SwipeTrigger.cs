/*
 * Sums NGUI drag deltas between OnDragStart and OnDragEnd. At the end it runs exactly one
 * direction list, chosen by the angle from straight up, then onSwipeEnd; current points to this
 * trigger only while those run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeTrigger : MonoBehaviour
{
	static public SwipeTrigger current;
	public Vector2 total;
	public List<EventDelegate> onSwipeEnd = new List<EventDelegate>();
	public List<EventDelegate> onSwipeUp = new List<EventDelegate>();
	public List<EventDelegate> onSwipeDown = new List<EventDelegate>();
	public List<EventDelegate> onSwipeLeft = new List<EventDelegate>();
	public List<EventDelegate> onSwipeRight = new List<EventDelegate>();

	void OnDragStart ()
	{
		total = Vector2.zero;
	}
	
	void OnDrag (Vector2 delta)
	{
		total += delta;
	}
	
	void OnDragEnd ()
	{
		// 垂直からの角度を得る
		float dif = Vector2.Angle (Vector2.up, total);
		current = this;
        // The angle runs from 0 to 180 without a sign, so x decides left or right. For example, a
        // total of (-100, 10) is about 84° and goes left, and exactly 45° counts as up.
        if (dif <= 45)
        {
            EventDelegate.Execute(onSwipeUp);
        }
        else if (dif > 45 && dif <= 135)
        {
            if (total.x < 0)
            {
                EventDelegate.Execute(onSwipeLeft);
            }
            else
            {
                EventDelegate.Execute(onSwipeRight);
            }
        }
        else
        {
            EventDelegate.Execute(onSwipeDown);
        }
        EventDelegate.Execute(onSwipeEnd);
		current = null;
    }
}
