using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    public class EmailBuildReportTests
    {
        /// <summary>
        /// Runs EmailBuildReport.proj with xbuild in a mount namespace whose hosts file maps
        /// smtpserver to 127.0.0.1, where Python's smtpd receives the mail.
        /// </summary>
        [Fact]
        public void EmailBuildReportMailsItsReportToSmtpserver()
        {
            string temp = Path.Combine(Path.GetTempPath(), "mail" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "hosts"), "127.0.0.1 localhost smtpserver\n");

            // exec replaces bash with python under the same process, so Kill in the finally block
            // stops the server itself, and -u keeps the output unbuffered so the mail file can be
            // polled.
            Process receiver = Shell(String.Format("exec python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:25 > {0}/mail 2>&1", temp));
            try
            {
                // If the port is not yet accepting connections the build cannot connect, so this
                // waits up to 20 seconds and fails the test otherwise.
                StandIn.WaitFor(() => Listening(25));

                // unshare -m limits the bind mount to this shell and xbuild, leaving the system's
                // /etc/hosts unchanged.
                Process build = Shell(String.Format("unshare -m sh -c 'mount --bind {0}/hosts /etc/hosts && xbuild {1}/TeamFoundationExtensions/EmailBuildReport.proj' > {0}/build 2>&1", temp, Dashboard.Root));
                build.WaitForExit();

                Assert.Equal(0, build.ExitCode);
                Assert.Contains("Sent Build Report", File.ReadAllText(Path.Combine(temp, "build")));
                // The receiver may write the message after the build has exited, so this polls for
                // the END MESSAGE marker.
                StandIn.WaitFor(() => File.ReadAllText(Path.Combine(temp, "mail")).Contains("END MESSAGE"));

                string mail = File.ReadAllText(Path.Combine(temp, "mail"));
                Assert.Contains("b'From: tfs@tfs'", mail);
                Assert.Contains("b'To: mail@tfs'", mail);
                Assert.Contains("b'Subject: Build Report'", mail);
                // DebuggingServer prints each line as a Python bytes literal, and the empty b''
                // line separates the headers from the body.
                Assert.Contains("b''\nb'Hello World'", mail);
            }
            finally
            {
                receiver.Kill();
            }
        }

        private static Process Shell(string command)
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", "-c \"" + command + "\"");
            start.UseShellExecute = false;
            return Process.Start(start);
        }

        private static bool Listening(int port)
        {
            try
            {
                // A refused connection throws SocketException, so WaitFor simply retries.
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
