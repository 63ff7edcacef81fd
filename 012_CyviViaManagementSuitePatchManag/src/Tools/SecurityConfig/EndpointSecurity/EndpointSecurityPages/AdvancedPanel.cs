using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	/// <summary>
	/// The head page of the endpoint security setting's advanced pages (trusted folders,
	/// digital signatures, application file lists), which hold the settings; it has none of
	/// its own.
	/// </summary>
	public class AdvancedPanel : PanelObject
	{
		public AdvancedPanel()
		{
			SuspendLayout();
			Controls.Add(new Label { Location = new Point(8, 8), Size = new Size(400, 60), Text = PatchResources.GetString("EndpointSecurityPanel.AdvancedPanel.Description") });
			Name = "AdvancedPanel";
			Size = new Size(420, 140);
			ResumeLayout(false);
		}

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("EndpointSecurityPanel.AdvancedPanel"); }
		}

		public void SaveSettings()
		{
		}
	}
}
