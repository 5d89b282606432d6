/*
 * Raises the transfer input panel and toggles the placeholder text for two password fields. Awake
 * finds the TransferMenuPosition panel, both placeholder labels and both UIInput fields by object
 * name. InputID picks which field this instance drives: ToMain means the first field and any other
 * value the second. Selecting a field raises the panel (y 250 for the first, 400 for the second)
 * and hides its placeholder. Deselecting it, or holding Escape on Android, lowers the panel to 0
 * and shows the placeholder only when the field is empty.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Menu
{
    public class TransferMenuInputChange : MonoBehaviour 
    {
        private TransferMenuPosition _transferMenuPosition;
        /// <summary>
        /// Compared with TRANSFER_SCENE_MODE.ToMain. Equal drives InputPW1 and PW1DefaultTextFont;
        /// anything else drives InputPW2 and PW2DefaultTextFont.
        /// </summary>
        public int InputID;
        private GameObject txt1;
        private GameObject txt2;
        private UIInput pw1;
        private UIInput pw2;
        

        // Use this for initialization
        void Awake()
        {
            _transferMenuPosition = GameObject.Find("TransferMenuGetID").GetComponent<TransferMenuPosition>();
            txt1 = GameObject.Find("PW1DefaultTextFont").gameObject;
            txt2 = GameObject.Find("PW2DefaultTextFont").gameObject;
            pw1 = GameObject.Find("InputPW1").GetComponent<UIInput>();
            pw2 = GameObject.Find("InputPW2").GetComponent<UIInput>();
        }

        void Start ()
        {

        }

        // Update is called once per frame
        void Update ()
        {
            // Polled every frame because Input.GetKey stays true while Escape is held, so the body
            // repeats on each frame the key is down.
            OnExitInputAndroid();
        }

        public void OnExitInputAndroid()
        {

            if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            {
                // Hides the text line shown above the on-screen keyboard before the panel is
                // lowered.
                TouchScreenKeyboard.hideInput = true;
                _transferMenuPosition.MoveDown();

                if (InputID == (int)TransferMenuData.TRANSFER_SCENE_MODE.ToMain)
                {
                    // A null or zero-length value counts as empty and brings the placeholder back;
                    // a value "a" has length 1 and keeps it hidden.
                    if (pw1.value != null && 1 <= pw1.value.Length)
                    {
                        txt1.SetActive(false);
                    }
                    else
                    {
                        txt1.SetActive(true);
                    }
                }
                else
                {
                    if (pw2.value != null && 1 <= pw2.value.Length)
                    {
                        txt2.SetActive(false);
                    }
                    else
                    {
                        txt2.SetActive(true);
                    }
                }

                
            }
        }    

        /// <summary>
        /// NGUI sends true when the field gains focus and false when it loses it, so exactly one of
        /// the two branches below runs.
        /// </summary>
        void OnSelect(bool isSelected)
        {
            GameHelper.Log("Touch");

            if (isSelected)
            {
                if (InputID == (int)TransferMenuData.TRANSFER_SCENE_MODE.ToMain)
                {
                	_transferMenuPosition.MoveUp_U();
                    txt1.SetActive(false);
                }
                else
                {
                	_transferMenuPosition.MoveUp_D();
                    txt2.SetActive(false);
                }
            }

            if (!isSelected)
            {
            	_transferMenuPosition.MoveDown();

                if (InputID == (int)TransferMenuData.TRANSFER_SCENE_MODE.ToMain)
                {
                    if (pw1.value != null && 1 <= pw1.value.Length)
                    {
                        txt1.SetActive(false);
                    }
                    else
                    {
                        txt1.SetActive(true);
                    }
                }
                else
                {
                    if (pw2.value != null && 1 <= pw2.value.Length)
                    {
                        txt2.SetActive(false);
                    }
                    else
                    {
                        txt2.SetActive(true);
                    }
                }

            }
        }    
    }
}
