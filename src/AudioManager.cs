using Norvelix.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix {
	[System.Serializable]
	public class SfxData {
		public AudioClip m_clip;
	}

	/// <summary>
	/// Sound effects, each played on a free AudioSource of the audio manager's object at the
	/// effects volume.
	/// </summary>
	public class SfxManager {
		private GameObject m_owner;
		private List<AudioSource> m_sources = new List<AudioSource>();
		private float m_volume = 1f;

		public SfxManager(GameObject owner) {
			m_owner = owner;
		}

		/// <summary>
		/// A null SfxData or clip plays nothing. With shouldSkipPlaying, a clip that is still
		/// playing is not started again.
		/// </summary>
		public void PlaySound(SfxData data, bool shouldSkipPlaying = false) {
			if (data == null || data.m_clip == null) {
				return;
			}
			if (shouldSkipPlaying && m_sources.Exists(s => s.isPlaying && s.clip == data.m_clip)) {
				return;
			}

			AudioSource source = m_sources.Find(s => !s.isPlaying);
			if (source == null) {
				source = m_owner.AddComponent<AudioSource>();
				m_sources.Add(source);
			}
			source.clip = data.m_clip;
			source.volume = m_volume;
			source.Play();
		}

		public void StopAllAudio() {
			for (int i = 0; i < m_sources.Count; i++) {
				m_sources[i].Stop();
			}
		}

		public void SetFXVolume(float volume) {
			m_volume = volume;
		}
	}

	/// <summary>
	/// The music, on its own AudioSource.
	/// </summary>
	public class BgmManager {
		private AudioSource m_source;

		public BgmManager(AudioSource source) {
			m_source = source;
		}

		public float Volume {
			get { return m_source.volume; }
			set { m_source.volume = value; }
		}
	}

	public class AudioManager : MonoBehaviour, ISystem {
		public SfxManager Sfx { get; private set; }
		public BgmManager Bgm { get; private set; }

		public void InitSystem() {
			Bgm = new BgmManager(gameObject.AddComponent<AudioSource>());
			Sfx = new SfxManager(gameObject);
		}

		public void StartSystem(CavEngine gameEngine) {
		}

		public void UpdateSystem(float dt) {
		}

		public void OnChangeScene(int index) {
		}
	}
}
