/*
 * Checks the scene-wide services: settings and progress saved to and loaded from files under the
 * test's own persistent-data folder, localized text, sound sources and particles. Each test builds
 * a scene with NewScene and steps one frame so its start-up runs. Tests that reload call
 * Player.Reset before building another scene, so any state that survives can only come from the
 * saved files.
 */
using System.IO;
using Norvelix.Example;
using Norvelix.PointClick;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Norvelix.Tests
{
    public class SystemsTests : World
    {
        [Fact]
        public void SettingsAreAppliedAtStartWithDefaultsWhenNoneAreSaved()
        {
            var scene = NewScene();
            Step();
            // With no settings file the language is "en" and the music volume 1, and the defaults
            // are written to disk at start.
            Assert.Equal("en", scene.Locale.Lang);
            Assert.Equal(1f, scene.Audio.Bgm.Volume);
            Assert.True(File.Exists(PCSettingsPersister.GetPath()));

            // A reset and a hand-written settings file for the next scene to apply at start.
            Player.Reset();
            File.WriteAllText(PCSettingsPersister.GetPath(), "{\"m_lang\":\"fr\",\"m_bgmVolume\":0.3,\"m_sfxVolume\":0.6}");
            scene = NewScene();
            Step();
            // An effect must be playing for its source's volume to show the saved 0.6.
            scene.Audio.Sfx.PlaySound(GameScene.Sound("tap"));
            Assert.Equal("fr", scene.Locale.Lang);
            Assert.Equal(0.3f, scene.Audio.Bgm.Volume);
            Assert.Contains(scene.Audio.GetComponents<AudioSource>(), s => s.isPlaying && s.volume == 0.6f);
        }

        [Fact]
        public void ProgressIsSavedOnSceneChangeAndQuitAndLoadedAtStart()
        {
            var scene = NewScene();
            Step();
            // The fourth argument comes back as m_extraLife = 2.
            scene.Inventory.AddInventory(new InventoryUnitData("key", "key", "key_text", 2));
            scene.Diary.AddDiary(DiaryType.Diary, "d1");
            // Loading a scene saves what is held so far; the hint removal and the note after it
            // are saved by the quit.
            SceneManager.LoadScene(1);
            // Removing hint_1 advances the current hint to hint_2, which is what the reloaded
            // scene reports.
            scene.Hints.RemoveHint("hint_1");
            scene.Diary.AddDiary(DiaryType.NoteSolution, "n1");
            Player.Quit();

            Player.Reset();
            scene = NewScene();
            Step();
            var item = Assert.Single(scene.Inventory.Inventories);
            Assert.Equal(("key", "key_text", 2), (item.m_inventoryId, item.m_textId, item.m_extraLife));
            var persisters = scene.Persisters;
            Assert.Equal("hint_2", persisters.GetPersister<HintPersister>().CurHintId);
            Assert.Equal("d1", persisters.GetPersister<NoteDiaryPersister>().GetLast().m_id);
            Assert.Equal("n1", persisters.GetPersister<NoteSolutionPersister>().GetLast().m_id);
        }

        [Fact]
        public void UnreadableProgressStartsFreshAndResetRewritesEverything()
        {
            // Each test has its own folder, so it is created first; the write puts text that is
            // not JSON where the inventory is read from.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(InventoryPersister.GetPath(), "{ not json");
            var scene = NewScene();
            Step();
            // The bad file yields an empty inventory, and start-up writes it back as a JSON
            // object.
            Assert.Empty(scene.Inventory.Inventories);
            Assert.StartsWith("{", File.ReadAllText(InventoryPersister.GetPath()));

            scene.Inventory.AddInventory(new InventoryUnitData("key", "key", "key_text"));
            scene.Hints.RemoveHint("hint_1");
            // Reset empties the inventory, returns the hint to hint_1 and rewrites the inventory
            // file without the key.
            scene.Persisters.Reset();
            Assert.Empty(scene.Inventory.Inventories);
            Assert.Equal("hint_1", scene.Persisters.GetPersister<HintPersister>().CurHintId);
            Assert.DoesNotContain("key", File.ReadAllText(InventoryPersister.GetPath()));
        }

        [Fact]
        public void TextFollowsTheLanguage()
        {
            var scene = NewScene();
            Step();
            // credits_text comes from Locale/localization.json beside the test binaries; setting
            // Lang switches its text without a new scene.
            Assert.Equal("Thank you for playing.", scene.Locale.GetLocalizedText("credits_text"));
            scene.Locale.Lang = "fr";
            Assert.Equal("Merci d'avoir joué.", scene.Locale.GetLocalizedText("credits_text"));
        }

        [Fact]
        public void SoundsPlayOnFreeSourcesAndStop()
        {
            var scene = NewScene();
            Step();
            var sfx = scene.Audio.Sfx;
            var swipe = GameScene.Sound("swipe");
            // With true, the repeat call does not start a second copy, so one source plays the
            // clip; without it another source starts, making two.
            sfx.PlaySound(swipe, true);
            sfx.PlaySound(swipe, true);
            Assert.Equal(1, Playing(scene.Audio, swipe));
            sfx.PlaySound(swipe);
            Assert.Equal(2, Playing(scene.Audio, swipe));
            // A null sound and an empty SfxData must not throw.
            sfx.PlaySound(null);
            sfx.PlaySound(new SfxData());

            // After the stop no source plays the clip, and the next sound leaves the audio object
            // with three sources in all.
            sfx.StopAllAudio();
            Assert.Equal(0, Playing(scene.Audio, swipe));
            sfx.PlaySound(swipe);
            Assert.Equal(3, scene.Audio.GetComponents<AudioSource>().Length);
        }

        [Fact]
        public void ParticlesPlayByIdAndStop()
        {
            var scene = NewScene();
            // A looping system left active, and a one-shot parent, inactive at first, whose child
            // system lasts 0.5 s.
            var looping = GameScene.Add<ParticleUnit>("loop", scene.Particles.transform);
            looping.Id = "loop";
            looping.gameObject.AddComponent<ParticleSystem>().loop = true;
            var oneShot = GameScene.Add<ParticleUnit>("once", scene.Particles.transform);
            oneShot.Id = "once";
            GameScene.Add<ParticleSystem>("sparks", oneShot.transform).duration = 0.5f;
            oneShot.gameObject.SetActive(false);
            Step();
            var particles = scene.Particles;

            // Playing by id starts "once"; an unknown id is ignored and reports not playing.
            particles.PlayParticle("once");
            particles.PlayParticle("unknown");
            Step(2);
            Assert.True(particles.IsPlaying("once"));
            Assert.False(particles.IsPlaying("unknown"));
            // About 0.53 s after the start, past the child's 0.5 s, the one-shot has turned itself
            // off again.
            Step(30);
            Assert.False(oneShot.gameObject.activeSelf);

            // StopAll(true) stops the loop. PlayPreviousActive brings back only what was playing
            // before, so "once", already finished, stays off.
            particles.StopAll(true);
            Assert.False(particles.IsPlaying("loop"));
            particles.PlayPreviousActive();
            Assert.True(particles.IsPlaying("loop"));
            Assert.False(particles.IsPlaying("once"));

            // Loading a scene stops the loop again.
            SceneManager.LoadScene(1);
            Assert.False(particles.IsPlaying("loop"));
        }
    }
}
