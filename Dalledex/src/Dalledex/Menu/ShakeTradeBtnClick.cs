/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeTradeBtnClick : MonoBehaviour 
	{
	
	}
}
