/*
 * A configuration element holding the messenger account name and password, read from its account
 * and password attributes with no default or validation set here.
 */
using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    /// <summary>
    /// The messenger account that build notices are sent from.
    /// </summary>
    public class Messenger : ConfigurationElement
    {
        [ConfigurationProperty("account")]
        public string Account
        {
            get { return (string)this["account"]; }
            set { this["account"] = value; }
        }

        [ConfigurationProperty("password")]
        public string Password
        {
            get { return (string)this["password"]; }
            set { this["password"] = value; }
        }
    }
}
