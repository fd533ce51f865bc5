/*
 * Code-behind for the admin section's master page: it only declares protected fields for the
 * layout's controls, which ASP.NET wires to the markup's controls by ID, and its load handler does
 * nothing.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Automaton.Web.Dashboard.Admin
{
    public class MasterPage : System.Web.UI.MasterPage
    {
        protected HtmlForm form1;
        protected Image Image1;
        protected Menu Menu1;
        protected SiteMapDataSource SiteMapDataSource1;
        protected ContentPlaceHolder contentMain;
        protected Label labelError;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
