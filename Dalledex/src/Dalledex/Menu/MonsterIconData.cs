/*
 * Component that keeps a Monster, an id and a party and slot pair on an icon object.
 * MonsterBoxMenberIconCreate writes BaseMonster when it builds an icon and reads it back when it
 * refreshes lock marks.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
    public class MonsterIconData : MonoBehaviour
    {
        private Monster _baseMonster;
        /// <summary>
        /// Plain get/set storage with no checks; nothing here keeps BaseMonsterId in step with
        /// BaseMonster.
        /// </summary>
        private int _baseMonsterId;
        private int _partyId;
        private int _partySlotId;

        public int BaseMonsterId
        {
            get
            {
                return _baseMonsterId;
            }
            set
            {
                _baseMonsterId = value;
            }
        }

        public Monster BaseMonster
        {
            get
            {
                return _baseMonster;
            }
            set
            {
                _baseMonster = value;
            }
        }

        public int PartyId
        {
            get
            {
                return _partyId;
            }
            set
            {
                _partyId = value;
            }
        }

        public int PartySlotId
        {
            get
            {
                return _partySlotId;
            }
            set
            {
                _partySlotId = value;
            }
        }
    }
}
