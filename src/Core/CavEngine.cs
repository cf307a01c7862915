using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Norvelix.Core {
	/// <summary>
	/// The start: takes the systems on its children, inits them all, then starts them all, and
	/// keeps them across scene loads.
	/// </summary>
	public class CavEngine : MonoBehaviour {
		public static CavEngine Instance { get; private set; }

		private ISystem[] m_systems;

		private void Awake() {
			Instance = this;
			m_systems = GetComponentsInChildren<ISystem>(true);
			for (int i = 0; i < m_systems.Length; i++) {
				m_systems[i].InitSystem();
			}
			for (int i = 0; i < m_systems.Length; i++) {
				m_systems[i].StartSystem(this);
			}

			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		private void Update() {
			for (int i = 0; i < m_systems.Length; i++) {
				m_systems[i].UpdateSystem(Time.deltaTime);
			}
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
			for (int i = 0; i < m_systems.Length; i++) {
				m_systems[i].OnChangeScene(scene.buildIndex);
			}
		}

		public T GetSystem<T>() where T : class {
			return m_systems.OfType<T>().FirstOrDefault();
		}
	}
}
