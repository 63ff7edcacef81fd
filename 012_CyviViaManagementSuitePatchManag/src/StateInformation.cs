/*
 * Holds the vulnerability type chosen for display and notifies subscribers when it changes.
 * NotData acts as "show everything": ShouldDisplayType accepts every type then, and otherwise only
 * an exact match.
 */
using System;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;


namespace CyviVia.ManagementSuite.PatchManagement
{
	public class StateInformation
	{
        private VulnerabilityType _type = VulnerabilityType.NotData;

        public VulnerabilityType Type
        { 
            get 
            { 
                return this._type; 
            }
            set 
            {
                // Setting the same value again raises no event, so subscribers run only on a real
                // change.
                if (value != this._type)
                {
                    this._type = value;

                    if (TypeChangedEvent != null)
                        TypeChangedEvent();                        
                }
            }
        }

        public event TypeChangedDelegate TypeChangedEvent = null;
        public delegate void TypeChangedDelegate();
        
		public StateInformation()
		{
            // This equals the field's initial value, so the constructor never raises
            // TypeChangedEvent.
            this.Type = VulnerabilityType.NotData;
		}

        public bool ShouldDisplayType(VulnerabilityType type)
        {
            if (this.Type == type)
                return true;

            if (this.Type == VulnerabilityType.NotData)
                return true;

            return false;
        }
	}
}
