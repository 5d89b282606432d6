/*
 * Builds a rotating banner strip from BannerData. BannerStart does nothing when the list is empty.
 * Otherwise it adds one HomeBannerData per entry under uiSort, with only the first one active, and
 * shows the window. Rotation is enabled when there is more than one banner. Update then calls
 * BannerSlide every scrollTime seconds while mainScene.MainState is true. BannerSlide places the
 * next banner above, leaves the previous one at the origin, hides the rest and centers on the
 * next.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Menu;

public class HomeBanner : MonoBehaviour
{
    public struct BannerUseData
    {
        public string moveScene;
        public string assetName;
        public int areaID;
    }

    [SerializeField]
    private HomeMenu mainScene;
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private GameObject bannerPref;
	[SerializeField]
	private UICenterOnChild uiSort;
	[SerializeField]
	private GameObject windowObj;

    private List<HomeBannerData> bannerList = new List<HomeBannerData>();
    private List<BannerUseData> bannerData = new List<BannerUseData>();

    private bool bannerViewFlg = false;
	private float timer = 0;

	[SerializeField]
	private float scrollTime = 1;
	[SerializeField]
	private float scrollDistance = 150;

    public List<BannerUseData> BannerData
    {
        get
        {
            return this.bannerData;
        }
        set
        {
            this.bannerData = value;
        }
    }

    /// <summary>
    /// Index of the banner to show next. It starts at 1 because banner 0 is already visible after
    /// CreateBanner.
    /// </summary>
    private int thisNo = 1;

    public void BannerStart(QuestBundleLoad bundles)
    {
        if (bannerData.Count == 0)
        {
            return;
        }
        this.CreateBanner(bundles);
        this.windowObj.SetActive(true);

        if (this.bannerList.Count > 1)
        {
            this.bannerViewFlg = true;
        }
    }

    void Awake()
	{
		// The window stays hidden until BannerStart gets at least one entry.
		windowObj.SetActive(false);
	}

    void Update()
    {
        if (this.bannerViewFlg && mainScene.MainState)
        {
            if (timer > scrollTime)
            {
                this.BannerSlide();
                // With 3 banners, thisNo goes 1, 2, 0, 1, wrapping once it reaches Count.
                this.thisNo = (this.thisNo + 1 >= this.bannerList.Count) ? 0 : this.thisNo + 1;
                timer = 0;
            }
            // The timer only runs while rotation is enabled and MainState is true, so rotation
            // pauses otherwise.
            timer += Director.DeltaTime;
        }
    }

    /// <summary>バナー生成。</summary>
    private void CreateBanner(QuestBundleLoad bundles)
	{
		for( int i = 0; i < bannerData.Count; ++i )
		{
			GameObject clone = Instantiate(bannerPref) as GameObject;
			clone.transform.parent = uiSort.transform;
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = new Vector3( 0, 0, 0 );

			HomeBannerData bannerDataObj = clone.GetComponent<HomeBannerData>(); 
			bannerDataObj.SetData( mainScene,bannerData[i], bundles.GetCache() );

			if( i != 0 )
			{
				// Only the first banner starts active, and BannerSlide handles visibility after
				// that.
				bannerDataObj.gameObject.SetActive( false );
			}

			this.bannerList.Add( bannerDataObj );
		}
	}

	/// <summary>バナー表示切り替え。</summary>
	private void BannerSlide()
	{
		// The scroll position and clip offset are reset so each slide starts from a centered view.
		scrollView.transform.localPosition = Vector3.zero;
		scrollView.panel.clipOffset = Vector2.zero;
		// The banner before thisNo, wrapping to the last one when thisNo is 0.
		int backNo = ( thisNo == 0 )? bannerList.Count-1 : thisNo-1;
		for( int i = 0; i < bannerList.Count; ++i )
		{
			if( i == thisNo )
			{
				bannerList[i].gameObject.SetActive( true );
				// The incoming banner is placed scrollDistance above the origin, and CenterOn then
				// moves it into view.
				bannerList[i].transform.localPosition = new Vector3( 0, scrollDistance, 0 );
			}
			else if( i == backNo )
			{
				bannerList[i].transform.localPosition = Vector3.zero;
			}
			else
			{
				bannerList[i].gameObject.SetActive( false );
			}
		}

		uiSort.CenterOn( bannerList[thisNo].transform );
	}
}
