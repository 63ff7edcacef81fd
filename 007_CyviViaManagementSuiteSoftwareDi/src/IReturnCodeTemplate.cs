/*
 * Defines a return code template: name, description, type, id, a read-only guid, a list of return
 * code mappings, and a default action with its message. Save returns a string and Delete returns
 * nothing. AddMapping has a single-code form and a start-to-end range form, both taking codes as
 * strings. IsReturnCodeInMappingRange tests an int code against a range given as a string.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public interface IReturnCodeTemplate
    {
        /// <summary>
        /// IsModified has a setter, so callers as well as the implementation can set or clear it.
        /// </summary>
        bool IsModified
        {
            get;
            set;
        }

        EReturnCodeTemplate getEReturnCodeTemplate(int id);

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        DateTime LastSavedDate
        {
            get;
            set;
        }

        TYPES Type
        {
            get;
            set;
        }

        int ID
        {
            get;
            set;
        }

        string Guid
        {
            get;
        }

        List<ReturnCodeMappingItem> ReturnCodeMappings
        {
            get;
            set;
        }

        MACSTATUS DefaultAction
        {
            get;
            set;
        }

        string DefaultActionMessage
        {
            get;
            set;
        }

        bool IsReturnCodeInMappingRange(string codeRange, int retCode);

        string Save();
        void Delete();
        bool AddMapping(string returnCode, string message, bool isSuccessMapping);
        bool AddMapping(string returnCodeStart, string returnCodeEnd, string message, bool isSuccessMapping);
    }
}
