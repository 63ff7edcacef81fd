/*
 * Hosts a button that opens the preview menu built by NotificationPreview. A click reads the
 * message and type from NotificationPreviewOptions and the caption from GetCustomCaption,
 * replacing null with empty text. ShowPreview then rebuilds contextMenuStrip1 and shows it just
 * below the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonAgentSettingsProvider;
using CyviVia.ManagementSuite;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public partial class NotificationPreviewUI : UserControl
	{
		/// <summary>
		/// Set by the host; if it is null or returns null, the message is empty and the type is the
		/// enum's default value.
		/// </summary>
		public Func<Tuple<string, BrandingItemTypesEnum>> NotificationPreviewOptions;
		public Func<string> GetCustomCaption = () => string.Empty;

		public NotificationPreviewUI()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// label2 stays visible only when the OS version check fails.
			if(NotificationPreview.OSWillSupportToast())
			{
				label2.Visible = false;
			}
		}

		public void ShowPreview(string userMessage, string customCaption, BrandingItemTypesEnum notificationType)
		{
			NotificationPreview notificationPreview;

			// Only the reboot preview receives the caption.
			if (notificationType == BrandingItemTypesEnum.NotifierReboot)
			{
				notificationPreview = new NotificationPreview(userMessage, notificationType, customCaption);
			}
			else
			{
				notificationPreview = new NotificationPreview(userMessage, notificationType);
			}

			contextMenuStrip1 = notificationPreview.SetMenuValues(contextMenuStrip1);
			contextMenuStrip1.Show(button1, new Point(0, button1.Height));
		}

        private void button1_Click(object sender, EventArgs e)
        {
	        var previewOptions = NotificationPreviewOptions?.Invoke();
	        var userMessage = previewOptions?.Item1;
	        var notificationType = previewOptions?.Item2 ?? default(BrandingItemTypesEnum);
			var customCaption = GetCustomCaption?.Invoke();

			ShowPreview(userMessage ?? string.Empty, customCaption ?? string.Empty, notificationType);
        }
    }
}
