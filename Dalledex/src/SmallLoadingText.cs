/*
 * Plays the same timed dot animation as LoadingText on a second label: Update accumulates frame
 * time and calls UpdateText every second, which sets the text for cnt and moves cnt to the next
 * step.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

public class SmallLoadingText : MonoBehaviour
{

    private UILabel LoadingFont;

    public long cnt = 0;

    private float intervalTime;

    // Use this for initialization
    private void Start ()
    {
        // Unity runs Start before the first Update, so the label is found before Update can call
        // UpdateText.
        this.LoadingFont = base.GetComponent<UILabel>();
    }
	
	// Update is called once per frame
	private void Update ()
    {
        intervalTime += Time.deltaTime;
        if(intervalTime >= 1f)
        {
            UpdateText();
            intervalTime = 0;
        }
    }

    /// <summary>
    /// Same four-step dot cycle as LoadingText, with different text; a cnt outside 0 to 3 freezes
    /// the label.
    /// </summary>
    public void UpdateText()
    {
        long cachingOfCnt = cnt;
        // cnt is read once into a local so the range check and the switch both see the same value.
        if(cachingOfCnt >= 0 && cachingOfCnt <= 3)
        {
            long afterNum;

            switch (cachingOfCnt)
            {
                case 0:
                    LoadingFont.text = "ロード中";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 1:
                    LoadingFont.text = "ロード中.";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 2:
                    LoadingFont.text = "ロード中..";
                    afterNum = cnt;
                    afterNum++;
                    cnt = afterNum;
                    break;
                case 3:
                    LoadingFont.text = "ロード中...";
                    // The fourth step wraps cnt to 0, so the next second shows the label with no
                    // dots.
                    cnt = 0;
                    break;
            }
        }
    }

}
