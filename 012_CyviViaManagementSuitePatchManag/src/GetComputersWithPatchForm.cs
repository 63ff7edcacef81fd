/*
 * Finds which of a set of computers have a given patch installed, or have any of a set of
 * vulnerabilities' patches installed, while the inherited progress dialog tracks the scan. Go
 * builds the form, whose constructor starts the worker at once, then waits up to about three
 * seconds and shows the dialog only if the worker has not finished by then. It returns the
 * matching computer ids. In vulnerability mode the worker also records each matching computer in
 * that vulnerability's ComputerIDsWithPatchInstalled list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using IDAL = CyviVia.ManagementSuite.Database.DBCache;
using PatchResources = CyviVia.ManagementSuite.PatchBiz.PatchResources;
using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using Vulnerability = CyviVia.ManagementSuite.PatchBiz.Vulnerability;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class GetComputersWithPatchForm : ExtractingCVResultsForm
    {
        /// <summary>
        /// Computers to check; when null the worker replaces it with every computer found in the CV
        /// results within the current user's scope.
        /// </summary>
        private System.Collections.Generic.IList<int> _computerIdns;
        private PatchBiz.Patch _patch;
        /// <summary>
        /// When non-null the worker runs in vulnerability mode and ignores _patch; otherwise it
        /// tests _patch.
        /// </summary>
        private System.Collections.Generic.IList<PatchBiz.Vulnerability> _vuls;
        /// <summary>
        /// Filled by the worker thread and returned by Go; it holds the ids found up to completion
        /// or cancellation.
        /// </summary>
        List<int> _results = new List<int>();

        public GetComputersWithPatchForm()
        {
            InitializeComponent();
        }

        public GetComputersWithPatchForm(System.Collections.Generic.IList<int> computerIdns, PatchBiz.Patch patch) : this()
        {
            _computerIdns = computerIdns;
            _patch = patch;
            StartWork();
        }

        public GetComputersWithPatchForm(System.Collections.Generic.IList<int> computerIdns, System.Collections.Generic.IList<Vulnerability> vulnerabilities) : this()
        {
            _computerIdns = computerIdns;
            _vuls = vulnerabilities;

            // Gives every vulnerability a list before the worker starts, so the lists can be read
            // afterwards even for vulnerabilities that no computer matched.
            InitializeComputerIDsWithPatchInstalled();

            StartWork();
        }

        private void InitializeComputerIDsWithPatchInstalled()
        {
            foreach (var vul in _vuls)
            {
                if (null == vul.ComputerIDsWithPatchInstalled)
                {
                    vul.ComputerIDsWithPatchInstalled = new List<int>();
                }
            }
        }

        #region Work thread
        protected override void WorkerThread(object data)
        {
            if (_computerIdns == null)
            {
                string computerScopeClause = PatchBiz.Charts.ChartData.GetComputerScopeClause(
                   "c",
                   IDAL.IDAL.UserScopeIDs);

                _computerIdns = PatchBiz.CVResults.GetAllComputerIdnsFromCVResults(computerScopeClause);

            }
            totalComputers = _computerIdns.Count;
            currentComputerIndex = 0;
            totalMatchingCount = 0;
            Notify();

            CyviVia.ManagementSuite.Database.CyviViaDatabase db = CyviVia.ManagementSuite.Database.DBCache.db;

            foreach (int computerIdn in _computerIdns)
            {
                // Checked before each computer, so a cancel takes effect after the current
                // computer; completed is still set below, which ends the wait in FormClosing.
                if (shouldCancel)
                    break;
                currentComputerIndex++;

                if (_vuls != null)
                {
                    if (DoesComputerHaveAnyPatchesInstalled(computerIdn))
                    {
                        _results.Add(computerIdn);
                        totalMatchingCount++;
                    }
                }
                else
                {
                    if (_patch.DoesComputerHavePatchInstalled(computerIdn))
                    {
                        _results.Add(computerIdn);
                        totalMatchingCount++;
                    }
                }
            }

            #region Done
            completed = true;
            Notify();
            #endregion
        }
        #endregion


        private bool DoesComputerHaveAnyPatchesInstalled(int idn)
        {
            PatchBiz.CVResults results = PatchBiz.CVResults.Find(idn);
            // The cast to object forces a reference comparison with null, bypassing any ==
            // operator that CVResults may overload.
            if (null == (object)results)
            {
                return false;
            }
            bool foundMatch = false;
            // Does not stop at the first match, so every vulnerability whose UniqueFilename equals
            // an installed patch gets this computer. For example, entries A installed and B not
            // installed, checked against vulnerabilities A and C, add the id to A's list only and
            // return true.
            foreach (PatchBiz.CVResult result in results.EntriesTable.Values)
            {
                foreach (Vulnerability vul in _vuls)
                {
                    if (result.PatchDetected == Vulnerability.PatchDetectedEnum.PatchInstalled &&
                        result.Patch.CompareTo(vul.UniqueFilename) == 0)
                    {
                        if (null == vul.ComputerIDsWithPatchInstalled)
                        {
                            vul.ComputerIDsWithPatchInstalled = new List<int>();
                        }

                        // Prevents duplicate ids when the same computer is checked again in a
                        // later scan.
                        if (!vul.ComputerIDsWithPatchInstalled.Contains(idn))
                        {
                            vul.ComputerIDsWithPatchInstalled.Add(idn);
                        }

                        foundMatch = true;
                    }
                }
            }

            return foundMatch;
        }


        /// <summary>
        /// If the form takes more than a short delay to calculate, show a progress bar.
        /// Otherwise, don't bother.
        /// </summary>
        private static void ShowAfterSomeDelay(GetComputersWithPatchForm f)
        {
            // Find out how long it takes to calculate results.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            int i;
            // Polls 30 times at 100 ms; i reaches 30 only if the worker has not reported
            // completion within about three seconds.
            for (i = 0; i < 30; i++)
            {
                System.Threading.Thread.Sleep(100);
                if (f.completed)
                    break;
            }
            Cursor.Current = oldCursor;

            // If it was calculated quickly, 
            // don't bother showing the form.
            if (i == 30)
            {
                // The dialog is modal and the worker keeps running while it is shown. Closing it
                // early cancels the scan, so Go may return partial results.
                f.ShowDialog();
            }
        }

        public static List<int> Go(IList<int> computerIdns, IList<Vulnerability> vulnerabilities)
        {
            GetComputersWithPatchForm f = new GetComputersWithPatchForm(computerIdns, vulnerabilities);

            ShowAfterSomeDelay(f);

            return f._results;
        }

        public static List<int> Go(IList<int> computerIdns, PatchBiz.Patch patch)
        {
            GetComputersWithPatchForm f = new GetComputersWithPatchForm(computerIdns, patch);

            ShowAfterSomeDelay(f);

            return f._results;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GetComputersWithPatchForm));
            this.SuspendLayout();
            // 
            // GetComputersWithPatchForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "GetComputersWithPatchForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
