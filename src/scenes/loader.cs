using UnityEngine;

public static partial class scenes
{
	/// <summary>A short stop on the way back to the map (popupBattleResult's menu).</summary>
	public static void loader() { build.add<yieldAndLoad>(build.camera()).where = "map"; }

	/// <summary>A short stop on the way back to the item select, which is on the title (the shop's back).</summary>
	public static void loaderGame() { build.add<yieldAndLoad>(build.camera()).where = "intro"; }

	/// <summary>Destroys the persistent managers, then initManager makes them anew.</summary>
	public static void kill() { build.add<killManager>(build.camera()); }
}
