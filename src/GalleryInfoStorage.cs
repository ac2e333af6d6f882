/// <summary>
/// The Resources texture of each gallery image, in gallery order (see PlayerStatInfo.GalleryInfo).
/// </summary>
public class GalleryInfoStorage
{
	/// <summary>
	/// Its 27 entries match GalleryInfoData.IMAGE_COUNT, so index i pairs with unlocked[i],
	/// unlockText[i] and _imageLevel[i]; for example, index 14 ("gallery_15") unlocks at level 16.
	/// Any entry added or removed here must also be added to or removed from those arrays.
	/// </summary>
	public static string[] GalleryImageLookup = {
		"Gallery/gallery_01", "Gallery/gallery_02", "Gallery/gallery_03", "Gallery/gallery_04", "Gallery/gallery_05",
		"Gallery/gallery_06", "Gallery/gallery_07", "Gallery/gallery_08", "Gallery/gallery_09", "Gallery/gallery_10",
		"Gallery/gallery_11", "Gallery/gallery_12", "Gallery/gallery_13", "Gallery/gallery_14", "Gallery/gallery_15",
		"Gallery/gallery_16", "Gallery/gallery_17", "Gallery/gallery_18", "Gallery/gallery_19", "Gallery/gallery_20",
		"Gallery/gallery_21", "Gallery/gallery_22", "Gallery/gallery_23", "Gallery/gallery_24", "Gallery/gallery_25",
		"Gallery/gallery_26", "Gallery/gallery_27"
	};
}
