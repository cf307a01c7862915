/*
 * Tests the credits screen, the ending sequence and the scene builder, driving frames and taps
 * through World's helpers. One test checks the credits text, the scroll position after set numbers
 * of frames, and that the finish callback runs once. Another solves a tapping puzzle holding a
 * PCCreditsEnding and follows the ending frame by frame, ending on the menu scene with progress
 * cleared and settings kept. The last has PCSceneBuilder save a scene and checks the saved
 * entities and the fades it adds.
 */
using System.IO;
using System.Linq;
using NewAdventure;
using Norvelix.Example;
using Norvelix.PointClick;
using Norvelix.Puzzle;
using Norvelix.Serialization;
using Norvelix.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Norvelix.Tests
{
    public class CreditsTests : World
    {
        /// <summary>
        /// Reads the credits view's vertical anchored position, which is how far the credits have
        /// scrolled.
        /// </summary>
        private static float Scroll(GameScene scene)
        {
            return ((RectTransform)scene.Credits.m_view.transform).anchoredPosition.y;
        }

        [Fact]
        public void CreditsScrollByTheirHeightAndCallBackOnce()
        {
            var scene = NewScene();
            Step();
            Assert.Equal("Thank you for playing.", scene.Credits.m_view.m_text.text);
            Assert.False(scene.CreditsScreen.activeSelf);

            scene.Credits.Show();
            Assert.True(scene.CreditsScreen.activeSelf);
            Step(60);
            Assert.Equal(300f, Scroll(scene), 0);

            int calls = 0;
            scene.Credits.AnimateCredits(() => calls++);
            // The callback has not run after 119 frames, and has run exactly once 80 frames later,
            // when the view sits at 600.
            Step(119);
            Assert.Equal(0, calls);
            Step(80);
            Assert.Equal(600f, Scroll(scene), 3);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void EndingRollsTheCreditsThenResetsProgressAndLoadsTheMenu()
        {
            // Scene 1 is active before the ending, so the later check shows that the credits leave
            // the scene unchanged until they finish.
            SceneManager.LoadScene(1);
            Directory.CreateDirectory(Application.persistentDataPath);
            // A settings file with music at 0.8 lets the test see that the ending restores the
            // music to the saved level and leaves that value in the file.
            File.WriteAllText(PCSettingsPersister.GetPath(), "{\"m_lang\":\"en\",\"m_bgmVolume\":0.8,\"m_sfxVolume\":1}");
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            var counter = Counter(puzzle, 0, 1);
            GameScene.Add<PCCreditsEnding>("Ending", puzzle.transform);
            Step();
            scene.Inventory.AddInventory(new InventoryUnitData("key"));
            // A 60-second clip (44100 samples a second for 60 seconds) that would still be playing
            // when the credits end unless the ending stops it.
            var voice = new SfxData { m_clip = AudioClip.Create("voice", 44100 * 60, 1, 44100, false) };
            scene.Audio.Sfx.PlaySound(voice);

            // One frame after the tap the music is at zero and the inventory trigger is hidden;
            // the credits screen shows only on the next frame.
            Tap(counter);
            Step();
            Assert.Equal(0f, scene.Audio.Bgm.Volume);
            Assert.False(scene.InventoryView.m_trigger.gameObject.activeSelf);
            Step();
            Assert.True(scene.CreditsScreen.activeSelf);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

            Step(125);
            Assert.Equal(PCConstants.SceneMenuId, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(0, Playing(scene.Audio, voice));
            Assert.Equal(0.8f, scene.Audio.Bgm.Volume);
            Assert.Contains("0.8", File.ReadAllText(PCSettingsPersister.GetPath()));
            Assert.Empty(scene.Inventory.Inventories);
            Assert.DoesNotContain("key", File.ReadAllText(InventoryPersister.GetPath()));
        }

        [Fact]
        public void SaveSceneWritesTheActiveEntitiesAndTheirDefaultFades()
        {
            var builder = new GameObject("Builder").AddComponent<PCSceneBuilder>();
            var door = new GameObject("Door", typeof(CanvasGroup)).AddComponent<PuzzleEntity>();
            door.m_id = "door";
            door.transform.position = new Vector3(1, 2, 0);
            var oldShow = door.gameObject.AddComponent<TweenFade>();
            oldShow.m_tweenData.m_id = PuzzleEntity.ShowTweenId;
            var hidden = new GameObject("Hidden").AddComponent<PuzzleEntity>();
            hidden.m_id = "hidden";
            hidden.gameObject.SetActive(false);
            // Only door is expected in the save: hidden is inactive and Plain has no PuzzleEntity.
            builder.PuzzleObjects = new[] { door.gameObject, hidden.gameObject, new GameObject("Plain") };
            builder.m_sceneData = new PCSceneData { m_sceneId = "hall" };
            builder.m_saveEditableData = true;
            builder.m_shouldSetDefaultTween = true;
            builder.m_defaultPuzEntTween = new TweenData { m_duration = 0.3f };

            foreach (var id in builder.BuilderIds()) {
                builder.BuildScene(id);
            }

            var saved = new JsonDataSerializer().Load<PCSceneData>(Path.Combine(NAConstants.FullSavedDataPath, "hall" + PCConstants.SavedFileFormat));
            var entity = Assert.Single(saved.m_puzzleEntitiesData);
            Assert.Equal(("door", 1f, 2f), (entity.m_id, entity.m_pos.x, entity.m_pos.y));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "hall" + PCConstants.EditableSuffix + PCConstants.SavedFileFormat)));
            var fades = door.GetComponents<TweenFade>();
            // The existing show fade stays first and a hide fade is added; both get the default
            // duration of 0.3, and only the hide fade flips on start.
            Assert.Equal(new[] { PuzzleEntity.ShowTweenId, PuzzleEntity.HideTweenId }, fades.Select(f => f.TweenId));
            Assert.Equal(new[] { 1f, 0f }, fades.Select(f => f.m_fadeData.Single().m_alpha));
            Assert.All(fades, f => Assert.Equal(0.3f, f.m_fadeData[0].m_tweenData.m_duration));
            Assert.True(fades[1].m_shouldFlipOnStart);
        }
    }
}
