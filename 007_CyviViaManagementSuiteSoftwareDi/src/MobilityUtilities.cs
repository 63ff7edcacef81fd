/*
 * Reaches an optional MDM task handler through reflection. It builds a DLL path under the core
 * install directory, checks that the file exists, loads the assembly, looks up a handler type and
 * invokes its methods by name. The path and the type are cached in the instance. When the DLL is
 * absent, the task ID is not positive, or a call fails, the methods log where relevant and then do
 * nothing or return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// This is completely unsupported and inentionally undocumented
    /// </summary>
    public class MobilityUtilities
    {
        private string _mdmTaskHandlerAssemblyLocation = string.Empty;
        private string MDMTaskHandlerAssembly
        {
            get
            {
                // Computed on first use from the registry-based install path and reused
                // afterwards.
                if (String.IsNullOrEmpty(_mdmTaskHandlerAssemblyLocation))
                    _mdmTaskHandlerAssemblyLocation = Path.Combine(CoreApi.GetCoreLDMainPathFromRegistry(), "CYVIVIA.MDM.Console.dll");
                return _mdmTaskHandlerAssemblyLocation;
            }
        }

        private Type _mdmAssembly = null;
        private Type MDMAssembly
        {
            get
            {
                if (!IsMDMTaskHandlerInstalled())
                    return null;

                try
                {
                    // Assembly.GetType returns null when the type is missing, so the cache stays
                    // empty and the next access loads the assembly again.
                    if (null == _mdmAssembly)
                        _mdmAssembly = Assembly.LoadFrom(MDMTaskHandlerAssembly).GetType("MDMConsole.MDMTaskHandler");

                    return _mdmAssembly;
                }
                catch (Exception e)
                {
                    RollingLog.Log("MDMAssembly: Got an exception trying to get the MDM task handler assembly, exception was: [{0}]", e.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// determines if the Mobility Add-On is installed
        /// </summary>
        public bool IsMDMTaskHandlerInstalled()
        {
            return File.Exists(MDMTaskHandlerAssembly);
        }

        /// <summary>
        /// Deletes any outstanding Mobility task associated with the referenced task ID
        /// </summary>
        public void DeleteMDMTask(int iTaskId)
        {
            try
            {
                // Task IDs of zero or below are treated as absent and nothing is deleted; the
                // handler's return value is not used.
                if (!IsMDMTaskHandlerInstalled() || 0 >= iTaskId || null == MDMAssembly)
                    return;

                Object iRet = MDMAssembly.InvokeMember("DeleteTask", BindingFlags.InvokeMethod, null, MDMAssembly, new Object[]{iTaskId});
            }
            catch (Exception e)
            {
                RollingLog.Log("DeleteMDMTask: Got an exception trying to delete the MDM task, exception was: [{0}]", e.Message);
            }
        }

        /// <summary>
        /// call the mobility task handler and filter out any non-mobility devices
        /// as well as write tasklogs for devices who are ready to execute the mobility task.
        /// </summary>
        public List<int> FilterAndProcessTaskTargets(List<int> targetIds, int iTaskId)
        {
            // Without a usable handler every target is filtered out: an empty list is returned,
            // not null.
            if (!IsMDMTaskHandlerInstalled() || 0>= iTaskId || null == MDMAssembly)
                return new List<int>();

            try
            {
                Object listObj = MDMAssembly.InvokeMember("FilterNodesAndProcess", BindingFlags.InvokeMethod, null, MDMAssembly, new Object[] { targetIds, iTaskId });

                // A non-null result of another type throws InvalidCastException here, which the
                // catch turns into an empty list.
                return (List<int>)listObj;
            }
            catch (Exception e)
            {
                RollingLog.Log("FilterAndProcessTaskTargets: Got an exception trying to call the MDM task handler to process this task, exception was: [{0}]", e.Message);
                return new List<int>();
            }
        }
    }
}
