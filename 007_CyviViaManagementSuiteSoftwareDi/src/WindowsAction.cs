using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Holds one command of a Windows action with its default tag and its value; it shows by its
    /// command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsActionNameValue
    {
        [DataMember]
        public string DefaultTag { get; set; }

        [DataMember]
        public string Command { get; set; }

        [DataMember]
        public string Value { get; set; }
        
        public override string ToString()
        {
            return Command;
        }
    }

    /// <summary>
    /// Json representation of win actions
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsActionsContent
    {
        /// <summary>
        /// Action type like HTTP request, Cmd line, DISM, etc
        /// </summary>
        [DataMember]
        public WindowsActionTypes ActionType { get; set; }
        
        /// <summary>
        /// List of commands with default values and possibly provided values as well
        /// </summary>
        [DataMember]
        public List<WindowsActionNameValue> Commands { get; set; }

        /// <summary>
        /// Script or other sort of content which is powershell or some other method
        /// </summary>
        [DataMember]
        public string CmdletContent { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// When true, later actions still run after this one fails.
        /// </summary>
        [DataMember]
        public bool ContinueOnFailure { get; set; }
    }

    /// <summary>
    /// Holds one named entry of an action; Required and ExtendedValidation are flags on how its
    /// value is checked.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsActionNameValueEntry
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public bool ExtendedValidation { get; set; }
    }

    /// <summary>
    /// Json representation of win actions
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsActionNameValueObject
    {
        /// <summary>
        /// Action type like HTTP request, Cmd line, DISM, etc
        /// </summary>
        [DataMember]
        public WindowsActionTypes ActionType { get; set; }

        /// <summary>
        /// List of commands with default values and possibly provided values as well
        /// </summary>
        [DataMember]
        public List<WindowsActionNameValueEntry> Entries { get; set; }
    }
}
