/*
 * A scene controller that collects every IPCSubGameController under it at init, inactive ones
 * included. It starts them only in StartSceneController, once SceneStarter has inited every
 * controller, and then forwards each frame's delta to them in order. GetSubController returns the
 * first one of a type, or null.
 */
using Norvelix.Core;
using System.Linq;
using UnityEngine;

namespace Norvelix.PointClick {
	/// <summary>
	/// The point-and-click scene's controller: starts and updates the sub controllers under it.
	/// </summary>
	public class PCGameController : MonoBehaviour, ISceneController, IPCGameController {
		private IPCSubGameController[] m_subControllers;

		public void InitSceneController(ISceneStarter sceneStarter) {
			m_subControllers = GetComponentsInChildren<IPCSubGameController>(true);
		}

		public void StartSceneController(ISceneStarter sceneStarter) {
			for (int i = 0; i < m_subControllers.Length; i++) {
				m_subControllers[i].StartSubGameController(sceneStarter, this);
			}
		}

		public void UpdateSceneController(float dt) {
			for (int i = 0; i < m_subControllers.Length; i++) {
				m_subControllers[i].UpdateSubGameController(dt);
			}
		}

		public T GetSubController<T>() where T : class {
			return m_subControllers.OfType<T>().FirstOrDefault();
		}
	}
}
