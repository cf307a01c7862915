/*
 * Connects diary page views to the persisters that store their entries, both keyed by DiaryType,
 * and turns page requests into ShowDiary calls plus a page-turn sound. StartSubGameController
 * fills both tables and must run first; after it, Diary maps to the note diary persister and
 * NoteSolution to the note solution persister. Paging asks the persister for the next, previous or
 * last entry, and updates the view and plays the sound only when an entry comes back.
 */
using Norvelix.Core;
using Norvelix.Locale;
using UnityEngine;

namespace Norvelix.PointClick {
	public class DiaryController : MonoBehaviour, IPCSubGameController {
		public GameObject[] m_diaryViews;
		public DiaryType m_defaultShowing;

		public SfxData m_turnPageSound;

		private SfxManager m_sfxManager;
		private LocalizationManager m_localeManager;

		private System.Collections.Generic.Dictionary<DiaryType, IDiaryView> m_diaryCollections 
					= new System.Collections.Generic.Dictionary<DiaryType, IDiaryView>();
		private System.Collections.Generic.Dictionary<DiaryType, IDiaryPersister> m_diaryPersisters
					= new System.Collections.Generic.Dictionary<DiaryType, IDiaryPersister>();

		public void StartSubGameController(ISceneStarter sceneStarter, IPCGameController gameController) {
			
			for (int i = 0; i < m_diaryViews.Length; i++) {
				IDiaryView diaryView = m_diaryViews[i].GetComponent<IDiaryView>();
				diaryView.SetupDiary(this);
				// Registration uses the view's own DiaryType, so two views of the same type make
				// Dictionary.Add throw.
				m_diaryCollections.Add(
					diaryView.DiaryType, diaryView);
			}

			GamePersisters persisters = sceneStarter.Engine.GetSystem<GamePersisters>();
			
			// diary / notediary
			NoteDiaryPersister noteDiaryPersister = persisters.GetPersister<NoteDiaryPersister>();
			m_diaryPersisters.Add(DiaryType.Diary, noteDiaryPersister);

			// notesolution
			NoteSolutionPersister noteSolutionPersister = persisters.GetPersister<NoteSolutionPersister>();
			m_diaryPersisters.Add(DiaryType.NoteSolution, noteSolutionPersister);

			// ShowView plays no sound, so it needs nothing from m_sfxManager; the debug AddDiary
			// calls come after that assignment because a successful add plays a sound.
			ShowView(m_defaultShowing);

			m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
			m_localeManager = sceneStarter.Engine.GetSystem<LocalizationManager>();

			// for testing
			if (PCConstants.IsDebugMode) {
				for (int i = 0; i < PCConstants.DebugNoteSolutionIds.Length; i++) {
					AddDiary(DiaryType.NoteSolution, PCConstants.DebugNoteSolutionIds[i]);
				}
			}
		}

		public void UpdateSubGameController(float dt) {
		}

		public void AddDiary(DiaryType type, string id) {
			IDiaryPersister persister;
			if (m_diaryPersisters.TryGetValue(type, out persister)) {
				// The sound plays only when the persister accepts the entry; the note diary
				// persister rejects an id it already holds.
				if (persister.AddDiaryUnit(new DiaryUnitData(id))) {
					m_sfxManager.PlaySound(m_turnPageSound, false);
				}
			}
		}

		public void ShowView(DiaryType diaryType) {
			foreach (var view in m_diaryCollections) {
				view.Value.SetActive(view.Key == diaryType);
			}
		}

		public void ShowLast() {
			foreach (var view in m_diaryCollections) {
				if (!view.Value.IsDiaryShowing) {
					// The indexer throws if a registered view type has no persister.
					DiaryUnitData data = m_diaryPersisters[view.Key].GetLast();
					if (data != null) {
						view.Value.ShowDiary(data.m_id);
					}
				}
			}
		}

		public void ShowNext(DiaryType type) {
			IDiaryPersister persister;
			if (m_diaryPersisters.TryGetValue(type, out persister)) {

				DiaryUnitData data = persister.GetNext();
				if (data != null) {
					// Here the view lookup throws if the type has a persister but no registered
					// view.
					m_diaryCollections[type].ShowDiary(data.m_id);
					PlayTurnPageSound();
				}
			}
		}

		public void ShowPrev(DiaryType type) {
			IDiaryPersister persister;
			if (m_diaryPersisters.TryGetValue(type, out persister)) {

				DiaryUnitData data = persister.GetPrev();
				if (data != null) {
					m_diaryCollections[type].ShowDiary(data.m_id);
					PlayTurnPageSound();
				}
			}
		}

		public void ShowNoteDiary() {
			ShowView(DiaryType.Diary);
			PlayTurnPageSound();
		}

		public void ShowNoteSolution() {
			ShowView(DiaryType.NoteSolution);
			PlayTurnPageSound();
		}

		public string GetLocaleText(string id) {
			return m_localeManager.GetLocalizedText(id);
		}

		private void PlayTurnPageSound() {
			m_sfxManager.PlaySound(m_turnPageSound, false);
		}
	}
}
