/*
 * Keeps every ParticleUnit found under this object, including inactive ones, indexed by its Id so
 * effects can be played, stopped and queried by name. InitSystem must run before any other call,
 * because the unit array and the lookup table are filled only there. StopAll(true) records which
 * units were playing so that PlayPreviousActive can restart just those. A scene change stops
 * everything without recording.
 */
using Norvelix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix {
	public class ParticleManager : MonoBehaviour, ISystem {
		private ParticleUnit[] m_particles;
		private Dictionary<string, ParticleUnit> m_particleDict = new Dictionary<string, ParticleUnit>();

		private List<ParticleUnit> m_previousActiveParticles = new List<ParticleUnit>();

		public void InitSystem() {
			// The true argument includes inactive children, so units that start out disabled are
			// still registered.
			m_particles = GetComponentsInChildren<ParticleUnit>(true);

			for (int cnt = 0; cnt < m_particles.Length; cnt++) {
				m_particles[cnt].Setup();
				// Dictionary.Add throws if a second unit has the same Id.
				m_particleDict.Add(m_particles[cnt].Id, m_particles[cnt]);
			}
		}

		public void StartSystem(CavEngine gameEngine) {

		}

		public void UpdateSystem(float dt) {

		}

		public void OnChangeScene(int index) {
			StopAll();
		}

		public ParticleUnit GetParticleUnit(string id) {
			ParticleUnit p = null;
			m_particleDict.TryGetValue(id, out p);
			return p;
		}

		public void PlayParticles(IEnumerable<string> ids) {
			foreach (string id in ids) {
				PlayParticle(id);
			}
		}

		public void PlayParticle(string id) {
			ParticleUnit p = GetParticleUnit(id);
			// Unknown ids are ignored, and a unit that is already playing is not restarted.
			if (p != null && !p.IsPlaying()) {
				p.PlayParticle();
			}
		}

		public void StopParticle(string id) {
			ParticleUnit p = GetParticleUnit(id);
			if (p != null) {
				p.StopParticle();
			}
		}

		public bool IsPlaying(string id) {
			ParticleUnit p = GetParticleUnit(id);
			if (p != null) {
				return p.IsPlaying();
			}
			return false;
		}

		public void StopAll(bool shouldSavePrevious = false) {
			if (shouldSavePrevious) {
				m_previousActiveParticles.Clear();
			}
			for (int i = 0; i < m_particles.Length; i++) {
				if (shouldSavePrevious && m_particles[i].IsPlaying()) {
					m_previousActiveParticles.Add(m_particles[i]);
				}
				m_particles[i].StopParticle();
			}
		}

		// To be used when the particles previously stopped by StopAll(true)
		// needs to be turned back on
		public void PlayPreviousActive() {
			for (int i = 0; i < m_previousActiveParticles.Count; i++) {
				m_previousActiveParticles[i].PlayParticle();
			}
			m_previousActiveParticles.Clear();
		}
	}
}
