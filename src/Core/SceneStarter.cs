/*
 * Unity's Start collects every ISceneController below this object, inactive ones included, and
 * after that Update forwards each frame's delta to them in the order they were collected. Engine
 * reads the static instance that CavEngine sets in Awake, so it stays null until an engine object
 * has woken.
 */
using System.Linq;
using UnityEngine;

namespace Norvelix.Core {
	/// <summary>
	/// Starts the scene's controllers under it: all are inited before any is started.
	/// </summary>
	public class SceneStarter : MonoBehaviour, ISceneStarter {
		private ISceneController[] m_controllers;

		public CavEngine Engine {
			get { return CavEngine.Instance; }
		}

		private void Start() {
			m_controllers = GetComponentsInChildren<ISceneController>(true);
			for (int i = 0; i < m_controllers.Length; i++) {
				m_controllers[i].InitSceneController(this);
			}
			for (int i = 0; i < m_controllers.Length; i++) {
				m_controllers[i].StartSceneController(this);
			}
		}

		private void Update() {
			for (int i = 0; i < m_controllers.Length; i++) {
				m_controllers[i].UpdateSceneController(Time.deltaTime);
			}
		}

		/// <summary>
		/// Returns the first controller of type T, or null when there is none.
		/// </summary>
		public T GetController<T>() where T : class {
			return m_controllers.OfType<T>().FirstOrDefault();
		}
	}
}
