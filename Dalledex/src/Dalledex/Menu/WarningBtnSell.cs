/*
 * Confirms a sale by sending the server sell request and then closing the sell warning; the no
 * button only closes it.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnSell : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			MonsterBoxData component2 = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			component2.OnServerSellMonster_();
			component.WarningDisp(false, "WarningSell");
		}

		public void OnNoClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningSell");
		}
	}
}
