// Stand-in for the endpoint-security agent's real-time event, as the service hands it to the client.
using System;

namespace CyviVia.ManagementSuite.EPS
{
    public class ServiceRealtimeEvent
    {
        public enum Action
        {
            Deny,
            Allow,
            Info
        }

        /// <summary>
        /// Details of an event about a program file.
        /// </summary>
        public class FileEventInfo
        {
            public string source;
            public string sha1;
            public EpsPermissions requiredPermissions;
            public bool ExceptionCreated { get; set; }
            public bool LearnNotAllowed;
            public bool userExceptionRequestAllowed;
        }

        public DateTime dateTime;
        public string Operation;
        public string target;
        public object info;
        public Action action;
        public int pid;
        public int eventType;
        public Guid configGUID;
    }
}
