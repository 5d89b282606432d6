using System;
using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// One entry of a unit's alias table: the name its commands use and the loaded asset behind it.
	/// </summary>
	[Serializable]
	public class PLObjAliasPair
	{
		[SerializeField]
		private string _alias;
		
		[SerializeField]
		private UnityEngine.Object _object;
		
		
		public PLObjAliasPair(string alias, UnityEngine.Object obj)
		{
			this._alias = alias;
			this._object = obj;
		}
		
		
		public string Alias { get { return this._alias; } }
		public UnityEngine.Object Object { get { return this._object; } }
	}
}
