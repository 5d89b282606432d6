/*
 * Declares a scene class on SceneDalledexBase whose Start and Update overrides are empty and never
 * call the base versions.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Network;
using Dalledex.Menu;
using MiniJSON;

namespace Dalledex.Menu
{
    // プレゼントBOX本体スクリプト(プレゼントボタンを押した時のやつ)
    public class SceneMessageBox : SceneDalledexBase
    {
        protected override void Start()
        {
        }
        
        protected override void Update()
        {
        }
    }
}
