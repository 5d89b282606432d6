using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Names of the neighbouring picture-book pages; null where the page is the first or the last.
    /// </summary>
    public class IllustratedSlidParam : MonoBehaviour
    {
        public string LeftId;
        public string RightId;
    }
}
