/*
 * Hands the whole request to ChangesetRender.ProcessRequest, but only once a server connection
 * exists.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TeamFoundationExtensions;
using TeamFoundationExtensions.Controls;

namespace Automaton.Web.Dashboard
{
	public class ChangesetViewer : System.Web.UI.Page
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (BuildManager.Instance.Server == null)
			{
				return;
			}

			ChangesetRender.ProcessRequest(Context);
		}
	}
}
