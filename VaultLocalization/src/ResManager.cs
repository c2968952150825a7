using System.Resources;
using System.Windows.Forms;

namespace VaultLocalization
{
    /// <summary>
    /// The plug-in's texts, from ResManager.resx, which the plug-in build embeds as
    /// HyDrawVault.ResManager.resources (root namespace + file name).
    /// Messages are looked up by their key; a control's text by "Name.Text", its tool tip by
    /// "Name.ToolTip", and a form's title by "FormName.Text". Controls without an entry keep their
    /// designer text.
    /// </summary>
    public class ResManager
    {
        static readonly ResourceManager Resources = new ResourceManager("HyDrawVault.ResManager", typeof(ResManager).Assembly);

        public string GetString(string key) => Resources.GetString(key);

        public void UpdateFromResourceFile(Control.ControlCollection controls, ref string formText)
        {
            formText = GetString(controls.Owner.Name + ".Text") ?? formText;
            ForEach(controls, c => { string s = GetString(c.Name + ".Text"); if (s != null) c.Text = s; });
        }

        public void UpdateToolTipFromResourseFile(Control.ControlCollection controls, ref ToolTip toolTip)
        {
            ToolTip tip = toolTip;
            ForEach(controls, c => { string s = GetString(c.Name + ".ToolTip"); if (s != null) tip.SetToolTip(c, s); });
        }

        static void ForEach(Control.ControlCollection controls, System.Action<Control> action)
        {
            foreach (Control c in controls) { action(c); ForEach(c.Controls, action); }
        }
    }
}
