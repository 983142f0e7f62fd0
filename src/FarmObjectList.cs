/// <summary>
/// Holds class names and image resource paths for farm tile kinds, and imageNames gives one path
/// per ObjectNo value, in order.
/// </summary>
public class FarmObjectList{
	public static string[] classNames = new string[]{
		"Soil",
		"Plowland",
		"Crop"
	};
	
	public static string[] imageNames = new string[]{
		"Image/soil",
		"Image/plowland",
		"Image/plant0",
		"Image/obj_002",
		"Image/bug"
	};
	
	public enum ObjectNo
	{
		soil = 0,
		plowland,
		crop,
		installObject,
		bug
	}
}
