using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norvelix.Core;
using Norvelix.Example;
using Norvelix.PointClick;
using Norvelix.Puzzle;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is one, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvelix.Tests
{
    /// <summary>
    /// Each test runs in a world of its own, with its saved files in a folder of its own.
    /// </summary>
    public abstract class World : IDisposable
    {
        /// <summary>The screen point of the canvas centre (a 1920x1080 canvas at scale 1).</summary>
        protected static readonly Vector2 Centre = new Vector2(960, 540);
        protected static readonly Type Ui = typeof(RectTransform);
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "norvelix-tests", Guid.NewGuid().ToString("N"));

        protected World()
        {
            Player.Reset();
            Application.persistentDataPath = Path.Combine(Root, "persistent");
            Application.dataPath = Path.Combine(Root, "Assets");
            PCConstants.IsDebugMode = false;
        }

        public void Dispose()
        {
            Player.Reset();
            PCConstants.IsDebugMode = false;
            if (Directory.Exists(Root)) {
                Directory.Delete(Root, true);
            }
        }

        protected static GameScene NewScene(int hintCount = 3, params Sprite[] sprites)
        {
            return new GameScene(Path.Combine(AppContext.BaseDirectory, "Locale", "localization.json"), hintCount, sprites);
        }

        protected static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) {
                Player.Step(1f / 60f);
            }
        }

        /// <summary>A UI object at a canvas position with a size.</summary>
        protected static GameObject Rect(string name, Transform parent, Vector2 pos, Vector2 size, params Type[] components)
        {
            var go = GameScene.Make(name, parent, components.Prepend(Ui).ToArray());
            var rt = (RectTransform)go.transform;
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return go;
        }

        /// <summary>A puzzle under the scene's puzzle controller: a Puzzleable with its variant.</summary>
        protected static T Puzzle<T>(GameScene scene) where T : Component
        {
            return GameScene.Add<T>("Puzzle", scene.Puzzles.transform, Ui, typeof(Puzzleable));
        }

        protected static TapNumberUnit Counter(Component puzzle, int initial, int correct, int max = 9)
        {
            var unit = GameScene.Add<TapNumberUnit>("Counter", puzzle.transform, Ui, typeof(Text));
            unit.m_text = unit.GetComponent<Text>();
            unit.m_initialNumber = initial;
            unit.m_correctNumber = correct;
            unit.m_maxNumber = max;
            return unit;
        }

        protected static void Tap(Component target, Vector2 canvasPos = default(Vector2))
        {
            ExecuteEvents.Execute(target.gameObject, new PointerEventData { position = canvasPos + Centre }, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>A swipe through canvas points: drag begin at the first, a drag to each next, drag end.</summary>
        protected static void Drag(Component target, params Vector2[] canvasPoints)
        {
            var go = target.gameObject;
            ExecuteEvents.Execute(go, new PointerEventData { position = canvasPoints[0] + Centre }, ExecuteEvents.beginDragHandler);
            for (int i = 1; i < canvasPoints.Length; i++) {
                var data = new PointerEventData { position = canvasPoints[i] + Centre, delta = canvasPoints[i] - canvasPoints[i - 1] };
                ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            }
            ExecuteEvents.Execute(go, new PointerEventData(), ExecuteEvents.endDragHandler);
        }

        protected static int Playing(AudioManager audio, SfxData sound)
        {
            return audio.GetComponents<AudioSource>().Count(s => s.isPlaying && s.clip == sound.m_clip);
        }
    }

    /// <summary>Records what a puzzle tells its observers; answers OnPuzzleableSolving true after SolvingFrames asks.</summary>
    public class RecordingObserver : MonoBehaviour, IPuzzleableStateObserver
    {
        public List<string> Calls = new List<string>();
        public int SolvingFrames;

        public void SetupStateObserver(ISceneStarter sceneStarter, IPuzzleEntity puzzleEntity) { Calls.Add("setup"); }
        public void UpdatePuzzleableStateObserver(float dt) {}
        public void OnPuzzleableComplete() { Calls.Add("complete"); }
        public void OnPuzzleableIncomplete() { Calls.Add("incomplete"); }
        public void OnPuzzleableStartSolved() { Calls.Add("startsolved"); }
        public bool OnPuzzleableSolving() { Calls.Add("solving"); return --SolvingFrames < 0; }
        public void OnPuzzleableDoneSolving() { Calls.Add("donesolving"); }
        public void OnPuzzleableUnsolved() { Calls.Add("unsolved"); }
    }
}
