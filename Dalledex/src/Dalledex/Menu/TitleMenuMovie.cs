/*
 * Plays the title movie once each time TitleMenuData.PlayMovieFlag is set; Update clears the flag,
 * so one request starts one coroutine. After the full-screen movie call, the coroutine waits two
 * frames and then sets the title scene's root_id to Title_MENU, which makes the movie state fade
 * out to the menu.
 */
using UnityEngine;
using System.Collections;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;


namespace Dalledex.Menu
{
	public class TitleMenuMovie : MonoBehaviour
	{
		private TitleMenuData _titleMenuData;

		private string movPath = "http://203.0.113.10/Movie/movie.m4v";
		
		private void Start()
		{
			_titleMenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
		}

		/// <summary>
		/// Movie再生
		/// </summary>
		private IEnumerator PlayStreamingVideo(string url)
		{
			// CancelOnInput lets a touch end playback.
			Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput);
			
			//動画を見終わった後のやつがないので強制遷移
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			SceneTitleMenu sce = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();

			sce.root_id = (int)SceneTitleMenu.TitleMenu_ROOT_ID.Title_MENU;
		}

		private void Update()
		{
			if(_titleMenuData.PlayMovieFlag)
			{
				_titleMenuData.PlayMovieFlag = false;
				StartCoroutine(PlayStreamingVideo(movPath));
			}
		}
	}
}
