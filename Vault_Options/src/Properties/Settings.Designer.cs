using System.Configuration;
using System.Diagnostics;
using System.Drawing;

namespace Vault_Options.Properties
{
	// User-scoped settings of this part, saved per user by Save().
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, 0")]
		public Point FLocn
		{
			get { return (Point)this["FLocn"]; }
			set { this["FLocn"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, 0")]
		public Size FSize
		{
			get { return (Size)this["FSize"]; }
			set { this["FSize"] = value; }
		}
	}
}
