using System;
using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    /// <summary>
    /// The Team Foundation Server to connect to, and the account to connect with.
    /// </summary>
    public class Server : ConfigurationElement
    {
        /// <summary>
        /// Server name, maybe prefixed with http://
        /// </summary>
        [ConfigurationProperty("name")]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("userName")]
        public string UserName
        {
            get { return (string)this["userName"]; }
            set { this["userName"] = value; }
        }

        [ConfigurationProperty("password")]
        public string Password
        {
            get { return (string)this["password"]; }
            set { this["password"] = value; }
        }

        [ConfigurationProperty("domain")]
        public string Domain
        {
            get { return (string)this["domain"]; }
            set { this["domain"] = value; }
        }

        /// <summary>
        /// The user name as domain\user, or the user name alone without a domain.
        /// </summary>
        public string FullUserName
        {
            get
            {
                if (String.IsNullOrEmpty(Domain))
                    return UserName;

                return String.Format("{0}\\{1}", Domain, UserName);
            }
        }
    }
}
