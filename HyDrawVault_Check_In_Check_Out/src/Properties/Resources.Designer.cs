using System.Drawing;

namespace HyDrawVault_Check_In_Check_Out.Properties
{
	// The part's images, embedded as HyDrawVault_Check_In_Check_Out.Properties.Resources.<name>.png (from src/Resources).
	internal static class Resources
	{
		static Bitmap Get(string name) => new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("HyDrawVault_Check_In_Check_Out.Properties.Resources." + name + ".png"));

		internal static Bitmap collapse_16 => Get("collapse_16");
		internal static Bitmap Expand => Get("Expand");
		internal static Bitmap Library5 => Get("Library5");
		internal static Bitmap Closed_standing_folder_64_32_24_16 => Get("Closed_standing_folder_64_32_24_16");
	}
}
