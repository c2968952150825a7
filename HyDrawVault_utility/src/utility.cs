using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace HyDrawVault_utility
{
    /// <summary>
    /// Settings paths and the saved login choices. The user's settings live in
    /// ApplicationData/HyDrawVault: VaultConfig.xml (written by the options dialog and the revision
    /// table) and Login.xml (written by SaveConfigFile, read back by the constructor).
    /// </summary>
    public class utility
    {
        static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HyDrawVault");
        static string LoginFile => Path.Combine(Folder, "Login.xml");

        public string ConfigName => "VaultConfig.xml";
        public string ConfigFile => Path.Combine(Folder, ConfigName);
        /// <summary>The plug-in's folder, with a trailing separator; the default VaultConfig.xml ships there.</summary>
        public string LocalSettingsPath => Path.GetDirectoryName(typeof(utility).Assembly.Location) + Path.DirectorySeparatorChar;

        /// <summary>Server and vault lists are "^"-joined, most recent last.</summary>
        public string ServerName = "localhost", VaultVersion = "Vault", UserName = "Administrator", Password = "";
        public bool WindowsAuthentication;

        public utility()
        {
            Directory.CreateDirectory(Folder);
            if (!File.Exists(LoginFile)) return;
            var x = XElement.Load(LoginFile);
            ServerName = (string)x.Element("ServerName") ?? ServerName;
            VaultVersion = (string)x.Element("VaultVersion") ?? VaultVersion;
            UserName = (string)x.Element("UserName") ?? UserName;
            Password = (string)x.Element("Password") ?? Password;
            WindowsAuthentication = (bool?)x.Element("WindowsAuthentication") ?? false;
        }

        /// <summary>Stores the login choices in the given file, or in the user's Login.xml when it is empty.</summary>
        public void SaveConfigFile(string path)
        {
            new XElement("Login", new XElement("ServerName", ServerName), new XElement("VaultVersion", VaultVersion),
                new XElement("UserName", UserName), new XElement("Password", Password),
                new XElement("WindowsAuthentication", WindowsAuthentication)).Save(string.IsNullOrEmpty(path) ? LoginFile : path);
        }

        /// <summary>Scales a design-time size by the form's DpiX/96; unscaled when the form is null or on failure.</summary>
        public static double ChangeDimValueAccordingToDPI(double value, Form form)
        {
            try
            {
                if (form != null)
                    using (Graphics g = form.CreateGraphics()) return value * g.DpiX / 96.0;
            }
            catch { }
            return value;
        }

        /// <summary>The revision table and options settings, stored as VaultConfig.xml.</summary>
        [XmlRoot("VaultConfig")]
        public class VaultConfig
        {
            public bool AutoLogin, IgnoreViewOnlyChanges, EnableRevisionTblCtrls, OmitIntialRow;
            public string Title;
            public MappingsColumns[] ColumnsField = new MappingsColumns[0];
            public ContentRules Contents = new ContentRules();
            public LevelFilters FiltersLevels = new LevelFilters();
            public PrecedenceRules FiltersPrecedenceRules = new PrecedenceRules();

            /// <summary>Revision and Version hold the localized "First" or "Last".</summary>
            public class ContentRules
            {
                public string Revision, Version;
                public bool LimitRows, UpdateLatestRevisionOnly;
                public short RowsCount;
            }
            public class LevelFilters { public bool Primary, Secondary, Tertiary; }
            /// <summary>Display is "High" or "Low".</summary>
            public class PrecedenceRules { public bool Checked, Enabled; public string Display; }
        }
    }

    /// <summary>One revision table column: its header, the Vault property display name it shows, and
    /// whether it shows released-only information; widths per drawing unit (0 = not set).</summary>
    public class MappingsColumns
    {
        public string Name, Property;
        public bool Checked;
        public double WidthInInches, WidthInMm;
        public short Order;
    }
}
