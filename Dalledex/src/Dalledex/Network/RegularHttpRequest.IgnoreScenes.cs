using UnityEngine;

namespace Dalledex.Network
{
    public partial class RegularHttpRequest
    {
        /// <summary>
        /// Keep-alive stays off while a scene named in IgnoreScenes is loaded.
        /// </summary>
        private void setValidScene()
        {
            DisabledScene = IgnoreScenes != null && IgnoreScenes.Contains(Application.loadedLevelName);
        }
    }
}
