/*
 * Shows a value balloon over an option slider while it is pressed and hides it two seconds after
 * release. _baloonID picks the child: 0 for the BGM balloon, 1 for the SE balloon.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.Menu
{
	public class OptionMenuBaloon : MonoBehaviour
	{
        public int _baloonID;

        private string _baloon;
        private GameObject Baloons;
        /// <summary>
        /// ac is true while pressed; a pending hide checks it, so a press within the two seconds
        /// keeps the balloon visible.
        /// </summary>
        private bool ac;

		void Awake()
		{
            ac = false;
            // Only IDs 0 and 1 set a child name; the balloon is found once here and starts hidden.
            switch(_baloonID)
            {
            case 0:
                _baloon = "Slider_baloon_BGM";
                break;
            case 1:
                _baloon = "Slider_baloon_SE";
                break;
            }
            var Obj = gameObject;
            Baloons = Obj.transform.Find(_baloon).gameObject;
            Baloons.SetActive(false);
		}

        void OnPress(bool pressed)
        {
            if (pressed)
            {
                Baloons.SetActive(true);
                ac = true;
            }
            else
            {
                ac = false;
                StartCoroutine (hideBaloon (2.0f));
            }
        }

        IEnumerator hideBaloon(float time)
        {
                yield return new WaitForSeconds(time);
                if(!ac)
                Baloons.SetActive(false);
        }

        // Use this for initialization
        void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
        }
	}
}
