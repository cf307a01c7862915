/*
 * A system that collects every IPersister under its object at init, gives each one the same JSON
 * serializer, and then drives them all in the order they were collected. Each persister loads in
 * its Init, StartPersister runs once all systems are inited, and a save follows every scene load
 * and every application quit.
 */
using Norvelix.Core;
using Norvelix.Serialization;
using System.Linq;
using UnityEngine;

namespace Norvelix {
	/// <summary>
	/// The persisters on its children, loaded at init and saved on every scene change and on quit.
	/// </summary>
	public class GamePersisters : MonoBehaviour, ISystem {
		private IPersister[] m_persisters;
		private IDataSerializer m_serializer = new JsonDataSerializer();

		public void InitSystem() {
			m_persisters = GetComponentsInChildren<IPersister>(true);
			for (int i = 0; i < m_persisters.Length; i++) {
				m_persisters[i].Init(m_serializer);
			}
		}

		public void StartSystem(CavEngine gameEngine) {
			for (int i = 0; i < m_persisters.Length; i++) {
				m_persisters[i].StartPersister(this);
			}
		}

		public void UpdateSystem(float dt) {
		}

		public void OnChangeScene(int index) {
			Save();
		}

		private void OnApplicationQuit() {
			Save();
		}

		/// <summary>
		/// Returns the first persister of type T, or null when there is none.
		/// </summary>
		public T GetPersister<T>() where T : class {
			return m_persisters.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Each persister decides what it clears; PCSettingsPersister, for one, keeps the settings
		/// it loaded and saves them again.
		/// </summary>
		public void Reset() {
			for (int i = 0; i < m_persisters.Length; i++) {
				m_persisters[i].Reset(m_serializer);
			}
		}

		private void Save() {
			for (int i = 0; i < m_persisters.Length; i++) {
				m_persisters[i].Save(m_serializer);
			}
		}
	}
}
