/*
 * Holds one home banner and handles clicks on it. SetData stores the scene and entry and shows
 * "<assetName>.png" from the cache at the sprite's own pixel size. OnClickBanner does nothing
 * while MainState is false. Otherwise it replaces "[OS]" in moveScene and acts on the first marker
 * found. "UN_unity:" changes scene and sets up quest info for QuestMenu. "WV_" opens a web view
 * page and "HT_" opens the browser.
 */
using UnityEngine;
using Dalledex.Menu;

public class HomeBannerData : MonoBehaviour
{
	[SerializeField]
	private UI2DSprite bannerSprite;

	private HomeMenu mainScene;
    private HomeBanner.BannerUseData bannerData = new HomeBanner.BannerUseData();

    /// <summary>バナーの情報受け取り。</summary>
    public void SetData(HomeMenu scene, HomeBanner.BannerUseData data, ResourceCache cache)
	{
		mainScene = scene;
		bannerData = data;

		Sprite sprite = (cache.GetResource(data.assetName+".png", typeof(Sprite) ) as Sprite);
		// If the sprite is missing, the prefab's sprite and size stay as they are.
		if( sprite != null )
		{
			bannerSprite.sprite2D = sprite;
			bannerSprite.width = (int)sprite.rect.size.x;
			bannerSprite.height = (int)sprite.rect.size.y;
			bannerSprite.transform.parent = transform;
			bannerSprite.transform.localPosition = Vector3.zero;
			bannerSprite.transform.localScale = Vector3.one;
		}
	}

	/// <summary>クリック時にメインのバナークリック呼ぶ。</summary>
  	public void OnClickBanner()
	{
        if (mainScene.MainState == false)
            return;

        string os = string.Empty;
		os = "and";
		string moveScene = bannerData.moveScene.Replace( "[OS]", os);

		// Comparing against Replace tests whether the marker appears anywhere. Replace removes
		// every occurrence, and the markers are checked in the order UN, WV, HT.
		if( moveScene != moveScene.Replace( "UN_unity:", string.Empty ) )
		{
			moveScene = moveScene.Replace( "UN_unity:", string.Empty );
			if ( moveScene == "QuestMenu" )
			{
				// Ids below 100 select normal quests, others event quests. For example, areaID 12
				// sets Normal with AreaId "12", and 150 sets Event with "150".
				if( bannerData.areaID < 100 )
				{
					Director.GameData.MissionInfo.QuestMode = GameData.QuestModes.AreaSelect;
					Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Normal;
					Director.GameData.MissionInfo.AreaId = bannerData.areaID.ToString();
				}
				else
				{
					Director.GameData.MissionInfo.QuestMode = GameData.QuestModes.AreaSelect;
					Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Event;
					Director.GameData.MissionInfo.AreaId = bannerData.areaID.ToString();
				}
			}
			mainScene.OnClickBannerScene( moveScene );
		}
		else if( moveScene != moveScene.Replace( "WV_", string.Empty ) )
		{
			moveScene = moveScene.Replace( "WV_", string.Empty );
			// The URL is the HTML base, "/", the text after the marker, then the query string with
			// the UUID.
			string htmlUrl = GameConfig.HTML_Base_Url +"/";
			mainScene.OnClickBannerWebView( htmlUrl + moveScene + GameConfig.getQueryStringWithUUID() );
		}
		else if( moveScene != moveScene.Replace( "HT_", string.Empty ) )
		{
			moveScene = moveScene.Replace( "HT_", string.Empty );
			mainScene.OnClickBannerBrowser( moveScene );
		}

		// Logged for every click that passes the MainState check, even when no marker matches.
		GameHelper.Log("/*********************** Touch Banner");
    }
}
