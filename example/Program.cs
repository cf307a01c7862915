// The host's part: loads the scene as Unity would, runs frames, taps the puzzle until it is solved
// and lets the credits ending play to its end.
using System;
using System.IO;
using Norvelix.Example;
using Norvelix.PointClick;
using Norvelix.Puzzle;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Save files go to a temporary folder that is wiped first, so no file saved by an earlier run is
// loaded.
Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "norvelix-example");
if (Directory.Exists(Application.persistentDataPath)) {
    Directory.Delete(Application.persistentDataPath, true);
}

// Unity loads the game's scene (build index 1) and its objects.
SceneManager.LoadScene(1);
var scene = new GameScene(Path.Combine(AppContext.BaseDirectory, "Locale", "localization.json"));
// The puzzle is built under Puzzles before the first frame, so PCPuzzleController finds it among
// its children when the controllers start.
var puzzle = GameScene.Make("CounterPuzzle", scene.Puzzles.transform, typeof(RectTransform), typeof(PuzzleTapping));
puzzle.GetComponent<PuzzleTapping>().m_tapSound = GameScene.Sound("tap");
var counter = GameScene.Add<TapNumberUnit>("Counter", puzzle.transform, typeof(RectTransform), typeof(Text));
counter.m_text = counter.GetComponent<Text>();
counter.m_maxNumber = 9;
counter.m_correctNumber = 3;
GameScene.Add<PCCreditsEnding>("Ending", puzzle.transform);
bool isMenuLoaded = false;
// The handler sets the flag only when the loaded scene has the menu's build index, 0; that is what
// ends the credits loop below.
SceneManager.sceneLoaded += (loaded, mode) => {
    Console.WriteLine($"scene {loaded.buildIndex} loaded");
    isMenuLoaded = loaded.buildIndex == PCConstants.SceneMenuId;
};

// Every step advances a fixed sixtieth of a second; the first step wakes the engine and starts the
// scene.
const float dt = 1f / 60f;
Player.Step(dt);
Console.WriteLine($"engine started: language {scene.Locale.Lang}, music volume {scene.Audio.Bgm.Volume}; puzzle shows {counter.m_text.text}");
scene.Inventory.AddNewInventory(new InventoryUnitData("key", "key", "key_text"), GameScene.Sound("pickup"));
Console.WriteLine($"picked up an item: {scene.Inventory.Inventories.Count} held");

// Each pass clicks the counter through the event system and steps one frame, until the counter
// reports it is solved.
while (!counter.HasSolved) {
    ExecuteEvents.Execute(counter.gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
    Player.Step(dt);
    Console.WriteLine($"tap: number {counter.m_text.text}");
}
Console.WriteLine("puzzle solved");

int frames = 0;
while (!isMenuLoaded) {
    Player.Step(dt);
    // frames is 2 before the increment on the third step, so the state is printed once, three
    // frames into the ending.
    if (frames++ == 2) {
        Console.WriteLine($"ending: music volume {scene.Audio.Bgm.Volume}, credits showing: {scene.CreditsScreen.activeSelf}, text \"{scene.Credits.m_view.m_text.text}\"");
    }
    // A limit of 6000 frames, 100 seconds at 60 frames per second, stops the loop if the menu
    // never loads.
    if (frames > 6000) {
        throw new InvalidOperationException("the credits never ended");
    }
}
Console.WriteLine($"credits done after {frames} frames; music volume back to {scene.Audio.Bgm.Volume}; items held after the reset: {scene.Inventory.Inventories.Count}");
Player.Quit();
