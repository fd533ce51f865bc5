using System;
using System.Net;
using System.Web.Services.Protocols;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Server;
using System.Web.Services;

namespace TeamFoundationExtensions
{
    public class Factory
    {
        #region " Create Team Foundation server "

        /// <summary>
        /// Creates a new TeamFoundationServer connection
        /// </summary>
        /// <remarks>
        /// If the server name is not prefixed with http://, the prefix and the default port (8080) are added
        /// </remarks>
        /// <param name="serverName">Server name, maybe prefixed with http://</param>
        /// <param name="credentials">Credentials to use for the connection</param>
        /// <returns>A server connection</returns>
        public static TeamFoundationServer CreateServer(string serverName, ICredentials credentials)
        {
            // Null and empty names are rejected before any connection attempt.
            if (String.IsNullOrEmpty(serverName))
                throw new ArgumentException("You need to specify a server name", "serverName");

            if (!serverName.StartsWith("http://"))
                serverName = "http://" + serverName + ":8080";

            TeamFoundationServer server = new TeamFoundationServer(serverName, credentials);
            // Authenticates now so bad credentials fail here rather than at the first service
            // call.
            server.EnsureAuthenticated();

            return server;
        }

        /// <summary>
        /// Creates a new TeamFoundationServer connection
        /// </summary>
        /// <remarks>
        /// The default credentials will be used for the task
        /// If the server name is not prefixed with http://, the prefix and the default port (8080) are added
        /// </remarks>
        /// <param name="serverName">Server name, maybe prefixed with http://</param>
        /// <returns>A server connection</returns>
        public static TeamFoundationServer CreateServer(string serverName)
        {
            if (String.IsNullOrEmpty(serverName))
                throw new ArgumentException("You need to specify a server name", "serverName");

            if (!serverName.StartsWith("http://"))
                serverName = "http://" + serverName + ":8080";

            // Goes through the server factory and prompts for credentials through the UI provider
            // when the current ones are rejected.
            TeamFoundationServer server = TeamFoundationServerFactory.GetServer(serverName, new UICredentialsProvider());
            server.EnsureAuthenticated();

            return server;
        }

        public static IEventService CreateEventService(TeamFoundationServer server)
        {
            // The cast throws if the server returns a service of another type.
            return (IEventService)server.GetService(typeof(IEventService));
        }

        #endregion

    }

}
