using System.Configuration;
using System.Diagnostics;
using System.Drawing;

namespace VaultOpen.Properties
{
	// User-scoped settings of this part, saved per user by Save().
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string Lastnode
		{
			get { return (string)this["Lastnode"]; }
			set { this["Lastnode"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string SelectedFile
		{
			get { return (string)this["SelectedFile"]; }
			set { this["SelectedFile"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		public int FileTypeSelectedIndex
		{
			get { return (int)this["FileTypeSelectedIndex"]; }
			set { this["FileTypeSelectedIndex"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, -1")]
		public Point FOpenFormLocation
		{
			get { return (Point)this["FOpenFormLocation"]; }
			set { this["FOpenFormLocation"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, 0")]
		public Size FOpenFormSize
		{
			get { return (Size)this["FOpenFormSize"]; }
			set { this["FOpenFormSize"] = value; }
		}
	}
}
