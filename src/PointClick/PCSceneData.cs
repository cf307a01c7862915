using Norvelix.Puzzle;
using System.Collections.Generic;

namespace Norvelix.PointClick {
	/// <summary>
	/// The saved layout of a scene: its puzzle entities.
	/// </summary>
	[System.Serializable]
	public class PCSceneData {
		public string m_sceneId;
		public List<PuzzleEntityData> m_puzzleEntitiesData = new List<PuzzleEntityData>();
	}
}
