using UnityEditor;
using UnityEngine;

namespace Norvelix.PointClick {
	/// <summary>
	/// A scene tool that the editor calls: it lists its builder ids and builds by id.
	/// </summary>
	public abstract class ISceneBuilder : MonoBehaviour {
		public abstract string[] BuilderIds();

		public abstract void BuildScene(string id);

		protected void ApplyPrefab(GameObject go) {
			PrefabUtility.ApplyPrefabInstance(go, InteractionMode.AutomatedAction);
		}
	}
}
