/*
 * Sub controllers are started with the scene starter and the game controller, through which they
 * find one another by type.
 */
using Norvelix.Core;

namespace Norvelix.PointClick {
	public interface IPCGameController {
		T GetSubController<T>() where T : class;
	}

	public interface IPCSubGameController {
		void StartSubGameController(ISceneStarter sceneStarter, IPCGameController gameController);
		void UpdateSubGameController(float dt);
	}
}
