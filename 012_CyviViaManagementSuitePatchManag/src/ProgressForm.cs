using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The window of a long content job (updating definitions from the download sources,
	/// downloading rules' patch files, moving pilot antivirus bases to the bases): it runs the
	/// job on a worker thread, lists each step, offers Cancel while it runs, and hands the
	/// result to the caller's delegate on the UI thread when it ends.
	/// </summary>
	public class ProgressForm : SaveableForm
	{
		public delegate void ResultDelegate(ArrayList data, bool succeeded, string message);

		/// <summary>The definition update that is running, so the download settings bring it up instead of opening again.</summary>
		public static ProgressForm UpdateVulnerabilitiesForm;

		/// <summary>The steps of the last logged job (the definition update) in this console, which the download settings' log view shows.</summary>
		internal static readonly List<string> LastLog = new List<string>();

		/// <summary>The items the caller gets back with the result (the rows to redraw).</summary>
		public ArrayList Data;
		/// <summary>The tool whose tree is refreshed after a definition update.</summary>
		public PatchForm patchForm;
		/// <summary>Close the window by itself when the job ends.</summary>
		public bool AutoClose;

		private readonly string _eventLoggerName;
		private ListBox listBoxEvents;
		private ProgressBar progressBar;
		private Button buttonCancel;
		private volatile bool _cancelled;
		private bool _running;

		public ProgressForm(string title) : this(title, null, null)
		{
		}

		public ProgressForm(string title, string eventLoggerName, string detailLoggerName)
		{
			_eventLoggerName = eventLoggerName;
			listBoxEvents = new ListBox();
			progressBar = new ProgressBar();
			buttonCancel = new Button();
			SuspendLayout();
			listBoxEvents.HorizontalScrollbar = true;
			listBoxEvents.IntegralHeight = false;
			listBoxEvents.Location = new Point(12, 40);
			listBoxEvents.Size = new Size(460, 200);
			progressBar.Location = new Point(12, 248);
			progressBar.Size = new Size(460, 18);
			progressBar.Style = ProgressBarStyle.Marquee;
			buttonCancel.Location = new Point(397, 276);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			buttonCancel.Click += buttonCancel_Click;
			ClientSize = new Size(484, 310);
			Controls.AddRange(new Control[] { listBoxEvents, progressBar, buttonCancel });
			Name = "ProgressForm";
			Text = title;
			ResumeLayout(false);
		}

		/// <summary>
		/// Updates definitions (and antivirus definition files) from the download settings'
		/// sources; the patch tool is refreshed when it ends.
		/// </summary>
		public void UpdateVulnerabilities(PatchSourceIO.WhatToUpdate what, ArrayList data, ResultDelegate result)
		{
			if (data != null)
				Data = data;
			UpdateVulnerabilitiesForm = this;
			if (!string.IsNullOrEmpty(_eventLoggerName))
				lock (LastLog)
					LastLog.Clear();
			Run(() =>
			{
				int stored = PatchSourceIO.UpdateVulnerabilities(what, AddEvent, () => _cancelled);
				return string.Format(PatchResources.GetString("EventText.UpdatedNItems"), stored);
			}, result);
		}

		/// <summary>
		/// Downloads each rule's patch file into the core's patch folder.
		/// </summary>
		public void DownloadPatches(ArrayList patches, ResultDelegate result)
		{
			Run(() =>
			{
				int failed = 0;
				foreach (CyviVia.ManagementSuite.PatchBiz.Patch patch in patches)
				{
					if (_cancelled)
						break;
					AddEvent(patch.UniqueFilename);
					string error;
					if (!PatchSourceIO.DownloadPatch(patch, out error))
					{
						failed++;
						AddEvent(patch.UniqueFilename + ": " + error);
					}
				}
				if (failed > 0)
					throw new InvalidOperationException(string.Format(PatchResources.GetString("EventText.NDownloadsFailed"), failed));
				return "";
			}, result);
		}

		/// <summary>
		/// Moves the pilot antivirus definition files of every kind that has them into its
		/// bases (keeping the previous bases first when asked).
		/// </summary>
		public void CopyPilotToBases(bool backupPrevious)
		{
			Run(() =>
			{
				foreach (AVDefBases bases in new AVDefBases[] { new AVDefWinBases(), new AVDefWinPre97Bases(), new AVDefWinSDKBases(), new AVDefMacKES8Bases(), new AVDefMacKES10Bases() })
				{
					if (!bases.PilotDataExists)
						continue;
					AddEvent(bases.GetType().Name);
					bases.CopyPilotToBases(backupPrevious);
				}
				return "";
			}, null);
		}

		private void Run(Func<string> job, ResultDelegate result)
		{
			_running = true;
			if (!Visible)
				Show(Global.MainForm);
			Thread worker = new Thread(() =>
			{
				bool succeeded = true;
				string message;
				try
				{
					message = job();
				}
				catch (Exception e)
				{
					succeeded = false;
					message = e.Message;
					RollingLog.Log("ProgressForm {0}: {1}", Text, e);
				}
				if (_cancelled)
				{
					succeeded = false;
					message = PatchResources.GetString("MessageText.Canceled");
				}
				BeginInvoke((MethodInvoker)(() => Finished(succeeded, message, result)));
			});
			worker.IsBackground = true;
			worker.Name = "ProgressForm." + Name;
			worker.Start();
		}

		private void Finished(bool succeeded, string message, ResultDelegate result)
		{
			_running = false;
			if (UpdateVulnerabilitiesForm == this)
				UpdateVulnerabilitiesForm = null;
			progressBar.Style = ProgressBarStyle.Continuous;
			progressBar.Value = progressBar.Maximum;
			if (!string.IsNullOrEmpty(message))
				AddEvent(message);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
			buttonCancel.Enabled = true;
			if (result != null)
				result(Data, succeeded, message);
			if (patchForm != null && succeeded && !patchForm.IsDisposed)
				patchForm.RefreshTree();
			if (AutoClose)
				Close();
		}

		/// <summary>
		/// Adds a step to the list (and the log); callable from any thread.
		/// </summary>
		private void AddEvent(string text)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)(() => AddEvent(text)));
				return;
			}
			if (!string.IsNullOrEmpty(_eventLoggerName))
			{
				RollingLog.Log("{0}: {1}", _eventLoggerName, text);
				lock (LastLog)
					LastLog.Add(text);
			}
			listBoxEvents.Items.Add(text);
			listBoxEvents.TopIndex = listBoxEvents.Items.Count - 1;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (_running)
			{
				_cancelled = true;
				buttonCancel.Enabled = false;
			}
			else
				Close();
		}
	}
}
