using System.Configuration;
using System.Diagnostics;
using System.Drawing;

namespace MineRa.Properties
{
	// User-scoped settings of this part, saved per user by Save().
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool iscollapsed
		{
			get { return (bool)this["iscollapsed"]; }
			set { this["iscollapsed"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, -1")]
		public Point FAboutFormLocn
		{
			get { return (Point)this["FAboutFormLocn"]; }
			set { this["FAboutFormLocn"] = value; }
		}
	}
}
