/*
 * Applies the stored player settings once at start: the settings persister's language goes to the
 * localization system, and its music and effects volumes go to the audio system. StartSystem needs
 * GamePersisters, LocalizationManager and AudioManager already available from the engine. The
 * other lifecycle calls do nothing, so later settings changes are not pushed from here.
 */
using UnityEngine;
using Norvelix.Core;
using Norvelix.Locale;
using Norvelix.Serialization;
using NewAdventure;

namespace Norvelix.PointClick {
    public class PCSystem : MonoBehaviour, ISystem {
        /* ==========Private Variables=========== */
        private PCSettingsPersister m_settingsPersister;
        private LocalizationManager m_localeManager;
        private AudioManager m_audioManager;

        public void InitSystem() {
        }

        public void StartSystem(CavEngine gameEngine) {
            m_settingsPersister = gameEngine.GetSystem<GamePersisters>().GetPersister<PCSettingsPersister>();

            // Settings Persister
            m_localeManager = gameEngine.GetSystem<LocalizationManager>();
            m_localeManager.Lang = m_settingsPersister.Lang;

            m_audioManager = gameEngine.GetSystem<AudioManager>();    
            m_audioManager.Bgm.Volume = m_settingsPersister.BgmVolume;
            m_audioManager.Sfx.SetFXVolume(m_settingsPersister.SfxVolume);
        }

        public void UpdateSystem(float dt) {
        }

        public void OnChangeScene(int index) {
        }
    }
}
