/*
 * Serves an RSS 2.0 feed of one build type's build history, taking the feed type, the description
 * format and the build type's server path from the query through Utility. ProcessRequest finds the
 * build type in BuildManager's cached list and fetches all of its builds from the build store. It
 * sorts them with BuildDataComparer and writes one item per build straight into the response.
 * Describe renders each build's fields in the chosen format and returns them as the text of that
 * item's description.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using Microsoft.TeamFoundation.Build.Proxy;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	/// <summary>
	/// RSS 2.0 feeds: ?type=buildhistory&amp;format=text|xml|xhtml&amp;path=&lt;server path&gt; lists
	/// the build type's builds, newest first.
	/// </summary>
	public class Rss : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			// Only buildhistory is served. Any other type gets a 404 before anything is fetched.
			if (Utility.CurrentType != "buildhistory")
			{
				throw new HttpException(404, String.Format("Unknown feed type: {0}", Utility.CurrentType));
			}

			// Without a format the feed falls back to Text. The parse ignores case, so
			// format=xhtml or XHTML both give FeedEncoding.XHtml, while an unknown name makes
			// Enum.Parse throw.
			FeedEncoding encoding = (FeedEncoding)Enum.Parse(typeof(FeedEncoding), Utility.CurrentFormat ?? FeedEncoding.Text.ToString(), true);
			TeamBuild build = BuildManager.Instance.GetBuild(Utility.CurrentTeamBuildPath);
			BuildData[] history = BuildManager.Instance.BuildStore.GetListOfBuilds(build.BuildType.TeamProject, build.BuildType.Name);
			Array.Sort(history, new BuildDataComparer(true));

			string site = new Uri(context.Request.Url, context.Request.ApplicationPath.TrimEnd('/') + "/").ToString();

			context.Response.ContentType = "application/rss+xml";
			// The writer wraps the response's own output. The Flush at the end pushes out whatever
			// the XmlTextWriter still buffers.
			XmlTextWriter writer = new XmlTextWriter(context.Response.Output);
			writer.WriteStartDocument();
			writer.WriteStartElement("rss");
			writer.WriteAttributeString("version", "2.0");
			writer.WriteStartElement("channel");
			writer.WriteElementString("title", String.Format("{0} / {1} builds", build.BuildType.TeamProject, build.BuildType.Name));
			writer.WriteElementString("link", site + "build.aspx?path=" + HttpUtility.UrlEncode(build.BuildType.ServerPath));
			writer.WriteElementString("description", build.BuildType.Description);

			foreach (BuildData data in history)
			{
				writer.WriteStartElement("item");
				writer.WriteElementString("title", String.Format("{0}: {1}", data.BuildNumber, data.BuildStatus));
				writer.WriteElementString("link", site + "buildDetails.aspx?buildUri=" + HttpUtility.UrlEncode(data.BuildUri));
				writer.WriteElementString("guid", data.BuildUri);
				// The "r" pattern labels the time GMT but does not convert it, so the local start
				// time is made UTC first.
				writer.WriteElementString("pubDate", data.StartTime.ToUniversalTime().ToString("r"));
				// Describe returns markup as a plain string, and WriteElementString escapes it.
				// XML and XHTML descriptions therefore travel as escaped text inside description.
				writer.WriteElementString("description", Describe(data, encoding));
				writer.WriteEndElement();
			}

			writer.WriteEndDocument();
			writer.Flush();
		}

		/// <summary>
		/// The build's fields as plain text lines, an XML element or an XHTML table.
		/// </summary>
		private static string Describe(BuildData data, FeedEncoding encoding)
		{
			// One name/value row per field. The "s" pattern gives the sortable ISO 8601 form with
			// no time zone.
			string[,] fields = {
				{ "Status", data.BuildStatus },
				{ "Quality", data.BuildQuality },
				{ "RequestedBy", data.RequestedBy },
				{ "Started", data.StartTime.ToString("s") },
				{ "Finished", data.FinishTime.ToString("s") },
				{ "DropLocation", data.DropLocation }
			};

			// Text lines are written to output directly, while XML goes through writer. In Text
			// mode writer receives nothing, so the two never interleave in the one StringWriter.
			StringWriter output = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(output);

			if (encoding != FeedEncoding.Text)
			{
				// In XML mode the field names become element names, so any field added to the
				// table needs a valid XML name.
				writer.WriteStartElement(encoding == FeedEncoding.Xml ? "build" : "table");
			}

			for (int i = 0; i < fields.GetLength(0); i++)
			{
				switch (encoding)
				{
					case FeedEncoding.Text:
						// Text mode ends each field with a bare "\n".
						output.Write("{0}: {1}\n", fields[i, 0], fields[i, 1]);
						break;

					case FeedEncoding.Xml:
						writer.WriteElementString(fields[i, 0], fields[i, 1]);
						break;

					case FeedEncoding.XHtml:
						writer.WriteStartElement("tr");
						writer.WriteElementString("th", fields[i, 0]);
						writer.WriteElementString("td", fields[i, 1]);
						writer.WriteEndElement();
						break;
				}
			}

			if (encoding != FeedEncoding.Text)
			{
				writer.WriteEndElement();
			}

			writer.Flush();
			return output.ToString();
		}
	}
}
