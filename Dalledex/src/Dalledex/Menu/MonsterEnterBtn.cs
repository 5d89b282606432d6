/*
 * Shows the EnterButton child only while the current selection differs from its saved copy,
 * checking every frame.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
    public class MonsterEnterBtn : MonoBehaviour
    {
        MonsterBoxData _monsterData;



        // Use this for initialization
        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
        }


        // Update is called once per frame
        void Update()
        {
            if (SelectMonsterCheck())
            {
                transform.FindChild("EnterButton").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("EnterButton").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The selections differ when their counts differ or when any position holds a different
        /// monster Id, so the same Ids in another order count as a change. Equal counts keep the
        /// NowList index in range.
        /// </summary>
        private bool SelectMonsterCheck()
        {
            if (_monsterData.SelectMonsters.Count != _monsterData.SelectMonstersDummy.Count)
            {
                return true;
            }
            Monster[] NowList = _monsterData.SelectMonsters.ToArray();
            int count = 0;
            foreach (Monster mon in _monsterData.SelectMonstersDummy)
            {
                if (mon.Id != NowList[count].Id)
                {
                    return true;
                }
                count++;
            }
            return false;
        }
    }
}
