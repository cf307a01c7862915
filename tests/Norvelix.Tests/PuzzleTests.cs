/*
 * Builds tap, swap, frame-animation, counter, dial and sequence puzzles in fresh scenes through
 * World's helpers, then drives them with taps and frame steps. Each test adds its units under a
 * puzzle and runs one Step so the scene sets them up. It then checks the unit state, the puzzle's
 * Puzzleable.CanPlay and, where a RecordingObserver is attached, the order of the calls it
 * received. Step advances 1/60 s per frame, so frame counts decide how far a tween or turn has run
 * when an assertion reads it.
 */
using System;
using System.Linq;
using Norvelix.Example;
using Norvelix.Puzzle;
using Norvelix.Tween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Norvelix.Tests
{
    public class PuzzleTests : World
    {
        [Fact]
        public void SolvedPuzzleTellsItsObserversAndTakesNoMoreInput()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            // Starts at 0 with 1 as the answer, so a single tap solves it.
            var counter = Counter(puzzle, 0, 1);
            var observer = GameScene.Add<RecordingObserver>("Observer", puzzle.transform);
            // The observer answers false to the first two OnPuzzleableSolving asks and true to the
            // third, which is why three "solving" entries come before "donesolving".
            observer.SolvingFrames = 2;
            // A second puzzle whose counter starts on its answer of 4. It is solved at setup, so
            // its observer hears "complete" where the first hears "incomplete", and it cannot be
            // played.
            var solvedAtStart = Puzzle<PuzzleTapping>(scene);
            Counter(solvedAtStart, 4, 4);
            var completeObserver = GameScene.Add<RecordingObserver>("Observer", solvedAtStart.transform);
            // This first frame sets up both puzzles.
            Step();
            Assert.Equal(new[] { "setup", "complete" }, completeObserver.Calls);
            Assert.False(solvedAtStart.GetComponent<Puzzleable>().CanPlay());

            Tap(counter);
            Step();
            // One frame after the solving tap the controller is busy, because the observer is
            // still answering false.
            Assert.True(scene.Puzzles.IsBusy);
            Step(3);
            Assert.Equal(new[] { "setup", "incomplete", "startsolved", "solving", "solving", "solving", "donesolving" }, observer.Calls);
            Assert.False(scene.Puzzles.IsBusy);
            Assert.False(puzzle.GetComponent<Puzzleable>().CanPlay());
            // Once solved, the puzzle ignores taps, so the counter text stays at 1.
            Tap(counter);
            Assert.Equal("1", counter.m_text.text);
        }

        [Fact]
        public void SwapUnitsExchangePlacesAndSolveOnTheirOrders()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleSwapping>(scene);
            puzzle.m_swapSound = GameScene.Sound("swap");
            // Unit i gets correct order orders[i] and sits at x = 100 * i, turned 90 * i degrees.
            // Units 0 and 2 each stand on the other's place, so swapping them leaves every unit on
            // its order.
            var orders = new[] { 2, 1, 0 };
            var units = orders.Select((order, i) => {
                var unit = Rect("Unit" + i, puzzle.transform, new Vector2(100 * i, 0), new Vector2(80, 80)).AddComponent<SwapUnit>();
                unit.m_correctOrders = new[] { order };
                unit.transform.localEulerAngles = new Vector3(0, 0, 90 * i);
                return unit;
            }).ToArray();
            // After the swap, unit 0 shows the 180 degrees that unit 2 had. Unit 2, with this flag
            // set, keeps its own 180 instead of taking unit 0's 0.
            units[2].m_rotationRemain = true;
            Step();

            Tap(units[0]);
            Assert.True(units[0].IsSelected);
            // Selecting alone plays no swap sound; the second tap does the swap, clears the
            // selection and plays it once.
            Step();
            Assert.Equal(0, Playing(scene.Audio, puzzle.m_swapSound));
            Tap(units[2]);
            Assert.False(units[0].IsSelected);
            Assert.Equal(1, Playing(scene.Audio, puzzle.m_swapSound));
            Assert.Equal(new Vector2(200, 0), ((RectTransform)units[0].transform).anchoredPosition);
            Assert.Equal(new Vector2(0, 0), ((RectTransform)units[2].transform).anchoredPosition);
            Assert.Equal(180f, units[0].transform.localEulerAngles.z);
            Assert.Equal(180f, units[2].transform.localEulerAngles.z);
            Assert.All(units, u => Assert.True(u.HasSolved));
            // Two frames after every unit solves, the puzzle no longer takes play.
            Step(2);
            Assert.False(puzzle.GetComponent<Puzzleable>().CanPlay());
        }

        [Fact]
        public void FramesBounceAtTheEndsAndSolveOnTheCorrectClip()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            var unit = Rect("Anim", puzzle.transform, Vector2.zero, Vector2.zero, typeof(Image)).AddComponent<TapAnimUnit>();
            var clips = new[] { GameScene.Blank("f0"), GameScene.Blank("f1"), GameScene.Blank("f2") };
            // Three blank clips f0 to f2 serve as frames, with only f2 flipped on X; the unit
            // starts on frame 1 and frame 0 is its answer.
            unit.m_animData = clips.Select(c => new AnimUnitData { m_clip = c, m_shouldFlipX = c.name == "f2" }).ToArray();
            unit.m_initIdx = 1;
            unit.m_correctIdx = 0;
            Step();
            var image = unit.GetComponent<Image>();
            Assert.Equal("f1", image.sprite.name);

            // Tapping from f1 steps up to the last frame f2, whose flip shows as a local X scale
            // of -1.
            Tap(unit);
            Assert.Equal("f2", image.sprite.name);
            Assert.Equal(-1f, image.transform.localScale.x);
            Step();
            // At the last frame the next tap bounces back down to f1 and the scale returns to 1;
            // one more tap reaches f0, the answer.
            Tap(unit);
            Assert.Equal("f1", image.sprite.name);
            Assert.Equal(1f, image.transform.localScale.x);
            Step();
            Tap(unit);
            Assert.Equal("f0", image.sprite.name);
            // Two frames after the answer is reached, the puzzle stops taking play.
            Step(2);
            Assert.False(puzzle.GetComponent<Puzzleable>().CanPlay());
        }

        [Fact]
        public void CounterWrapsAfterItsMaximum()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            // Initial 1, answer 0, maximum 2: taps go from 1 to 2, then past the maximum back to
            // 0, which solves it.
            var counter = Counter(puzzle, 1, 0, 2);
            Step();
            Assert.Equal("1", counter.m_text.text);
            Tap(counter);
            Assert.Equal("2", counter.m_text.text);
            Assert.False(counter.HasSolved);
            Tap(counter);
            Assert.Equal("0", counter.m_text.text);
            Assert.True(counter.HasSolved);
        }

        [Fact]
        public void DialTakesTheDigitsInOrderAndRefusesTapsWhileTurning()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleTapping>(scene);
            // A dial centred at canvas (100, 0) with ten digits and the answer 3 then 0.
            var dial = Rect("Dial", puzzle.transform, new Vector2(100, 0), new Vector2(200, 200)).AddComponent<TapDialUnit>();
            dial.m_maxDigit = 10;
            dial.m_correctDigits = new[] { 3, 0 };
            Step();
            // Maps an angle in degrees to a canvas point 80 from the dial centre,
            // counter-clockwise from +x; at(100) is about (86.1, 78.8).
            Func<float, Vector2> at = angle => new Vector2(100 + 80 * MathF.Cos(angle * MathF.PI / 180), 80 * MathF.Sin(angle * MathF.PI / 180));

            // The 350-degree tap arrives while the first turn is running, and only the first turn
            // shows. The dial reads -100 degrees after 12 frames (to the nearest degree) and is
            // back at 0 after 13 more.
            Tap(dial, at(100));
            Tap(dial, at(350));
            Step(12);
            Assert.Equal(-100f, dial.transform.localEulerAngles.z, 0);
            Step(13);
            Assert.Equal(0f, dial.transform.localEulerAngles.z, 3);
            // A tap at 10 degrees, then one at 350 only three frames later, followed by 90 frames,
            // does not enter the answer.
            Tap(dial, at(10));
            Step(3);
            Tap(dial, at(350));
            Step(90);
            Assert.False(dial.HasSolved);

            // The same two angles as the first pair, each given 90 frames to finish, enter 3 then
            // 0.
            foreach (var angle in new[] { 100f, 350f }) {
                Tap(dial, at(angle));
                Step(90);
            }
            Assert.True(dial.HasSolved);
        }

        [Fact]
        public void SequenceSolvesInTheCorrectOrderAndDropsTapsDuringTheTween()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleSequence>(scene);
            // Unit 2 first, then unit 0, then unit 1.
            puzzle.m_correctOrder = new[] { 2, 0, 1 };
            var units = Enumerable.Range(0, 3).Select(i => {
                var unit = GameScene.Add<SequenceUnit>("Unit" + i, puzzle.transform, Ui, typeof(CanvasGroup));
                var fade = unit.gameObject.AddComponent<TweenFade>();
                fade.m_tweenData.m_id = "ontap";
                // Each unit fades to alpha 0.5 over 0.2 s (12 frames) on its "ontap" tween.
                fade.m_fadeData = new[] { new FadeData(0.5f, new TweenData { m_duration = 0.2f }) };
                return unit;
            }).ToArray();
            Step();

            // The tap on unit 1 is out of order after the opening 2. The next tap on unit 2 comes
            // with no frame stepped after the previous one, so that fade is still playing and the
            // tap is dropped, leaving 2, 0, 1 to solve. Every other tap gets 15 frames (0.25 s) so
            // its fade ends first.
            var taps = new[] { 2, 1, 2, 2, 0, 1 };
            for (int n = 0; n < taps.Length; n++) {
                Assert.False(puzzle.HasSolved);
                Tap(units[taps[n]]);
                Assert.True(units[taps[n]].GetComponent<TweenFade>().IsPlaying);
                Step(n == 2 ? 0 : 15);
            }
            Assert.True(puzzle.HasSolved);
        }
    }
}
