// Stand-in for the patch business layer's task-settings picker: a group box in which a task or setting page chooses
// agent settings of one kind (or none) to use instead of the device's own, and opens them for editing.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.Repairs
{
    public class CommonTaskSettings : UserControl
    {
        private readonly GroupBox _groupBox = new GroupBox { Dock = DockStyle.Fill };
        private readonly ComboBox _behaviors = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 10, Top = 22, Width = 260 };
        private readonly Button _configure = new Button { Left = 280, Top = 20, Width = 110 };
        private int _behaviorType;
        private string _behaviorGuid;

        public CommonTaskSettings()
        {
            Height = 60;
            Width = 400;
            _groupBox.Controls.Add(_behaviors);
            _groupBox.Controls.Add(_configure);
            Controls.Add(_groupBox);
            _behaviors.DisplayMember = "Name";
            _configure.Click += delegate { if (ConfigureClicked != null) ConfigureClicked(this, EventArgs.Empty); };
        }

        /// <summary>Raised by the configure button (the page opens the chosen settings).</summary>
        public event EventHandler ConfigureClicked;

        public string ConfigureButtonText
        {
            get { return _configure.Text; }
            set { _configure.Text = value; }
        }

        public void SetGroupBoxLabel(string text)
        {
            _groupBox.Text = text;
        }

        /// <summary>The kind of agent settings offered; setting it lists that kind's settings (first entry: none).</summary>
        public int BehaviorType
        {
            get { return _behaviorType; }
            set
            {
                _behaviorType = value;
                _behaviors.Items.Clear();
                _behaviors.Items.Add(PatchResources.GetString("CommonTaskSettings.None"));
                foreach (AgentBehavior behavior in AgentBehavior.GetBehaviors(value) ?? new ArrayList())
                    _behaviors.Items.Add(behavior);
                BehaviorGuid = _behaviorGuid;
            }
        }

        /// <summary>The chosen settings' GUID (null: none); setting it selects them.</summary>
        public string BehaviorGuid
        {
            get { return BehaviorSelected == null ? null : BehaviorSelected.Guid; }
            set
            {
                _behaviorGuid = value;
                object match = _behaviors.Items.OfType<AgentBehavior>().FirstOrDefault(b => string.Equals(b.Guid, value, StringComparison.OrdinalIgnoreCase));
                if (_behaviors.Items.Count > 0)
                    _behaviors.SelectedItem = match ?? _behaviors.Items[0];
            }
        }

        /// <summary>The chosen settings (null: none); setting it selects them.</summary>
        public AgentBehavior BehaviorSelected
        {
            get { return _behaviors.SelectedItem as AgentBehavior; }
            set { BehaviorGuid = value == null ? null : value.Guid; }
        }

        private string _behaviorName;

        /// <summary>The chosen settings' name; with none chosen, the name given.</summary>
        public string BehaviorName
        {
            get { return BehaviorSelected == null ? _behaviorName : BehaviorSelected.Name; }
            set { _behaviorName = value; }
        }

        /// <summary>What the settings list is loaded for.</summary>
        public AgentBehavior.TaskSettingsTypeEnum TaskSettingsType { get; set; }
    }
}
