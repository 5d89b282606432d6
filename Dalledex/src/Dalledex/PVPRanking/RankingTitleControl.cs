/*
 * Shows either the current-event title object or the after-event one, depending on the shared
 * RankingMenuData's IsEvent flag. The choice is made once, on the first Update.
 */
using UnityEngine;

namespace Dalledex
{
	namespace PVPRanking
	{
		public class RankingTitleControl : MonoBehaviour
		{
			[SerializeField]
			public GameObject NowEventObj;
			[SerializeField]
			public GameObject AfterEventObj;

			RankingMenuData _rankingmenuData;
			/// <summary>
			/// Set on the first Update, so later changes to IsEvent are not reflected.
			/// </summary>
			private bool updateFlag;

			void Awake()
			{
				_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			}

			void Start()
			{
				GameHelper.Log(_rankingmenuData.IsEvent);
			}

			void Update()
			{
				if (!updateFlag)
				{
					updateFlag = true;
					if (_rankingmenuData.IsEvent)
					{
						NowEventObj.SetActive(true);
						AfterEventObj.SetActive(false);
					}
					else
					{
						NowEventObj.SetActive(false);
						AfterEventObj.SetActive(true);
					}
				}
			}
		}
	}
}
