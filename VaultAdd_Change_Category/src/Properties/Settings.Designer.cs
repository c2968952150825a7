using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VaultAdd_Change_Category.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.0.1.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool FirstTimeLoaded
		{
			get
			{
				return (bool)this["FirstTimeLoaded"];
			}
			set
			{
				this["FirstTimeLoaded"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		public bool ChangeStateFirstLoad
		{
			get
			{
				return (bool)this["ChangeStateFirstLoad"];
			}
			set
			{
				this["ChangeStateFirstLoad"] = value;
			}
		}
	}
}
