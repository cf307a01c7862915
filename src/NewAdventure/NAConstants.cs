using System.IO;
using UnityEngine;

namespace NewAdventure {
	public static class NAConstants {
		/// <summary>
		/// The folder for saved scene data.
		/// </summary>
		public static string FullSavedDataPath {
			get { return Path.Combine(Application.dataPath, "SavedData"); }
		}
	}
}
