/*
 * Base for requests that keep their parameters in a Data table, which goes into the request body
 * under the "data" key only when build() runs.
 */
using System.Collections;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class ContainerHttpRequest : HttpRequest
	{
		public Hashtable Data
		{
			get;
			set;
		}

		public ContainerHttpRequest(string url) : base(url)
		{
			this.Data = new Hashtable();
		}

		public virtual void build()
		{
			base.Body["data"] = this.Data;
		}
	}
}
