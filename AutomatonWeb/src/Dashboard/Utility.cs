/*
 * Reads dashboard parameters from the current request's query string and sets the calling thread's
 * culture. Each getter returns null rather than an empty string when its key is absent or blank.
 */
using System.Web;
using System.Globalization;
using System.Threading;

namespace Automaton.Web.Dashboard 
{
	public static class Utility
	{
		/// <summary>
		/// Sets both UI and formatting culture on the current thread. If the CultureInfo
		/// constructor throws, for example on an unknown or null name, the exception is swallowed
		/// and neither culture changes.
		/// </summary>
		public static void SetCulture(string cultureName) {
			try
			{
				CultureInfo ci = new CultureInfo(cultureName);
				Thread.CurrentThread.CurrentUICulture = ci;
				Thread.CurrentThread.CurrentCulture = ci;
			}
			catch {}
		}

		public static string CurrentTeamBuildPath
		{
			get
			{
                // Needs a live HttpContext. A request with ?path= and no value gives null here,
                // not an empty string; the same holds for the getters below.
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["path"]))
                    return HttpContext.Current.Request.QueryString["path"];

				return null;
			}
		}

        public static string CurrentTeamBuildUri
        {
            get
            {
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["buildUri"]))
                    return HttpContext.Current.Request.QueryString["buildUri"];

                return null;
            }
        }

		public static string CurrentType
		{
			get
			{
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["type"]))
                    return HttpContext.Current.Request.QueryString["type"];

				return null;
			}
		}

        public static string CurrentFormat
        {
            get
            {
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["format"]))
                    return HttpContext.Current.Request.QueryString["format"];

                return null;
            }
        }
	}
}
