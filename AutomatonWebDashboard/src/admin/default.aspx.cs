/*
 * Code-behind for the admin default page; its load handler is empty, so the page adds no
 * server-side behaviour of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard.Admin
{
    public class Default : Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
