using System.Web;
using TeamFoundationExtensions.Controls;

namespace Automaton.Web.Dashboard
{
	/// <summary>
	/// Returns the details panel of a build row: ?id=&lt;row&gt;&amp;path=&lt;server path&gt;
	/// </summary>
	public class BuildPanel : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			BuildDetailsRender.ProcessRequest(context);
		}
	}
}
