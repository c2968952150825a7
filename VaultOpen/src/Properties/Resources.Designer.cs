using System.Drawing;

namespace VaultOpen.Properties
{
	// The part's images, embedded as VaultOpen.Properties.Resources.<name>.png (from src/Resources).
	internal static class Resources
	{
		static Bitmap Get(string name) => new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("VaultOpen.Properties.Resources." + name + ".png"));

		internal static Bitmap collapse_16 => Get("collapse_16");
		internal static Bitmap Expand => Get("Expand");
		internal static Bitmap Library5 => Get("Library5");
		internal static Bitmap Closed_standing_folder_64_32_24_16 => Get("Closed_standing_folder_64_32_24_16");
		internal static Bitmap Back_16 => Get("Back_16");
		internal static Bitmap uplevel_16 => Get("uplevel_16");
		internal static Bitmap ViewOptions_16 => Get("ViewOptions_16");
	}
}
