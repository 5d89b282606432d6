/*
 * Drives a loading label's dot animation: Update sums frame time and, once a second has built up,
 * calls UpdateText, which picks the text from cnt and advances it.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

public class LoadingText : MonoBehaviour
{

    private UILabel LoadingFont;

    /// <summary>
    /// Public so other code can set the next step; setting it to 0 restarts the cycle from the text
    /// with no dots.
    /// </summary>
    public long cnt = 0;

    private float intervalTime;

    // Use this for initialization
    private void Start ()
    {
        this.LoadingFont = base.GetComponent<UILabel>();
    }
	
	// Update is called once per frame
	private void Update ()
    {
        intervalTime += Time.deltaTime;
        if(intervalTime >= 1f)
        {
            UpdateText();
            // Resetting to zero drops any leftover time, so with 0.3-second frames the step fires
            // at 1.2 seconds and the extra 0.2 is lost.
            intervalTime = 0;
        }
    }

    /// <summary>
    /// Cycles through zero to three dots, one step per second; a cnt outside 0 to 3 stops the
    /// cycle.
    /// </summary>
    public void UpdateText()
    {
        long cachingOfCnt = cnt;
        if(cachingOfCnt >= 0 && cachingOfCnt <= 3)
        {
            long afterNum;

            switch (cachingOfCnt)
            {
                case 0:
                    LoadingFont.text = "Now Loading";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 1:
                    LoadingFont.text = "Now Loading.";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 2:
                    LoadingFont.text = "Now Loading..";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 3:
                    LoadingFont.text = "Now Loading...";
                    // Returns to 0 instead of incrementing, giving the order 0, 1, 2, 3, 0.
                    cnt = 0;
                    break;
            }
        }
    }

}
