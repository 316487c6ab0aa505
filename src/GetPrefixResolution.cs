using UnityEngine;

/// <summary>
/// Suffix of the resolution-specific art folders ("items"+prefix+"/shopItem/..."); one set of
/// art here, so none.
/// </summary>
public class GetPrefixResolution{
	public static string getPrefix(){
		return "";
	}
}
