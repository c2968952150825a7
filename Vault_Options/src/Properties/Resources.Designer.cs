using System.Drawing;

namespace Vault_Options.Properties
{
	// The part's images, embedded as Vault_Options.Properties.Resources.<name>.png (from src/Resources).
	internal static class Resources
	{
		static Bitmap Get(string name) => new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Vault_Options.Properties.Resources." + name + ".png"));

		internal static Bitmap Checkbox_Colmn_header => Get("Checkbox_Colmn_header");
		internal static Bitmap Down_15_10 => Get("Down_15_10");
		internal static Bitmap Up_15_10 => Get("Up_15_10");
		internal static Bitmap DeleteSmall => Get("DeleteSmall");
		internal static Bitmap New_copy => Get("New_copy");
	}
}
