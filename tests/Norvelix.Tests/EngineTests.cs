/*
 * Tests the start-up order of CavEngine and SceneStarter and what survives a scene load, using
 * MonoBehaviours that record each call into one static log. Systems under the engine object are
 * set up and started before any scene controller, and the controllers can already find them. After
 * a load only the systems go on.
 */
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Norvelix.Tests
{
    public class EngineTests : World
    {
        /// <summary>
        /// Static and shared by all recorders, so the test clears it before each phase it checks.
        /// </summary>
        private static readonly List<string> Log = new List<string>();

        private class RecordingSystem : MonoBehaviour, ISystem
        {
            public void InitSystem() { Log.Add(name + " init"); }
            public void StartSystem(CavEngine gameEngine) { Log.Add(name + " start"); }
            public void UpdateSystem(float dt) { Log.Add(name + " update"); }
            public void OnChangeScene(int index) { Log.Add(name + " scene " + index); }
        }

        private class RecordingController : MonoBehaviour, ISceneController
        {
            public void InitSceneController(ISceneStarter sceneStarter) { Log.Add(name + " init"); }
            /// <summary>
            /// Logs True when the engine already returns a RecordingSystem, showing the systems are
            /// ready before any controller starts.
            /// </summary>
            public void StartSceneController(ISceneStarter sceneStarter) { Log.Add(name + " start " + (sceneStarter.Engine.GetSystem<RecordingSystem>() != null)); }
            public void UpdateSceneController(float dt) { Log.Add(name + " update"); }
        }

        [Fact]
        public void EngineStartsItsSystemsBeforeTheSceneAndKeepsThemAcrossLoads()
        {
            Log.Clear();
            var engine = new GameObject("Engine", typeof(CavEngine));
            GameScene.Add<RecordingSystem>("s1", engine.transform).name = "s1";
            GameScene.Add<RecordingSystem>("s2", engine.transform).name = "s2";
            var scene = new GameObject("Scene", typeof(SceneStarter));
            GameScene.Add<RecordingController>("c1", scene.transform).name = "c1";
            GameScene.Add<RecordingController>("c2", scene.transform).name = "c2";

            Step();
            Assert.Equal(new[] {
                "s1 init", "s2 init", "s1 start", "s2 start", "c1 init", "c2 init", "c1 start True", "c2 start True",
                "s1 update", "s2 update", "c1 update", "c2 update" }, Log);

            Log.Clear();
            // After the load the scene's controllers log nothing, while both systems get the new
            // index 2 and keep updating.
            SceneManager.LoadScene(2);
            Step();
            Assert.Equal(new[] { "s1 scene 2", "s2 scene 2", "s1 update", "s2 update" }, Log);
        }
    }
}
