/*
 * Moves a sprite ball along an arc from a field cell to the player's locator, growing it as it
 * flies, then hides it. ChangeBallThrow sets the end points and the sprite and starts the flight;
 * Update then drives it with a timer that runs from 0 to 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex
{
  namespace Battle
  {
    /// <summary>
    /// 属性変化の玉演出
    /// </summary>
    public class BattleChangeBall : MonoBehaviour
    {
      /// <summary>
      /// The flight lasts this many seconds: timer advances by DeltaTime divided by 0.4.
      /// </summary>
      private const float UseTime = 2f * 0.2f;
      private float timer;
      private bool startFlg;
      private bool finished;

      [SerializeField]
      List<Sprite> sprite = new List<Sprite>();

      Vector3 startPosition=default(Vector3);
      Vector3 endPosition=default(Vector3);

      /// <summary>終了しているかどうか</summary>
      public bool IsFinished { get { return finished; } }

      /// <summary>
      /// 投丁
      /// </summary>
      /// <param name="start">マスの左下</param>
      /// <param name="element">何の属性に変わるかのカラー</param>
      public void ChangeBallThrow(Vector3 start, int element)
      {
        startPosition = SingletonBase<BattleController>.Instance.StateToFieldPoint(start);
        endPosition = (this.transform.Find("/Player/Locator").position);
        // element indexes the serialized sprite list, so it must be within that list's range.
        transform.GetComponent<SpriteRenderer>().sprite = sprite[element];
        startFlg = true;
      }

      /// <summary>
      /// 更新
      /// </summary>
      void Update()
      {
        if (startFlg)
        {
          // Sideways movement eases out: the ball reaches the end point at timer 1, since
          // sin(0.5·π) is 1. At timer 0.5, t is about 0.707, so the ball is about 71% of the way
          // there at a scale of about 0.88.
          float t = Mathf.Sin(Mathf.Clamp01(timer / 2f) * Mathf.PI);
          float x = Mathf.Lerp(startPosition.x, endPosition.x, t);
          float y = Mathf.Lerp(startPosition.y, endPosition.y, t);
          float scale = Mathf.Lerp(0.6f, 1.0f, t);
          // This second curve peaks at timer 0.5 and adds up to 1.5 units of height, then falls
          // back to 0 at timer 1.
          t = Mathf.Sin(Mathf.Clamp01(timer) * Mathf.PI);
          y += Mathf.Lerp(0.0f, 1.5f, t);
          transform.position = new Vector3(x,y, -1.0f);
          transform.localScale = new Vector3(scale, scale, 1f);
          // After the flight ends, the first frame sets IsFinished and the next one deactivates
          // the object, so readers have one frame to see the flag.
          if (timer > 1f)
          {
            if (!finished)
            {
              finished = true;
            }
            else
            {
              gameObject.SetActive(false);
            }
          }
          else
          {
            timer += Director.DeltaTime/UseTime;
          }
        }
      }
    }
  }
}
