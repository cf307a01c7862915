/*
 * Gives scene controllers the engine, and sibling controllers by type.
 */
namespace Norvelix.Core {
	public interface ISceneStarter {
		CavEngine Engine { get; }
		T GetController<T>() where T : class;
	}
}
