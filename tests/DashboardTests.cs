/*
 * Checks the dashboard's pages, handlers and SOAP service from end to end. DashboardTests shares
 * one Dashboard per class through IClassFixture, so every test sees the changes the others make to
 * server.xml, web.config and settings. Several tests therefore switch a setting back at their end.
 * Each test opens its own Browser, gets pages, posts their forms back, and asserts on the HTML and
 * on server.xml. WizardTests starts its own unconfigured dashboard and walks the setup wizard
 * until the site is connected.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Tests
{
    public class DashboardTests : IClassFixture<Dashboard>
    {
        /// <summary>
        /// URL-encoded server paths for query strings: $ as %24 and / as %2f.
        /// </summary>
        public const string Nightly = "%24%2fAlpha%2fTeamBuildTypes%2fNightly%2fTFSBuild.proj";

        public const string Main = "%24%2fBeta%2fTeamBuildTypes%2fMain%2fTFSBuild.proj";

        /// <summary>
        /// Build panel handler for Main with id 4; the id reappears in the panel's element ids,
        /// e.g. actionBuildDetails4.
        /// </summary>
        public const string Panel = "buildPanel.ashx?id=4&path=" + Main;

        private Dashboard _dashboard;

        public DashboardTests(Dashboard dashboard)
        {
            _dashboard = dashboard;
        }

        [Fact]
        public void HomeListsTypesAndForcesAndStopsBuilds()
        {
            Browser browser = _dashboard.Open();

            string page = browser.Get("default.aspx");
            Assert.Contains("Alpha / Nightly", page);
            Assert.Contains("Gamma / Ci", page);
            Assert.Contains("Main_10", page);

            // Getting the home page with a type's path starts a build of it. The page shows
            // Running with a Stop button, and the build record in server.xml carries status id 0.
            page = browser.Get("default.aspx?path=" + Nightly);
            Assert.Contains("Stop Build", page);
            Assert.Contains("<td>Running</td>", page);
            Assert.Contains("<BuildStatusId>0</BuildStatusId>", _dashboard.ServerXml);

            // Stopping changes that record's status id to 300.
            browser.Get("default.aspx?stop=true&path=" + Nightly);
            Assert.Contains("<BuildStatusId>300</BuildStatusId>", _dashboard.ServerXml);
            // The page shows Stopped only after the build has ended, so it is polled.
            StandIn.WaitFor(() => browser.Get("default.aspx").Contains("<td>Stopped</td>"));

            // The backslash escapes $ for the regex in Post, so this matches the edit link of the
            // row named ctl01.
            page = browser.Post("__EVENTTARGET", "ctl01\\$linkEdit");
            // Which type the edit row shows depends on list order, so any of the three is
            // accepted.
            Assert.Matches("value=\"(Nightly|Main|Ci)\" name=\"[^\"]*BuildName\"", page);
            page = browser.Post("__EVENTTARGET", "linkCancel");
            Assert.DoesNotContain("BuildName", page);
            Assert.Contains("Alpha / Nightly", page);
        }

        [Fact]
        public void BuildPageShowsHistoryNewestFirstAndDeletesABuild()
        {
            Browser browser = _dashboard.Open();

            string page = browser.Get("build.aspx?path=" + Main);
            Assert.Contains("Main build", page);
            Assert.Contains("Main.sln<br />Tools.sln", page);
            Assert.Contains("rss.ashx?type=buildhistory&amp;format=xhtml&amp;path=" + Main, page);
            // Newlines are removed so . can match across rows. The trailing < makes the last match
            // Main_1 rather than Main_10.
            Assert.Matches("Main_10.*Main_9.*Main_1<", page.Replace("\n", ""));

            // Opening the page with a buildUri selects build 9, and posting the form back with no
            // fields deletes it from server.xml.
            browser.Get("build.aspx?path=" + Main + "&buildUri=vstfs%3a%2f%2f%2fBuild%2fBuild%2f9");
            Assert.Contains("Main_9", _dashboard.ServerXml);
            page = browser.Post();
            Assert.Contains("Main_10", page);
            Assert.DoesNotContain("Main_9", page);
            Assert.DoesNotContain("Main_9", _dashboard.ServerXml);

            // Choosing a type in listBuilds posts back and switches the page to that type.
            page = browser.Post("listBuilds", "$/Alpha/TeamBuildTypes/Nightly/TFSBuild.proj");
            Assert.Contains("Nightly build", page);
        }

        [Fact]
        public void BuildDetailsShowChangesetsWorkItemsTestsAndCoverage()
        {
            string page = _dashboard.Open().Get("buildDetails.aspx?buildUri=vstfs%3a%2f%2f%2fBuild%2fBuild%2f10");

            // The drop link is the type's drop location plus the build number.
            Assert.Contains("\\\\drops\\Main\\Main_10", page);
            Assert.Contains("<a href=\"changes.aspx?id=2\">2</a>", page);
            Assert.Contains("Crash on start", page);
            // A test run with its run id followed by two counts (12 and 11), then its coverage
            // percentage.
            Assert.Contains("<td>run-42</td><td>12</td><td>11</td>", page);
            Assert.Contains("<td>25 %</td>", page);
            Assert.Contains("<td>run-43</td>", page);
            Assert.Contains("<td>Tools.dll</td>", page);
        }

        [Fact]
        public void ChangesListNewestFirstHonourItemsAndProjectAndOpenOne()
        {
            Browser browser = _dashboard.Open();

            string page = browser.Get("changes.aspx");
            Assert.Contains("<th>Changeset</th>", page);
            // The expand ids follow the changeset numbers. The closing quote after expand1 keeps
            // it from matching a longer id such as expand10.
            Assert.Matches("expand3.*expand2.*expand1\"", page.Replace("\n", ""));
            Assert.Contains("<td>ann</td>", page);

            // items=1 keeps only the newest changeset.
            page = browser.Get("changes.aspx?items=1");
            Assert.Contains("expand3", page);
            Assert.DoesNotContain("expand2", page);

            // The project filter $/Beta keeps changeset 2 and drops changeset 3.
            page = browser.Post("listProjects", "$/Beta");
            Assert.Contains("expand2", page);
            Assert.DoesNotContain("expand3", page);

            page = browser.Get("changes.aspx?id=1");
            Assert.Contains("expand1", page);
            Assert.DoesNotContain("expand3", page);
            // A changeset opened by id is expanded at load through a ViewDetails call.
            Assert.Contains("ViewDetails(document.getElementById('expand1'));", page);

            // A page written into the running site checks the SpecificResource expression: its
            // result, Comment, lands in the label's font-family style.
            File.WriteAllText(Path.Combine(_dashboard.Site, "resource.aspx"), "<%@ Page Language=\"C#\" %><asp:Label runat=\"server\" Font-Names=\"<%$ SpecificResource:Comment %>\" />");
            Assert.Contains("font-family:Comment;", browser.Get("resource.aspx"));
        }

        [Fact]
        public void SourceShowsTheWarningUntilViewSourceIsEnabledInSettings()
        {
            Browser browser = _dashboard.Open();

            Assert.Contains("Viewing source files is disabled", browser.Get("source.aspx?path=%24%2fAlpha%2fApp.cs"));
            File.WriteAllText(Path.Combine(_dashboard.Folder, "$/Alpha/R&D.txt"), "");
            // & has to be sent as %26 in the query and comes back HTML-encoded in the page.
            Assert.Contains("$/Alpha/R&amp;D.txt</span>", browser.Get("source.aspx?path=%24%2fAlpha%2fR%26D.txt"));

            browser.Get("admin/settings.aspx");
            Assert.Contains("enabled", browser.Post("btnViewSource", "Enable View Source"));
            Assert.Contains("viewSource=\"True\"", File.ReadAllText(_dashboard.WebConfig));

            // The rendered source is only checked after a restart that picks up the saved
            // web.config; the same browser works because the port is kept.
            _dashboard.Restart();
            // The tab comes out as three &nbsp;, CRLF as <br/>, and < and && HTML-escaped.
            Assert.Contains("class&nbsp;App<br/>{<br/>&nbsp;&nbsp;&nbsp;bool&nbsp;a&nbsp;=&nbsp;1&nbsp;&lt;&nbsp;2&nbsp;&amp;&amp;&nbsp;true;", browser.Get("source.aspx?path=%24%2fAlpha%2fApp.cs"));
            // View source is switched off again so other tests find the warning.
            browser.Get("admin/settings.aspx");
            browser.Post("btnViewSource", "Disable View Source");
        }

        [Fact]
        public void ProfileCultureChangesHowDatesAreWritten()
        {
            Browser browser = _dashboard.Open();

            browser.Get("profile.aspx");
            // The culture is saved for this browser's session, so the following page writes dates
            // day first with dots.
            browser.Post("listCulture", "de-DE");

            Assert.Contains("03.01.2026 10:00:00", browser.Get("build.aspx?path=" + Main));
        }

        [Fact]
        public void SettingsSubscribeAndUnsubscribeAndKeepTheMessengerOn()
        {
            Browser browser = _dashboard.Open();

            browser.Get("admin/settings.aspx");
            // Subscribing writes subscriptions to server.xml addressed to the dashboard's
            // Service.asmx.
            string page = browser.Post("btnEnable", "Subscribe");
            Assert.Contains("Subscribed to events successfully.", page);
            Assert.Contains("<EventType>ProjectCreatedEvent</EventType>", _dashboard.ServerXml);
            Assert.Contains("/Service.asmx</Address>", _dashboard.ServerXml);

            // Unsubscribing lists the removed events, shows the Subscribe button again and leaves
            // no subscription in server.xml.
            page = browser.Post("btnDisable", "Unsubscribe");
            Assert.Contains("Unsubscribed to: CheckinEvent", page);
            Assert.Contains("Not subscribed", page);
            Assert.Contains("value=\"Subscribe\"", page);
            Assert.DoesNotContain("<EventType>", _dashboard.ServerXml);

            // Once started, the messenger is running again after a restart. The test stops it at
            // the end.
            Assert.Contains("Connected", browser.Post("btnMessenger", "Start Service"));
            _dashboard.Restart();
            Assert.Contains("Stop Service", browser.Get("admin/settings.aspx"));
            browser.Post("btnMessenger", "Stop Service");
        }

        [Fact]
        public void ServiceStartsBuildsOnCheckinReloadsOnNewProjectsAndLogsOthers()
        {
            // A check-in for Gamma starts a build of its Ci type through the service.
            _dashboard.Notify("<CheckinEvent><TeamProject>Gamma</TeamProject><Number>5</Number></CheckinEvent>");
            Assert.Contains("<BuildNumber>Ci_", _dashboard.ServerXml);

            Directory.CreateDirectory(Path.Combine(_dashboard.Folder, "$/Delta/TeamBuildTypes/New"));
            File.WriteAllText(Path.Combine(_dashboard.Folder, "$/Delta/TeamBuildTypes/New/TFSBuild.proj"), String.Format(StandIn.Project, "New", "false"));
            // The new type is not listed until a ProjectCreatedEvent makes the dashboard reload
            // its types.
            Assert.DoesNotContain("Delta / New", _dashboard.Open().Get("default.aspx"));
            _dashboard.Notify("<ProjectCreatedEvent><Name>Delta</Name></ProjectCreatedEvent>");
            Assert.Contains("Delta / New", _dashboard.Open().Get("default.aspx"));

            // An event type the service does not handle is only logged, with two spaces as
            // written.
            _dashboard.Notify("<BuildCompletionEvent />");
            Assert.Contains("UNKNOWN EVENT TYPE:  BuildCompletionEvent", _dashboard.Log);
            Assert.Contains("Automaton Starting", _dashboard.Log);
        }

        [Fact]
        public void ChangesetPanelListsFilesWorkItemsNotesAndPolicyWarnings()
        {
            Browser browser = _dashboard.Open();

            string page = browser.Get("changeset.aspx?id=1");
            // Each file links to the source page by its encoded server path, followed by the
            // change type and folder.
            Assert.Contains("<a href=\"source.aspx?path=%24%2fAlpha%2fApp.cs\">App.cs</a></td><td>Add</td><td>$/Alpha</td>", page);
            Assert.Contains("<td>Docs</td>", page);
            Assert.Contains("<td>Bug</td><td>7</td><td>Crash on start</td><td>Resolved</td>", page);
            Assert.Contains("<strong>Code Reviewer</strong><br />bob", page);
            Assert.Contains("Hotfix<br />", page);
            Assert.Contains("<td>Unit tests were not run</td>", page);

            // Changeset 0 gives an empty body rather than an error page.
            Assert.Equal("", browser.Get("changeset.aspx?id=0"));
        }

        [Fact]
        public void BuildPanelShowsTheTypeAndItsLastBuild()
        {
            string page = _dashboard.Open().Get(Panel);

            Assert.Contains("id=\"actionBuildDetails4\"", page);
            Assert.Contains("<td>/build/Main</td>", page);
            Assert.Contains(">\\\\drops\\Main</a>", page);
            Assert.Contains("Main.sln<br />Tools.sln<br />", page);
            Assert.Contains("<td>Main_10</td>", page);
            Assert.Contains("<td>CORP\\bob</td>", page);
        }

        [Fact]
        public void TasksFlipTheirSettingAndWording()
        {
            Browser browser = _dashboard.Open();
            string project = Path.Combine(_dashboard.Folder, "$/Beta/TeamBuildTypes/Main/TFSBuild.proj");

            // Each task.ashx call toggles the setting and returns the wording for the next toggle.
            // Here work items get skipped, the project file is changed and checked in with an
            // Automaton comment, and the link now offers to enable them.
            Assert.Equal("Enable Work Item on Build Error", browser.Get("task.ashx?action=WorkItemGeneration&path=" + Main));
            Assert.Contains("<SkipWorkItemCreation>true</SkipWorkItemCreation>", File.ReadAllText(project));
            Assert.Contains("<Comment>Automaton: SkipWorkItemCreation set to True</Comment>", _dashboard.ServerXml);
            Assert.Contains("<ServerItem>$/Beta/TeamBuildTypes/Main/TFSBuild.proj</ServerItem>", _dashboard.ServerXml);

            // With continuous integration off, a Beta check-in adds no Main build to server.xml.
            Assert.Equal("Enable Continuous Integration", browser.Get("task.ashx?action=ContinuousIntegration&path=" + Main));
            int builds = Regex.Matches(_dashboard.ServerXml, "<BuildType>Main<").Count;
            _dashboard.Notify("<CheckinEvent><TeamProject>Beta</TeamProject></CheckinEvent>");
            Assert.Equal(builds, Regex.Matches(_dashboard.ServerXml, "<BuildType>Main<").Count);

            // The panel shows the current wording of both tasks.
            string page = browser.Get(Panel);
            Assert.Contains("Enable Work Item on Build Error", page);
            Assert.Contains("Enable Continuous Integration", page);

            // Toggling both again restores the project file's settings for other tests.
            Assert.Equal("Disable Work Item on Build Error", browser.Get("task.ashx?action=WorkItemGeneration&path=" + Main));
            Assert.Contains("<SkipWorkItemCreation>false</SkipWorkItemCreation>", File.ReadAllText(project));
            Assert.Equal("Disable Continuous Integration", browser.Get("task.ashx?action=ContinuousIntegration&path=" + Main));
        }

        [Fact]
        public void FeedIsRssWithTheBuildsNewestFirstInEachFormat()
        {
            // Each format must be well-formed RSS 2.0 with the same items.
            foreach (string format in new[] { "text", "xml", "xhtml" })
            {
                XmlDocument feed = new XmlDocument();
                feed.LoadXml(_dashboard.Open().Get("rss.ashx?type=buildhistory&format=" + format + "&path=" + Main));

                Assert.Equal("2.0", feed.DocumentElement.GetAttribute("version"));
                XmlNodeList items = feed.SelectNodes("/rss/channel/item");
                Assert.Equal("Main_10: Succeeded", items[0]["title"].InnerText);
                Assert.EndsWith("/buildDetails.aspx?buildUri=vstfs%3a%2f%2f%2fBuild%2fBuild%2f10", items[0]["link"].InnerText);
                Assert.Equal("Main_1: Failed", items[items.Count - 1]["title"].InnerText);
                // Publication dates must strictly decrease down the feed.
                for (int i = 1; i < items.Count; i++)
                    Assert.True(DateTime.Parse(items[i - 1]["pubDate"].InnerText) > DateTime.Parse(items[i]["pubDate"].InnerText));

                string description = items[0]["description"].InnerText;
                // The text format separates lines with \n. The xml and xhtml descriptions are
                // parsed as XML and checked at the quality node.
                if (format == "text")
                    Assert.Contains("Status: Succeeded\nQuality: Released\n", description);
                else
                    Assert.Equal(format == "xml" ? "Released" : "<th>Quality</th><td>Released</td>", XmlDocument(description).SelectSingleNode(format == "xml" ? "/build/Quality" : "/table/tr[2]").InnerXml);
            }
        }

        private static XmlDocument XmlDocument(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }
    }

    public class WizardTests
    {
        [Fact]
        public void WithoutServerTheMasterSaysSoAndTheWizardConfiguresOne()
        {
            // An unconfigured dashboard on its own folder and port, stopped by Dispose at the end.
            using (Dashboard dashboard = new Dashboard(false))
            {
                Browser browser = dashboard.Open();
                string page = browser.Get("default.aspx");
                Assert.Contains("Unable to connect to the Team Foundation Server", page);
                Assert.DoesNotContain("Force Build", page);
                Assert.Matches("lblVersion\">\\d+\\.\\d+", page);
                Assert.Contains("href=\"/admin/settings.aspx\">Settings", browser.Get("admin/default.aspx"));

                browser.Get("admin/wizard.aspx");
                // An empty server name fails on the first step with the reason on the page.
                page = browser.Post("txtServer", "", "btnNext", "Next");
                Assert.Contains("Failed to connect to specified server.<br /><br />You need to specify a server name", page);

                string host = Path.GetFileName(dashboard.Folder);
                // The server name is the layout folder's name, the same value the configured
                // Dashboard writes into web.config.
                page = browser.Post("txtServer", host, "txtUserName", "builder", "txtPassword", "secret", "txtDomain", "CORP", "btnNext", "Next");
                Assert.Contains("Messenger", page);
                page = browser.Post("txtMessengerAccount", "bot@example.org", "txtMessengerPassword", "pw", "btnNext", "Next");
                Assert.Contains("bot@example.org", page);
                // The view state is base64-decoded to check that the password typed on the first
                // step is not carried in it.
                Assert.DoesNotContain("secret", Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(page, "__VIEWSTATE\" value=\"([^\"]*)").Groups[1].Value)));
                page = browser.Post("btnNext", "Finish");
                Assert.Contains("The configuration is saved", page);

                // Finishing writes the server, user, password and domain into web.config's server
                // element.
                Assert.Matches("<server name=\"" + host + "\" userName=\"builder\" password=\"secret\" domain=\"CORP\"", File.ReadAllText(dashboard.WebConfig));
                // Finishing also subscribes to events as the configured account.
                Assert.Contains("<Subscriber>CORP\\builder</Subscriber>", dashboard.ServerXml);
                Assert.Contains("Connected", browser.Get("admin/settings.aspx"));
                Assert.Contains("Alpha / Nightly", browser.Get("default.aspx"));
            }
        }
    }
}
