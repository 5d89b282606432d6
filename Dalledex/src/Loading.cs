/*
 * Loads the QuestMenu scene in the background while a gauge bar and percentage label track its
 * progress, then lets the scene activate once loading is ready. Awake finds both widgets by child
 * name, Start begins the load with activation off, and Update polls progress each frame and feeds
 * it to SetGaugeBar as a value out of baseHP.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

public class Loading : MonoBehaviour
{
    private AsyncOperation m_Async;

    private bool m_sceneChanged;

    private string NextScene = "QuestMenu";

    private UISprite Gauge;

    private UILabel LoadingInfoFont;

    private long nowHP = 1;
    private long baseHP = 100;

    private void Awake()
    {
        Gauge = transform.FindChild("GaugeBar").GetComponent<UISprite>();
        LoadingInfoFont = this.transform.FindChild("LoadingInfoFont").GetComponent<UILabel>();

    }

	private void Start ()
    {
        // 初期化
        m_Async = Application.LoadLevelAsync(NextScene);
        // Activation is held back until progress reaches 0.9, the point where Unity pauses a load
        // with activation disabled.
        m_Async.allowSceneActivation = false;
    }
	
	private void Update ()
    {
        if (!m_sceneChanged && m_Async.progress >= 0.9f)
        {
            // Progress stays at 0.9 while activation is held back, so the bar and label jump from
            // 90 straight to 100 here.
            nowHP = 100;

            SetGaugeBar(baseHP, nowHP);

            LoadingInfoFont.text = "100%";
            m_Async.allowSceneActivation = true;
            m_sceneChanged = true;
            //遷移先のシーンの初期化部分が走る
        }
        else
        {
            // Progress shows at least 1% so the bar is never zero width.
            nowHP = (long)(m_Async.progress * 100);
            if(nowHP == 0)
            {
                nowHP = 1;
            }

            SetGaugeBar(baseHP,nowHP);

            LoadingInfoFont.text = m_Async.progress * 100 + "%";
        }
    }

    private void SetGaugeBar(long baseHP,long nowHP)
    {
        //ゲージのサイズ*現在値/画面上の最大HP
        long gaugeSize = ( 410 * nowHP)/baseHP;

        UIRect gaugeBar = Gauge.GetComponent<UIRect>();

        //ポジションを保存しておいて後から再セット
        Vector3 createGaugePos = gaugeBar.transform.localPosition;

        gaugeBar.SetRect(0, 0,gaugeSize, 16);

        gaugeBar.transform.localPosition = createGaugePos;
    }
}
