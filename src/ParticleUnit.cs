/*
 * Wraps a group of ParticleSystem components under one GameObject. Playing activates the object
 * and enables emission, and Update deactivates it once no system is still alive. Setup must run
 * before playing, querying or updating, since the cached array is filled only there.
 */
using UnityEngine;

namespace Norvelix {
	public class ParticleUnit : MonoBehaviour {
		public string Id;

		private ParticleSystem[] m_particleSystems;

		public void Setup() {
			m_particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		}

		public void SetPosition(Vector3 pos) {
			transform.position = pos;
		}

		public void PlayParticle() {
			gameObject.SetActive(true);

			foreach (var p in m_particleSystems) {
				var em = p.emission;
				em.enabled = true;
			}

		}

		public void StopParticle() {
			if (m_particleSystems != null) {
				foreach (var p in m_particleSystems) {
					var em = p.emission;
					em.enabled = true;
				}

				gameObject.SetActive(false);
			}
		}

		public bool IsPlaying() {
			foreach (var p in m_particleSystems) {
				if (p.isPlaying) {
					return true;
				}
			}
			return false;
		}

		private void Update() {
			// With no systems at all the flag stays true, and the object is deactivated at once.
			bool shouldDisable = true;
			foreach (var p in m_particleSystems) {
				if (p.IsAlive()) {
					shouldDisable = false;
				}
			}

			if (shouldDisable) {
				gameObject.SetActive(false);
			}
		}
	}
}
