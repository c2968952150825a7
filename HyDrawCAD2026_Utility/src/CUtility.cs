using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace HyDrawCAD2026_Utility
{
    /// <summary>Drawing settings the plug-in reads from a drawing.</summary>
    public class Settings
    {
        /// <summary>
        /// Inch drawings are UnitInchDec, also called eFeetInches; metric ones eMetricMKS. The alias
        /// is declared before eFeetInches so that ToString() of the inch unit gives "eFeetInches"
        /// (the revision table builds its style name from it).
        /// </summary>
        public enum EnumUnitType { UnitInchDec = 0, eFeetInches = 0, eMetricMKS = 1 }

        public EnumUnitType DrawingUnit;
    }

    public static class CUtility
    {
        /// <summary>Reads the drawing unit from the drawing's measurement system (inch when no drawing).</summary>
        public static Settings ReadData(Document doc) => new Settings
        {
            DrawingUnit = doc?.Database.Measurement == MeasurementValue.Metric ? Settings.EnumUnitType.eMetricMKS : Settings.EnumUnitType.eFeetInches
        };

        /// <summary>Moves a form that lies off every screen to the centre of the primary screen.</summary>
        public static void GetFormLocationAsPerScreen(Form form)
        {
            if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(form.Bounds))) return;
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(wa.X + System.Math.Max(0, (wa.Width - form.Width) / 2), wa.Y + System.Math.Max(0, (wa.Height - form.Height) / 2));
        }
    }
}
