/*
 * Tests the point-and-click inventory, diary and hints in a scene built by World, calling what a
 * player's taps reach and reading the views' components back. Items get a sprite named s_ plus
 * their id and a text of the id plus _text, so a test can tell which slot, sprite or log line an
 * action produced. Other tests cover the panel and HUD trigger, paging diary and note entries with
 * their page sound, hints with pictures, and the items debug mode adds.
 */
using System.Linq;
using Norvelix.Example;
using Norvelix.PointClick;
using Norvelix.Puzzle;
using Norvelix.Serialization;
using Norvelix.Tween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Norvelix.Tests
{
    public class PointClickTests : World
    {
        /// <summary>
        /// extraLife sets how many more matches an item survives: the key given 1 is kept after its
        /// first match and removed after its second.
        /// </summary>
        private static InventoryUnitData Item(string id, int extraLife = 0)
        {
            return new InventoryUnitData("s_" + id, id, id + "_text", extraLife);
        }

        private static GameScene ItemScene(params string[] ids)
        {
            // Adds a blank named s_ plus each id, matching the sprite names that Item gives.
            return NewScene(3, ids.Select(id => GameScene.Blank("s_" + id)).ToArray());
        }

        private static InventoryItem Slot(GameScene scene, string id)
        {
            // Looks through every bar and returns the first slot holding the id; First throws if
            // no bar has it.
            return scene.InventoryView.m_bars.Select(bar => bar.GetInventoryItemById(id)).First(slot => slot != null);
        }

        [Fact]
        public void NewItemsFillTheFirstFreeSlotsAndOpenThePanel()
        {
            var saved = new InventoryData();
            saved.m_inventories.Add(Item("i0"));
            // The saved inventory with i0 is written before the scene is built, so the scene
            // starts with i0 in a slot and the panel closed.
            new JsonDataSerializer().Save(saved, InventoryPersister.GetPath());
            var scene = ItemScene("i0", "i1", "i2", "i3", "i4", "i5");
            Step();
            var bars = scene.InventoryView.m_bars;
            Assert.Equal("s_i0", Slot(scene, "i0").m_content.sprite.name);
            Assert.Equal(0f, bars[0].m_canvasGroup.alpha);

            var pickup = GameScene.Sound("pickup");
            var key = Item("i1");
            Assert.True(scene.Inventory.AddNewInventory(key, pickup));
            // Adding an item already held gives false and plays no second pickup sound, since the
            // sound count below is 1.
            Assert.False(scene.Inventory.AddNewInventory(key, pickup));
            Assert.Equal("s_i1", bars[0].GetInventoryItemByIndex(2).m_content.sprite.name);
            Assert.Equal(1f, bars[0].m_canvasGroup.alpha);
            Assert.Equal("i1_text", scene.InventoryView.m_log.m_text.text);
            Assert.Equal(1, Playing(scene.Audio, pickup));
            Tap(scene.InventoryView.m_trigger);
            Assert.Equal(0f, bars[0].m_canvasGroup.alpha);

            // Four more items fill the first bar, so i5 goes to the second bar, whose Index is 1.
            foreach (var id in new[] { "i2", "i3", "i4", "i5" }) {
                scene.Inventory.AddNewInventory(Item(id), pickup);
            }
            Assert.True(bars[0].IsFull());
            Assert.True(bars[1].IsInventoryItemInBar("i5"));
            Assert.Equal(1, bars[1].Index);
        }

        [Fact]
        public void SelectedItemsMatchCandidatesAndWrongOnesNotify()
        {
            var scene = ItemScene("key", "lamp");
            Step();
            var inventory = scene.Inventory;
            inventory.AddInventory(Item("key", 1));
            inventory.AddInventory(Item("lamp"));
            var candidates = new[] { "key" };
            var exceptions = new[] { new ExceptionalNeedInventory { m_inventoryId = "lamp", m_incorrectNotifId = "lamp_wrong" } };
            Assert.Equal("", inventory.MatchSelectedInventory(candidates, exceptions));

            Slot(scene, "key").OnSelect();
            Assert.True(Slot(scene, "key").m_border.enabled);
            Assert.Equal("key", inventory.SelectedInventory);
            Assert.Equal("key_text", scene.InventoryView.m_log.m_text.text);
            Slot(scene, "key").OnSelect();
            Assert.False(Slot(scene, "key").m_border.enabled);
            Assert.Equal("", inventory.SelectedInventory);

            Slot(scene, "key").OnSelect();
            // Matching with true keeps the selection, since the next plain call still matches;
            // after both calls the key's extra life is 0, the selection is cleared and the key is
            // still held.
            Assert.Equal("key", inventory.MatchSelectedInventory(candidates, exceptions, true));
            Assert.Equal("key", inventory.MatchSelectedInventory(candidates, exceptions));
            Assert.Equal(0, inventory.Inventories.Single(i => i.m_inventoryId == "key").m_extraLife);
            Assert.Equal("", inventory.SelectedInventory);
            Slot(scene, "key").OnSelect();
            // With no extra life left, a match removes the key.
            Assert.Equal("key", inventory.MatchSelectedInventory(candidates, exceptions));
            Assert.DoesNotContain(inventory.Inventories, i => i.m_inventoryId == "key");

            Slot(scene, "lamp").OnSelect();
            // The lamp is in the exceptions, so selecting it matches nothing and the log shows its
            // incorrect-notification id.
            Assert.Equal("", inventory.MatchSelectedInventory(candidates, exceptions));
            Assert.Equal("lamp_wrong", scene.InventoryView.m_log.m_text.text);

            inventory.RemoveAll();
            Assert.Empty(inventory.Inventories);
            Assert.False(scene.InventoryView.m_bars[0].HasAtLeastOneItem());
        }

        [Fact]
        public void TriggerHudAndDiaryIconFollowThePanel()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            var counter = Counter(puzzle, 0, 1);
            GameScene.Add<RecordingObserver>("Observer", puzzle.transform).SolvingFrames = 1000;
            Step();
            var view = scene.InventoryView;
            var bar = view.m_bars[0];

            Tap(view.m_trigger);
            Assert.Equal(1f, bar.m_canvasGroup.alpha);
            Assert.Equal("bag_open", view.m_trigger.m_image.sprite.name);
            Tap(view.m_trigger);
            Assert.Equal(0f, bar.m_canvasGroup.alpha);

            // A new diary entry plays the note sound once, opens the panel and starts the fade on
            // the diary icon, which has stopped 31 frames later.
            scene.Inventory.OnAddNewDiary();
            Assert.Equal(1, Playing(scene.Audio, scene.Inventory.m_addNoteSound));
            Assert.Equal(1f, bar.m_canvasGroup.alpha);
            Assert.True(view.m_diary.GetComponent<TweenFade>().IsPlaying);
            Step(31);
            Assert.False(view.m_diary.GetComponent<TweenFade>().IsPlaying);

            scene.Inventory.ShowHud(false);
            Assert.False(view.m_trigger.gameObject.activeSelf);
            Assert.Equal(0f, bar.m_canvasGroup.alpha);
            // With the HUD hidden, ShowInventory(true) leaves the panel closed; passing true as
            // the second argument opens it anyway.
            scene.Inventory.ShowInventory(true);
            Assert.Equal(0f, bar.m_canvasGroup.alpha);
            scene.Inventory.ShowInventory(true, true);
            Assert.Equal(1f, bar.m_canvasGroup.alpha);

            scene.Inventory.ShowInventory(false);
            Tap(counter);
            Step();
            // One frame after the tap the puzzle is busy, and while it is the trigger cannot open
            // the panel.
            Assert.True(scene.Puzzles.IsBusy);
            Assert.False(scene.Inventory.ToggleInventory());
            Assert.Equal(0f, bar.m_canvasGroup.alpha);
        }

        [Fact]
        public void DiaryStoresNewEntriesAndPagesThroughThem()
        {
            var scene = NewScene();
            var notes = new[] { "n1", "n2" }.Select(id => GameScene.Add<DiaryUnit>(id, scene.NoteSolutionView.m_unitGroup.transform)).ToArray();
            notes[0].m_id = "n1";
            notes[1].m_id = "n2";
            Step();
            var diary = scene.Diary;
            Assert.True(scene.DiaryView.gameObject.activeSelf);
            Assert.False(scene.NoteSolutionView.gameObject.activeSelf);

            // Six adds play the page sound only four times: the repeated d1 and n1 play none.
            foreach (var id in new[] { "d1", "d1", "d2" }) {
                diary.AddDiary(DiaryType.Diary, id);
            }
            foreach (var id in new[] { "n1", "n1", "n2" }) {
                diary.AddDiary(DiaryType.NoteSolution, id);
            }
            Assert.Equal(4, Playing(scene.Audio, diary.m_turnPageSound));

            diary.ShowLast();
            Assert.Equal("d2", scene.DiaryView.m_diaryText.text);
            Assert.Same(notes[1], scene.NoteSolutionView.CurShowing);
            // Paging stops at the ends: two steps back from d2 stay on d1, and two forward stay on
            // d2.
            diary.ShowPrev(DiaryType.Diary);
            diary.ShowPrev(DiaryType.Diary);
            Assert.Equal("d1", scene.DiaryView.m_diaryText.text);
            diary.ShowNext(DiaryType.Diary);
            diary.ShowNext(DiaryType.Diary);
            Assert.Equal("d2", scene.DiaryView.m_diaryText.text);
            diary.ShowPrev(DiaryType.NoteSolution);
            Assert.True(notes[0].gameObject.activeSelf);
            Assert.False(notes[1].gameObject.activeSelf);
            // Ten frames let the earlier page sounds finish, so the check below shows that paging
            // back from the first note plays none.
            Step(10);
            diary.ShowPrev(DiaryType.NoteSolution);
            Assert.Equal(0, Playing(scene.Audio, diary.m_turnPageSound));

            diary.ShowNoteSolution();
            Assert.True(scene.NoteSolutionView.gameObject.activeSelf);
            Assert.False(scene.DiaryView.gameObject.activeSelf);
            diary.ShowNoteDiary();
            Assert.True(scene.DiaryView.gameObject.activeSelf);
        }

        [Fact]
        public void HintsShowInTurnWithTheirPictures()
        {
            var scene = NewScene(2);
            var picture = GameScene.Add<HintImage>("Picture", scene.HintView.m_imageGroup.transform);
            picture.m_id = "hint_1";
            Step();
            var view = scene.HintView;
            var persister = scene.Persisters.GetPersister<HintPersister>();

            // The image button shows because a HintImage with the id hint_1 exists; tapping it
            // shows the picture and hides the button, and a second tap hides the picture.
            scene.Hints.ShowView();
            Assert.Equal("hint_1", view.m_hintText.text);
            Assert.True(view.m_showImgBtn.activeSelf);
            view.OnTapShowImage();
            Assert.True(picture.Visible);
            Assert.False(view.m_showImgBtn.activeSelf);
            view.OnTapShowImage();
            Assert.False(picture.Visible);

            // Removing hint_1 moves on to hint_2, which has no picture, so there is no image
            // button.
            scene.Hints.RemoveHint("hint_1");
            scene.Hints.ShowView();
            Assert.Equal("hint_2", view.m_hintText.text);
            Assert.False(view.m_showImgBtn.activeSelf);
            // The persister reports false for a hint already removed and true for the current one,
            // after which no hint is current.
            Assert.False(persister.RemoveHint("hint_1"));
            Assert.True(persister.RemoveHint("hint_2"));
            Assert.Equal("", persister.CurHintId);
        }

        [Fact]
        public void DebugModeAddsTheDebugItemsAndNotes()
        {
            // Debug mode is a static flag, set before the scene is built so the inventory and
            // notes start from the debug lists.
            PCConstants.IsDebugMode = true;
            var scene = NewScene();
            Step();
            Assert.Equal(PCConstants.DebugInventoryData, scene.Inventory.Inventories);
            Assert.Equal(PCConstants.DebugNoteSolutionIds.Last(), scene.Persisters.GetPersister<NoteSolutionPersister>().GetLast().m_id);
        }
    }
}
