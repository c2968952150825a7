using System.Configuration;
using System.Diagnostics;
using System.Drawing;

namespace HyDrawVault_Check_In_Check_Out.Properties
{
	// User-scoped settings of this part, saved per user by Save().
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, -1")]
		public Point FAddNewFolderpoint
		{
			get { return (Point)this["FAddNewFolderpoint"]; }
			set { this["FAddNewFolderpoint"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0, -1")]
		public Point FCheckinPoint
		{
			get { return (Point)this["FCheckinPoint"]; }
			set { this["FCheckinPoint"] = value; }
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool IsCreateVisualization
		{
			get { return (bool)this["IsCreateVisualization"]; }
			set { this["IsCreateVisualization"] = value; }
		}
	}
}
