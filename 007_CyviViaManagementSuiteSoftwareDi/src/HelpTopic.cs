using System;
using System.Collections.Specialized;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Maps each console page to the help topic name shown when help is opened from it; the table
	/// is filled once, in the static constructor.
	/// </summary>
	public class HelpTopic
	{
		static HybridDictionary _topics;

		// The Topics that the help file displays when called from a particular page in the console
		static HelpTopic()
		{
			_topics = new HybridDictionary();
			// HybridDictionary.Add throws on a duplicate key, so each page can appear only once
			// here.
			_topics.Add(HelpTopics.ScheduledTasks, "hlp_sdtask_pane");
			_topics.Add(HelpTopics.DistributionPackages, "hlp_sdbuild_pane");
			_topics.Add(HelpTopics.DeliveryMethods, "hlp_sddelivery_pane");
			_topics.Add(HelpTopics.DirectoryManager, "hlp_ldap_directories");
			_topics.Add(HelpTopics.LDAPTargets, "hlp_ldap_target_list");
			_topics.Add(HelpTopics.LDAPQueries, "hlp_ldap_queries");
		}

		// Return the Topic that will be displayed
		public static string GetHelpFile( HelpTopics topic )
		{
			// Pages with no registered topic fall back to this generic topic, so the caller always
			// gets a non-null name.
			string helpTopic = "hlp_am_unknown";
			if( _topics.Contains(topic) )
			{
				helpTopic = _topics[topic].ToString();
			}
			return helpTopic;
		}
	}
}
