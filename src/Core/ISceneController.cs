/*
 * SceneStarter inits every scene controller, then starts them all, then updates each one every
 * frame.
 */
namespace Norvelix.Core {
	public interface ISceneController {
		void InitSceneController(ISceneStarter sceneStarter);
		void StartSceneController(ISceneStarter sceneStarter);
		void UpdateSceneController(float dt);
	}
}
