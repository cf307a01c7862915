namespace Norvelix.Core {
	/// <summary>
	/// A system that lives on the engine object: inited, then started, updated each frame and told
	/// of every scene load.
	/// </summary>
	public interface ISystem {
		void InitSystem();
		void StartSystem(CavEngine gameEngine);
		void UpdateSystem(float dt);
		void OnChangeScene(int index);
	}
}
