/*
 * Turns a puzzle's solved states into the game ending. When the puzzle begins solved, music is
 * muted and the HUD hidden, and when solving is done the credits scroll. Once the scroll finishes,
 * its callback stops effects, restores the music volume, resets all saved game data and loads the
 * menu scene.
 */
using Norvelix.Puzzle;
using NewAdventure;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Norvelix.PointClick {
	public class PCCreditsEnding : MonoBehaviour, IPuzzleableStateObserver {
		
		private GamePersisters m_persisters;
		private CreditsController m_creditsController;
		private AudioManager m_audioManager;
		private InventoryController m_inventoryController;

		private float m_prevBgmVol;

		public void SetupStateObserver(Core.ISceneStarter sceneStarter, IPuzzleEntity puzzleEntity) {
			m_persisters = sceneStarter.Engine.GetSystem<GamePersisters>();
			m_creditsController = sceneStarter.GetController<CreditsController>();
			m_audioManager = sceneStarter.Engine.GetSystem<AudioManager>();
			// The volume restored after the credits is the one read here at setup, not any value
			// set later.
			m_prevBgmVol = m_audioManager.Bgm.Volume;

			m_inventoryController = sceneStarter.GetController<PCGameController>()
				.GetSubController<InventoryController>();
		}

		public void OnPuzzleableComplete() {
		}

		public void OnPuzzleableDoneSolving() {
			m_creditsController.AnimateCredits(() => {
				m_audioManager.Sfx.StopAllAudio();
				// recover music vol
				m_audioManager.Bgm.Volume = m_prevBgmVol;
				m_persisters.Reset();

				// go back to the start
				SceneManager.LoadScene(PCConstants.SceneMenuId);
			});
		}

		public void OnPuzzleableIncomplete() {
		}

		public bool OnPuzzleableSolving() {
			return true;
		}

		public void OnPuzzleableStartSolved() {
			m_audioManager.Bgm.Volume = 0f;
			m_inventoryController.ShowHud(false);
		}

		public void OnPuzzleableUnsolved() {
		}

		public void UpdatePuzzleableStateObserver(float dt) {
		}

	}
}
