namespace Norvelix.PointClick {
	public static class PCConstants {
		public const string SavedFileFormat = ".json";
		public const string EditableSuffix = "_editable";
		public const string HintPrefix = "hint_";
		public const float MaxInventorySize = 120f;
		public const string ScreenCreditsId = "credits";
		/// <summary>
		/// The menu's build index.
		/// </summary>
		public const int SceneMenuId = 0;

		/// <summary>
		/// Off; when on, the debug items and note solutions are added at start.
		/// </summary>
		public static bool IsDebugMode = false;

		public static readonly string[] DebugNoteSolutionIds = { "note_debug_1", "note_debug_2" };

		public static readonly InventoryUnitData[] DebugInventoryData = {
			new InventoryUnitData("item_debug_key", "debug_key", "debug_key_text"),
			new InventoryUnitData("item_debug_lamp", "debug_lamp", "debug_lamp_text")
		};
	}
}
