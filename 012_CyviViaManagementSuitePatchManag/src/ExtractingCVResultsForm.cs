/*
 * Shows a small fixed-size progress dialog for a background scan over computers, and subclasses
 * supply the scan by overriding WorkerThread. StartWork queues WorkerThread on the thread pool
 * once. The worker updates the shared counters and flags, and Notify copies them onto the controls
 * on the UI thread, either when the worker calls it or on each timer tick. Closing the form before
 * the worker finishes sets shouldCancel and waits a bounded time for the worker to set completed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using CyviVia.ManagementSuite.Database;

using PatchResources = CyviVia.ManagementSuite.PatchBiz.PatchResources;

namespace CyviVia.ManagementSuite.PatchManagement
{
    [System.ComponentModel.DesignerCategory("Form")]
    public class ExtractingCVResultsForm : CyviVia.ManagementSuite.StyledForm.StyledForm
    {
        /// <summary>
        /// Last values written to the controls; Notify compares the worker's counters with these so
        /// a control is only touched when its value changed.
        /// </summary>
        int snapshotTotalComputers;
        int snapshotCurrentComputerIndex;
        int snapshotMatchingCount;
        protected int totalComputers;
        protected int currentComputerIndex;
        protected int totalMatchingCount = -1;
        /// <summary>
        /// Set by the worker when it finishes or stops; Notify then switches the button to Close
        /// and stops the timer, and FormClosing stops waiting.
        /// </summary>
        protected bool completed;
        /// <summary>
        /// Set on the UI thread when the form closes early; the worker is expected to poll it and
        /// leave its loop.
        /// </summary>
        protected bool shouldCancel;
        /// <summary>
        /// Makes StartWork queue the work at most once, even when both a subclass constructor and
        /// the Load handler call it.
        /// </summary>
        protected bool startedWork;

        #region Notify
        delegate void NotifyDelegate();
        #endregion

        #region Constructor

        public ExtractingCVResultsForm()
        {
            InitializeComponent();
            this.Size = new System.Drawing.Size(402, 190);
            FixedSized = true;
        }

        #endregion

        #region WorkerThread
        /// <summary>
        /// Runs on a thread-pool thread, so overrides must not touch controls directly and should
        /// report progress through the counters and Notify.
        /// </summary>
        protected virtual void WorkerThread(object data)
        {
            completed = true;
        }
        #endregion

        #region Notify
        protected void Notify()
        {
            if (InvokeRequired)
            {
                // Posts itself to the UI thread without waiting and returns; the counters are read
                // when the posted call runs.
                BeginInvoke(new NotifyDelegate(this.Notify));
                return;
            }

            // The total is applied before the index so Maximum is raised before Value is set,
            // since ProgressBar throws if Value exceeds Maximum.
            if (snapshotTotalComputers != totalComputers)
            {
                snapshotTotalComputers = totalComputers;
                textBoxTotal.Text = snapshotTotalComputers.ToString();
                progressBar.Maximum = snapshotTotalComputers;
            }

            if (snapshotCurrentComputerIndex != currentComputerIndex)
            {
                snapshotCurrentComputerIndex = currentComputerIndex;
                progressBar.Value = snapshotCurrentComputerIndex;
                textBoxCurrentIndex.Text = snapshotCurrentComputerIndex.ToString();
            }

            if (snapshotMatchingCount != totalMatchingCount)
            {
                snapshotMatchingCount = totalMatchingCount;
                textBoxMatchingCount.Text = snapshotMatchingCount.ToString();
            }

            if (completed)
            {
                buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
                timer.Enabled = false;
                textBoxCurrentIndex.Text = PatchResources.GetString("Event.Done");
            }
        }
        #endregion

        #region StartWork
        protected void StartWork()
        {
            if (startedWork)
                return;
            startedWork = true;
            System.Threading.ThreadPool.QueueUserWorkItem(this.WorkerThread);
        }
        #endregion

        private void ExtractingCVResultsForm_Load(object sender, EventArgs e)
        {
            this.StartWork();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }


        private void timer_Tick(object sender, EventArgs e)
        {
            this.Notify();
        }


        private void ExtractingCVResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!completed)
            {
                shouldCancel = true;
                Cursor.Current = Cursors.WaitCursor;

                // Polls up to 100 times at 100 ms, so closing blocks the UI thread for at most
                // about 10 seconds while the worker notices shouldCancel.
                for (int i=0; i<100; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    if (completed)
                        break;
                }

                Cursor.Current = Cursors.Default;

                if (!completed)
                {
                    // If the worker is still running after the wait, the form closes anyway and
                    // only this log line records it.
                    RollingLog.Log("Timed out waiting for worker thread to terminate");
                }
            }
        }


    #region Designer generated code
    private System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (components != null) 
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtractingCVResultsForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTotal = new System.Windows.Forms.TextBox();
            this.textBoxCurrentIndex = new System.Windows.Forms.TextBox();
            this.textBoxMatchingCount = new System.Windows.Forms.TextBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Step = 1;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxTotal
            // 
            resources.ApplyResources(this.textBoxTotal, "textBoxTotal");
            this.textBoxTotal.Name = "textBoxTotal";
            this.textBoxTotal.ReadOnly = true;
            // 
            // textBoxCurrentIndex
            // 
            resources.ApplyResources(this.textBoxCurrentIndex, "textBoxCurrentIndex");
            this.textBoxCurrentIndex.Name = "textBoxCurrentIndex";
            this.textBoxCurrentIndex.ReadOnly = true;
            // 
            // textBoxMatchingCount
            // 
            resources.ApplyResources(this.textBoxMatchingCount, "textBoxMatchingCount");
            this.textBoxMatchingCount.Name = "textBoxMatchingCount";
            this.textBoxMatchingCount.ReadOnly = true;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ExtractingCVResultsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxMatchingCount);
            this.Controls.Add(this.textBoxCurrentIndex);
            this.Controls.Add(this.textBoxTotal);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "ExtractingCVResultsForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExtractingCVResultsForm_FormClosing);
            this.Load += new System.EventHandler(this.ExtractingCVResultsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

    }

        private Button buttonCancel;
        private Label label1;
        private Label label2;
        private ProgressBar progressBar;
        private Label label3;
        private TextBox textBoxTotal;
        private TextBox textBoxCurrentIndex;
        private TextBox textBoxMatchingCount;
        /// <summary>
        /// Enabled from construction with a 500 ms interval; each tick refreshes the controls until
        /// Notify sees completed and disables it.
        /// </summary>
        private System.Windows.Forms.Timer timer;
    #endregion

    }
}
