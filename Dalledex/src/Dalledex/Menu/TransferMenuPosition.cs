/*
 * Moves its object vertically in local space: MoveUp_U to y 250, MoveUp_D to y 400 and MoveDown
 * back to 0. TransferMenuInputChange calls these when a field gains or loses focus.
 */
using UnityEngine;
using Dalledex;

namespace Dalledex.Menu
{
    public class TransferMenuPosition : MonoBehaviour 
    {

        public void MoveUp_U()
        {
            transform.localPosition = new Vector3(0,250,0);
        }

        public void MoveDown()
        {
            transform.localPosition = new Vector3(0,0,0);
        }

        public void MoveUp_D()
        {
            transform.localPosition = new Vector3(0,400,0);
        }
    
        void Start ()
        {

        }
    
        void Update ()
        {

        }
    }
}
