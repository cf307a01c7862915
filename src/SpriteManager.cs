/*
 * Holds sprites assigned in the inspector and looks one up by name. Its system lifecycle hooks do
 * nothing.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix {
	public class SpriteManager : MonoBehaviour, ISystem {
		public Sprite[] m_sprites;

		public void InitSystem() {
		}

		public void StartSystem(CavEngine gameEngine) {
		}

		public void UpdateSystem(float dt) {
		}

		public void OnChangeScene(int index) {
		}

		/// <summary>
		/// Null when no sprite has that name.
		/// </summary>
		public Sprite GetSprite(string name) {
			// The first match in array order wins when names repeat. The comparison is exact and
			// case-sensitive.
			return System.Array.Find(m_sprites, s => s.name == name);
		}
	}
}
