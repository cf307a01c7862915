/*
 * A scene controller whose lifecycle hooks do nothing. It only shows or hides screen objects by
 * name.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.UI
{
    /// <summary>
    /// The screens under it, each an object named by its id.
    /// </summary>
    public class CScreenManager : MonoBehaviour, ISceneController
    {
        public void InitSceneController(ISceneStarter sceneStarter)
        {
        }

        public void StartSceneController(ISceneStarter sceneStarter)
        {
        }

        public void UpdateSceneController(float dt)
        {
        }

        public void ShowScreen(string id, bool flag)
        {
            // The search covers this object and every object below it, inactive ones too. Every
            // object with that name is toggled, and a name with no match does nothing.
            foreach (var screen in GetComponentsInChildren<Transform>(true)) {
                if (screen.gameObject.name == id) {
                    screen.gameObject.SetActive(flag);
                }
            }
        }
    }
}
