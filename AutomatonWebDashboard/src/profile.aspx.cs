/*
 * Lets the user choose a UI culture. On the first request it preselects the current thread's UI
 * culture. A change stores the choice in a "Culture" cookie and redirects back to this page as a
 * fresh request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Automaton.Web.Dashboard
{
    public class ProfilePage : Page
    {
        protected DropDownList listCulture;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                listCulture.SelectedValue =
                    System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            }
        }

        protected void listCulture_SelectedIndexChanged(object sender, EventArgs e)
        {
            HttpCookie cookie = new HttpCookie("Culture", listCulture.SelectedValue);
            // Setting an expiry makes the cookie last a year; without it, the cookie would end
            // with the browser session.
            cookie.Expires = DateTime.Now.AddYears(1);
            Response.Cookies.Add(cookie);

            Response.Redirect("profile.aspx");
        }
    }
}
