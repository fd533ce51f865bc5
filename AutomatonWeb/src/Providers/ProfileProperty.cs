/*
 * Serializable record of a user's profile property names and values, scoped by application name.
 */
using System;

namespace Automaton.Web.Providers
{
    [Serializable]
	public class ProfileProperty
	{
		public string ApplicationName;
		public string PropertyNames;
		public string PropertyValues;
		public string UserName;
		public bool IsUserAnonymous;
	}
}
