/*
 * Shows either the raid info panel or the stage info panel under this object, depending on whether
 * the previous scene was "RaidMenu". The two children are found by name in Awake so that Start can
 * toggle them. Exactly one of the two is left active.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    public class SortieShowInfomation : MonoBehaviour
    {
        GameObject StageInfo;
        GameObject RaidInfo;

        void Awake()
        {
            //- エディタ表示状態初期化
            GameObject root = gameObject;
            StageInfo = root.transform.FindChild("StageInfo").gameObject;
            RaidInfo = root.transform.FindChild("RaidInfo").gameObject;
        }

        void Start()
        {
            if (Director.PrevScene == "RaidMenu")
            {
                RaidInfo.SetActive(true);
                StageInfo.SetActive(false);
            }
            else
            {
                StageInfo.SetActive(true);
                RaidInfo.SetActive(false);
            }
        }

        void Update()
        {

        }
    }
}
