/*
 * Plays the title movie from GameConfig.Movie_Base_Url full-screen once per component, on the
 * first Update, and then tells SceneTitleMovie where to go. Players with tutorial progress above 0
 * can cancel by input and return to TitleMenu; others get a movie with no controls and go to
 * HomeMenu.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.Movie
{
public class TitleMovie : MonoBehaviour {

  private bool PlayMovieFlag = false;
  private string movPath = GameConfig.Movie_Base_Url + "/movie.m4v";

  void Start()
  {
    GameHelper.Log("Movie:" + movPath);
  }

  IEnumerator FirstPlayStreamingVideo(string url)
  {
    // Handheld.PlayFullScreenMovie pauses Unity while the movie plays, so the code after it runs
    // once playback has ended.
    Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden);
    yield return new WaitForEndOfFrame();

    yield return new WaitForEndOfFrame();

    SceneTitleMovie sce = GameObject.Find("TitleMenu").GetComponent<SceneTitleMovie>();
    sce.root_id = (int)SceneTitleMovie.TitleMenu_ROOT_ID.Title_HOME;
  }

  //会台目以降に呼ばれる再生方法
  IEnumerator PlayStreamingVideo(string url)
  {
    Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput);
    yield return new WaitForEndOfFrame();

    yield return new WaitForEndOfFrame();
    // Progress is read again after playback to choose between TitleMenu and HomeMenu.
    if(0<Director.GameData.TutorialProgress)
    {
      SceneTitleMovie sce = GameObject.Find("TitleMenu").GetComponent<SceneTitleMovie>();
      sce.root_id = (int)SceneTitleMovie.TitleMenu_ROOT_ID.Title_TITLE;
    }else
    {
      SceneTitleMovie sce = GameObject.Find("TitleMenu").GetComponent<SceneTitleMovie>();
      sce.root_id = (int)SceneTitleMovie.TitleMenu_ROOT_ID.Title_HOME;
    }
  }
  /// <summary>
  /// MyPage、HomeMenu、TitleMenuからムービーシーンへ呼ばれる。
  /// 呼ばれるたびに毎回動画を再生するので、ここでフラグを立たせてどこからでも行けるようにしています
  /// </summary>
  void Update()
  {
    // The flag lets a playback coroutine start only on the first Update.
    if (!PlayMovieFlag)
    {
      PlayMovieFlag = true;
      //ﾁｭｰﾄﾘｱﾙ進行度が0以上なら動画だけ再生
      if (0 < Director.GameData.TutorialProgress)
      {
        StartCoroutine(PlayStreamingVideo(movPath));
      }
      else
      {
        StartCoroutine(FirstPlayStreamingVideo(movPath));
      }
    }
  }
}
}
