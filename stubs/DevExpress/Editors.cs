// Stand-in for DevExpress.XtraEditors (DevExpress WinForms): check box, toggle switch, label and panel,
// built on the matching System.Windows.Forms controls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }
    }

    /// <summary>An on/off switch; Toggled fires whenever IsOn changes, by a click or by code.</summary>
    public class ToggleSwitch : CheckBox
    {
        public ToggleSwitch()
        {
            // Drawn as a push button whose text is OnText or OffText, where the DevExpress switch
            // paints its own sliding thumb.
            Appearance = System.Windows.Forms.Appearance.Button;
            Properties = new RepositoryItemToggleSwitch(this);
        }

        public RepositoryItemToggleSwitch Properties { get; }

        public bool IsOn { get => Checked; set => Checked = value; }

        public event EventHandler Toggled;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            Properties.ShowState();
            Toggled?.Invoke(this, e);
        }
    }

    public enum LabelAutoSizeMode { Default, None }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl() { AutoSize = true; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while DevExpress controls hold back their
        /// updates until EndInit.
        /// </summary>
        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        private readonly CheckBox owner;

        public RepositoryItemCheckEdit(CheckBox owner) { this.owner = owner; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public string Caption { get => owner.Text; set => owner.Text = value; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemToggleSwitch : ISupportInitialize
    {
        private readonly ToggleSwitch owner;
        private string onText = "On", offText = "Off";

        public RepositoryItemToggleSwitch(ToggleSwitch owner) { this.owner = owner; ShowState(); }

        public string OnText { get => onText; set { onText = value; ShowState(); } }

        public string OffText { get => offText; set { offText = value; ShowState(); } }

        internal void ShowState() => owner.Text = owner.IsOn ? onText : offText;

        public void BeginInit() { }

        public void EndInit() { }
    }
}
