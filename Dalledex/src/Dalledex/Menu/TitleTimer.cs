/*
 * Counts idle seconds on the title screen while tutorial progress is above 0 and below
 * int.MaxValue. When sec reaches 0 it sets TitleMenuData.PlayMovieFlag, refills sec to 30 and
 * requests root_id 4 from SceneTitleMenu. The title buttons reset sec to restart the count.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class TitleTimer : MonoBehaviour
    {
        private float intervalTime = 0;
        private TitleMenuData _titleMenuData;

        [SerializeField]
        public long sec = 30;
        void Awake()
        {
            _titleMenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
        }

        void Start()
        {

        }

        void Update()
        {
            if (0 < Director.GameData.TutorialProgress && Director.GameData.TutorialProgress < int.MaxValue)
            {
                TimeCounter();
            }
        }

        public void TimeCounter()
        {
            intervalTime += Time.deltaTime;

            if (intervalTime >= 1.0f)
            {
                CountTimer();
                // The interval is reset to zero rather than reduced by 1, so an overshoot such as
                // 1.02 seconds loses its extra 0.02.
                intervalTime = 0.0f;
            }
        }

        public void CountTimer()
        {
            //decrement time
            sec -= 1;


            if (sec <= 0)
            {
                _titleMenuData.PlayMovieFlag = true;
                sec = 30;
                SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
                sceneTitle.root_id = 4;
            }
        }
    }
}
