using Newtonsoft.Json;
using Norvelix.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix.Locale {
	/// <summary>
	/// The texts of every language, from one file that maps a language code to its texts by id.
	/// </summary>
	public class LocalizationManager : MonoBehaviour, ISystem {
		public TextAsset m_localizationFile;

		private Dictionary<string, Dictionary<string, string>> m_texts;

		public string Lang { get; set; }

		public void InitSystem() {
			m_texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(m_localizationFile.text);
		}

		public void StartSystem(CavEngine gameEngine) {
		}

		public void UpdateSystem(float dt) {
		}

		public void OnChangeScene(int index) {
		}

		/// <summary>
		/// The text of id in the current language; the id itself when that language has none.
		/// </summary>
		public string GetLocalizedText(string id) {
			Dictionary<string, string> texts;
			string text;
			if (m_texts.TryGetValue(Lang, out texts) && texts.TryGetValue(id, out text)) {
				return text;
			}
			return id;
		}
	}
}
