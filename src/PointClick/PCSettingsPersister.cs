using Norvelix.Serialization;
using System.IO;
using UnityEngine;

namespace Norvelix.PointClick {
	[System.Serializable]
	public class PCSettingsData {
		public string m_lang = "en";
		public float m_bgmVolume = 1f;
		public float m_sfxVolume = 1f;
	}

	/// <summary>
	/// The player's language and volumes; the defaults when nothing is saved.
	/// </summary>
	public class PCSettingsPersister : MonoBehaviour, IPersister, IPersister<PCSettingsData> {
		private PCSettingsData m_data;

		public string Lang {
			get { return m_data.m_lang; }
		}

		public float BgmVolume {
			get { return m_data.m_bgmVolume; }
		}

		public float SfxVolume {
			get { return m_data.m_sfxVolume; }
		}

		public static string GetPath() {
			return Path.Combine(Application.persistentDataPath, "settingsdata" + PCConstants.SavedFileFormat);
		}

		public void Save(IDataSerializer serializer) {
			serializer.Save(m_data, GetPath());
		}

		/// <summary>
		/// Language and volumes are the player's, not progress: loaded settings are kept.
		/// </summary>
		public void Reset(IDataSerializer serializer) {
			if (m_data == null) {
				m_data = new PCSettingsData();
			}
			Save(serializer);
		}

		public void Init(IDataSerializer serializer) {
			m_data = serializer.Load<PCSettingsData>(GetPath());
			if (m_data == null) {
				Reset(serializer);
			}
		}

		public void StartPersister(GamePersisters persisters) {
		}
	}
}
