/*
 * Connects the hint view to hint state and localization. StartSubGameController fetches the
 * LocalizationManager and HintPersister from the engine and prepares the view. ShowView then
 * localizes the persister's current hint id and passes both to the view, and RemoveHint forwards
 * removals to the persister. Both calls need StartSubGameController to have run first.
 */
using UnityEngine;
using Norvelix.Core;
using Norvelix.Locale;

namespace Norvelix.PointClick
{
    public class HintController : MonoBehaviour, IPCSubGameController
    {
        public HintView m_hintView;

        private LocalizationManager m_locManager;
        private HintPersister m_hintPersister;

        #region IPCSubGameController

        public void StartSubGameController(ISceneStarter sceneStarter, IPCGameController gameController)
        {
            CavEngine engine = sceneStarter.Engine;
            m_locManager = engine.GetSystem<LocalizationManager>();
            var gamePersisters = engine.GetSystem<GamePersisters>();
            m_hintPersister = gamePersisters.GetPersister<HintPersister>();
            if (null != m_hintView)
            {
                m_hintView.SetupHintView();
            }
        }

        public void UpdateSubGameController(float dt)
        {
        }
        #endregion

        public void ShowView()
        {
            var id = m_hintPersister.CurHintId;
            var locText = m_locManager.GetLocalizedText(id);
            // The view is optional: without one, ShowView still looks up the text but shows
            // nothing.
            if (null != m_hintView)
            {
                m_hintView.ShowView(id, locText);
            }
        }

        public void RemoveHint(string id)
        {
            m_hintPersister.RemoveHint(id);
        }
    }
}
