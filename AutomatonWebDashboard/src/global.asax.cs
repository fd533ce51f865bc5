/*
 * Application-wide handlers: startup and shutdown are logged, and startup also points ResourceUtil
 * at this assembly's resources. Each request takes its culture from a Culture cookie when one is
 * set, and unhandled errors are logged with their full exception text.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Automaton.Web.Resources;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class Global : System.Web.HttpApplication
	{

		protected void Application_Start(Object sender, EventArgs e)
		{
			Log.Write(String.Format("Automaton Starting ({0})", DateTime.Now.ToString()));

			// Setup the resource manager for the main project
			ResourceUtil.SetCurrentResourceManager("Automaton.Web.Dashboard.Properties.Resources", typeof(Global).Assembly);
		}

		protected void Application_BeginRequest(object sender, EventArgs e)
		{
			// Check for culture if not exit
			if (Request.Cookies["Culture"] == null)
			{
				return;
			}

			string cultureValue = Request.Cookies["Culture"].Value;

			// An empty cookie value is skipped as well, so SetCulture only sees a non-empty value.
			if (string.IsNullOrEmpty(cultureValue))
			{
				return;
			}

			Utility.SetCulture(cultureValue);
		}

		protected void Application_End(Object sender, EventArgs e)
		{
			Log.Write(String.Format("Automaton Stopping ({0})", DateTime.Now.ToString()));
		}

		protected void Application_Error(Object sender, EventArgs e)
		{
			Exception err = Server.GetLastError();

			if (err == null)
			{
				Log.Write("Unhandled Application Error. No exception object.");
			}
			else
			{
				Log.Write("Unhandled Application Error. Exception: " + err.ToString());
			}
		}
	}
}
