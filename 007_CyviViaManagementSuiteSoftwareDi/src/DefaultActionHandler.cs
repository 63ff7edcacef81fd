/*
 * Translates a default-action setting between the localized success and failed captions, MACSTATUS
 * values and plain integers. A two-entry map, built on first use, holds the caption-to-status
 * pairs. The caption lookup falls back to MAC_NOTSTARTED and the status lookup falls back to an
 * empty string. The integer conversion treats anything other than MAC_SUCCESS as MAC_FAILED.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class DefaultActionHandler
    {
        Dictionary<String, MACSTATUS> _defaultActionMap = null;
        protected Dictionary<String, MACSTATUS> DefaultActionMap
        {
            get
            {
                // The map is filled on first use per instance, with the captions taken from
                // SharedResources at that time.
                if (_defaultActionMap == null)
                {
                    _defaultActionMap = new Dictionary<string, MACSTATUS>();
                    _defaultActionMap.Add(SharedResources.SuccessString, MACSTATUS.MAC_SUCCESS);
                    _defaultActionMap.Add(SharedResources.FailedString, MACSTATUS.MAC_FAILED);
                }

                return _defaultActionMap;
            }
        }

        // create a new instance
        public static DefaultActionHandler GetInstance()
        {
            DefaultActionHandler instance = new DefaultActionHandler();
            return instance;
        }

        // constructor
        private DefaultActionHandler()
        {
        }

        // Get a status from string key
        public MACSTATUS GetDefaultActionByString(String state)
        {
            // ContainsKey guards the indexer, so an unknown or differently cased caption yields
            // MAC_NOTSTARTED instead of an exception. A null state still throws from ContainsKey.
            if (DefaultActionMap.ContainsKey(state))
                return DefaultActionMap[state];

            return MACSTATUS.MAC_NOTSTARTED;
        }

        // Get the string from a status enum
        public String GetDefaultActionFromStatus(MACSTATUS status)
        {
            // Only MAC_SUCCESS and MAC_FAILED are in the map, so any other status, such as
            // MAC_NOTSTARTED, returns an empty string.
            foreach (KeyValuePair<String, MACSTATUS> kv in DefaultActionMap)
            {
                if (kv.Value == status)
                    return kv.Key;
            }

            return String.Empty;
        }

        // Get the status enum from an int value
        public MACSTATUS GetDefaultActionFromInt(int macStatus)
        {
            // Defaults to failure, so every integer other than the MAC_SUCCESS value, including
            // the MAC_NOTSTARTED value, maps to MAC_FAILED.
            MACSTATUS retval = MACSTATUS.MAC_FAILED;
            if (macStatus == (int)MACSTATUS.MAC_SUCCESS)
            {
                retval = MACSTATUS.MAC_SUCCESS;
            }

            return retval;
        }
    }
}
