using Norvelix.Core;
using Norvelix.Locale;
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.PointClick {
	public class CreditsController : MonoBehaviour, ISceneController {
		public CreditsView m_view;

		[Tooltip("the locale id in the localization file based on the selected language")]
		public string m_textId = "credits_text";

		private CScreenManager m_screenManager;
		private LocalizationManager m_localeManager;
		private OnCompleteCallback m_callback;

		public delegate void OnCompleteCallback();

		public void InitSceneController(ISceneStarter sceneStarter) {
		}
		public void StartSceneController(ISceneStarter sceneStarter) {
			m_localeManager = sceneStarter.Engine.GetSystem<LocalizationManager>();
			m_screenManager = sceneStarter.GetController<CScreenManager>();
			// The credits text is fetched once, in the language active at scene start.
			m_view.Setup(this, m_localeManager.GetLocalizedText(m_textId));
		}

		public void UpdateSceneController(float dt) {
			m_view.UpdateView(dt);
		}

		public void Show() {
			AnimateCredits();
		}

		/// <summary>
		/// Replaces any pending callback; the callback runs at most once, when the view reports the
		/// scroll has finished.
		/// </summary>
		public void AnimateCredits(OnCompleteCallback callback = null) {
			m_screenManager.ShowScreen(PCConstants.ScreenCreditsId, true);
			m_callback = callback;
			m_view.Animate();
		}

		public void OnDoneCredits() {
			// Cleared before the call so a later OnDoneCredits cannot fire the same callback twice,
			// and a callback that starts another scroll keeps the new callback it sets.
			if (m_callback != null) {
				var callback = m_callback;
				m_callback = null;
				callback();
			}
		}

	}
}
