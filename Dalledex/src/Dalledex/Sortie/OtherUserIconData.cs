/*
 * Component that holds the helper user (OtherUser) or the monster (Monster) a UI object stands
 * for; ForeignIconCreate sets the user and clears the monster.
 */
using UnityEngine;

using Dalledex.Model;

namespace Dalledex.Sortie
{
	public class OtherUserIconData : MonoBehaviour {
		private OtherUser			_otherUserData;
		public OtherUser OtherUserData
		{
			get {
				return _otherUserData;
			}
			set {
				_otherUserData = (OtherUser)value;
			}
		}
		
		private Monster			_monsterData;
		public Monster MonsterData
		{
			get {
				return _monsterData;
			}
			set {
				_monsterData = (Monster)value;
			}
		}
	}
}
