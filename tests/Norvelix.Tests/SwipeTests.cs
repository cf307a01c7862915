/*
 * Builds swiping, block and slide-grid puzzles whose units are dragged through World's Drag
 * helper, and checks where each unit ends and when it counts as solved. Unit makes a 100 by 100
 * cell whose m_target is its own rect, and Dial appends a rotating unit to a puzzle's m_units.
 * Swiping gives that array an empty start so Dial can append to it. Drag points are canvas
 * positions; the helper adds the screen centre and sends each move's delta. The slider case shows
 * those deltas applied one at a time, with the bounds clamped at each step.
 */
using System.Linq;
using Norvelix.Example;
using Norvelix.Puzzle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Norvelix.Tests
{
    public class SwipeTests : World
    {
        /// <summary>
        /// Cell size shared by every unit and target built here.
        /// </summary>
        private static readonly Vector2 Cell = new Vector2(100, 100);

        private static T Unit<T>(Component puzzle, Vector2 pos) where T : CSwipingUnit
        {
            var unit = Rect(typeof(T).Name, puzzle.transform, pos, Cell).AddComponent<T>();
            // The swipe moves m_target, so pointing it at the unit's own rect makes the unit
            // itself move.
            unit.m_target = (RectTransform)unit.transform;
            return unit;
        }

        private static CircularSwipingUnit Dial(PuzzleSwiping puzzle, float rotation)
        {
            var dial = Unit<CircularSwipingUnit>(puzzle, Vector2.zero);
            // Every dial built here has 90 degrees as its answer unless the test changes it.
            dial.m_correctRotation = 90f;
            dial.transform.localEulerAngles = new Vector3(0, 0, rotation);
            puzzle.m_units = puzzle.m_units.Append(dial).ToArray();
            return dial;
        }

        private static PuzzleSwiping Swiping(GameScene scene)
        {
            var puzzle = Puzzle<PuzzleSwiping>(scene);
            // Starts with no units so that Dial's Append has an array to extend.
            puzzle.m_units = new CSwipingUnit[0];
            return puzzle;
        }

        private static Vector2 Pos(Component unit)
        {
            return ((RectTransform)unit.transform).anchoredPosition;
        }

        private static void AssertAt(Vector2 expected, Component unit)
        {
            // Compares within 0.01 because slid positions come from tweens and need not land
            // exactly; the message names the unit and where it is.
            Assert.True(Vector2.Distance(expected, Pos(unit)) < 0.01f, $"{unit.name} at {Pos(unit)}, not {expected}");
        }

        [Fact]
        public void RotateTurnsToThePointerAndSolvesWithinTheLeeway()
        {
            var scene = NewScene();
            var puzzle = Swiping(scene);
            var dial = Dial(puzzle, 0f);
            var atAnswer = Swiping(scene);
            // Starting at 85 against an answer of 90 is within the leeway, so that puzzle is
            // solved at setup and takes no play.
            Dial(atAnswer, 85f);
            // 355 against an answer of 0 is only 5 degrees off across the wrap at 360, so it
            // counts as solved.
            var wrapped = Dial(Swiping(scene), 355f);
            wrapped.m_correctRotation = 0f;
            Step();
            Assert.False(atAnswer.GetComponent<Puzzleable>().CanPlay());
            Assert.True(wrapped.HasSolved);

            // The dial sits at the canvas origin. Moving the pointer from (100, 0), at 0 degrees
            // round it, to (100, 100), at 45 degrees, turns the dial to 45.
            Drag(dial, new Vector2(100, 0), new Vector2(100, 100));
            Assert.Equal(45f, dial.transform.localEulerAngles.z, 3);
            Assert.False(dial.HasSolved);
            // The pointer at (-5, 100) lies about 92.9 degrees round the dial, within the leeway
            // of 90, so the dial solves.
            Drag(dial, new Vector2(100, 0), new Vector2(-5, 100));
            Assert.True(dial.HasSolved);
            Step(2);
            Assert.False(puzzle.GetComponent<Puzzleable>().CanPlay());
        }

        [Fact]
        public void FillFollowsTheDragAndSolvesOnlyAfterRelease()
        {
            var scene = NewScene();
            var puzzle = Swiping(scene);
            var fill = Unit<FillSwipingUnit>(puzzle, Vector2.zero);
            fill.m_slideImg = fill.gameObject.AddComponent<Image>();
            fill.m_axis = SwipeAxis.Y;
            fill.m_correctFillAmount = 0.5f;
            puzzle.m_units = new CSwipingUnit[] { fill };
            var observer = GameScene.Add<RecordingObserver>("Observer", puzzle.transform);
            // 100 frames of solving keep the puzzle in its solving phase long enough for the
            // interruption below.
            observer.SolvingFrames = 100;
            Step();

            // Passing -500 and ending at -200 leaves the fill at 0.7, and the unit reports solved
            // once the drag is released.
            Drag(fill, Vector2.zero, new Vector2(0, -500), new Vector2(0, -200));
            Assert.Equal(0.7f, fill.m_slideImg.fillAmount, 3);
            Assert.True(fill.HasSolved);
            Step();
            Assert.True(scene.Puzzles.IsBusy);
            // Starting a new swipe while the puzzle is still solving clears the unit's solved
            // state. On the next frame the observer hears "unsolved" and the puzzle is playable
            // again.
            fill.OnStartSwipe(new UI.SwipeEventData(Centre, Vector2.zero));
            Assert.False(fill.HasSolved);
            Step();
            Assert.Equal("unsolved", observer.Calls.Last());
            Assert.True(puzzle.GetComponent<Puzzleable>().CanPlay());
            // A 100 upward drag ends at 0.6 and solves; the 500 drag after it does not, and
            // ForceSolve marks the unit solved whatever the fill.
            Drag(fill, Vector2.zero, new Vector2(0, 100));
            Assert.Equal(0.6f, fill.m_slideImg.fillAmount, 3);
            Assert.True(fill.HasSolved);
            Drag(fill, Vector2.zero, new Vector2(0, 500));
            Assert.False(fill.HasSolved);
            fill.ForceSolve();
            Assert.True(fill.HasSolved);
        }

        [Fact]
        public void DragFollowsThePointerBetweenItsBounds()
        {
            var scene = NewScene();
            var puzzle = Swiping(scene);
            // Bounds are -100 to 100; this unit moves on x only, so y stays at 50.
            var linear = Unit<LinearSwipingUnit>(puzzle, new Vector2(0, 50));
            linear.m_min = -100;
            linear.m_max = 100;
            puzzle.m_units = new CSwipingUnit[] { linear };
            // A dial at 0 against its answer of 90 leaves the puzzle with an unsolved unit while
            // the linear one is dragged.
            Dial(puzzle, 0f);
            Step();

            // The move's delta (60, 30) shifts x by 60. The next delta of 240 would take x to 300,
            // and the bound holds it at 100.
            Drag(linear, new Vector2(0, 50), new Vector2(60, 80));
            Assert.Equal(new Vector2(60, 50), Pos(linear));
            Drag(linear, new Vector2(60, 50), new Vector2(300, 0));
            Assert.Equal(new Vector2(100, 50), Pos(linear));
        }

        [Fact]
        public void SliderFollowsTheDragWithinItsTrackAndSolvesNearTheAnswer()
        {
            var scene = NewScene();
            var puzzle = Swiping(scene);
            var slider = Unit<SliderUnit>(puzzle, new Vector2(-100, 0));
            slider.m_min = new Vector2(-100, 0);
            slider.m_max = new Vector2(100, 0);
            slider.m_correctPos = Vector2.zero;
            puzzle.m_units = new CSwipingUnit[] { slider };
            Step();

            // The track runs from x -100 to 100 with the answer at 0. The delta +250 from -100
            // would reach 150 and is held at 100.
            Drag(slider, new Vector2(-100, 0), new Vector2(150, 0));
            Assert.Equal(new Vector2(100, 0), Pos(slider));
            // Deltas -250, -50 and +50 each apply from the clamped position: 100 goes to -150,
            // held at -100; then -150, held at -100; then -50. The overshoot past the track is not
            // remembered, so the unit ends at -50.
            Drag(slider, new Vector2(100, 0), new Vector2(-150, 0), new Vector2(-200, 0), new Vector2(-150, 0));
            Assert.Equal(new Vector2(-50, 0), Pos(slider));
            Assert.False(slider.HasSolved);
            // A +50 delta brings it to 0, the answer.
            Drag(slider, new Vector2(-20, 0), new Vector2(30, 0));
            Assert.Equal(new Vector2(0, 0), Pos(slider));
            Assert.True(slider.HasSolved);
        }

        [Fact]
        public void BlocksStopTheTargetUntilMovedAside()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleSwipeBlocks>(scene);
            // The target starts at the origin and heads for x = 500, with three Y-axis blocks in
            // the way. Two sit at x 200 (y 0 and y -250) and one at x 350, y 150, each limited to
            // -300..300.
            puzzle.m_target = (RectTransform)Rect("Target", puzzle.transform, Vector2.zero, Cell).transform;
            puzzle.m_targetEnd = 500;
            var blocks = new[] { new Vector2(200, 0), new Vector2(200, -250), new Vector2(350, 150) }.Select(pos => {
                var block = Unit<LinearSwipingUnit>(puzzle, pos);
                block.m_axis = SwipeAxis.Y;
                block.m_min = -300;
                block.m_max = 300;
                return block;
            }).ToArray();
            puzzle.m_units = blocks;
            // After 30 frames the target rests with x between 90 and 100, where its right edge at
            // x + 50 meets block 0's left edge at 150.
            Step(30);
            Assert.InRange(puzzle.m_target.anchoredPosition.x, 90, 100);

            // Moving block 0 to -200 would make its -250..-150 span overlap block 1's -300..-200,
            // so it stays at 0. At -120 its -170..-70 span clears both block 1 and the target's
            // -50..50 row, so it moves.
            Drag(blocks[0], new Vector2(200, 0), new Vector2(200, -200));
            Assert.Equal(0, Pos(blocks[0]).y);
            Drag(blocks[0], new Vector2(200, 0), new Vector2(200, -120));
            Assert.Equal(-120, Pos(blocks[0]).y);
            Step();
            // Block 2's 100..200 span already lies above the target's row, and this drag leaves it
            // at 150; after 60 more frames the puzzle is solved.
            Drag(blocks[2], new Vector2(350, 150), new Vector2(350, 200));
            Assert.Equal(150, Pos(blocks[2]).y);
            Step(60);
            Assert.True(puzzle.HasSolved);
        }

        [Fact]
        public void SlideGridRotatesARunIntoThePivot()
        {
            var scene = NewScene();
            var puzzle = Puzzle<PuzzleSlideGrid>(scene);
            // A 2 by 2 grid: cell i sits at column i % 2, row i / 2, 100 apart with rows going
            // down, and cell 3 is the empty one.
            puzzle.m_width = 2;
            puzzle.m_slideSound = GameScene.Sound("slide");
            // Win conditions read as (column, row): cell 0 must end at (1, 0), cell 1 at (1, 1),
            // cell 2 stays at (0, 1) and the empty cell ends at (0, 0).
            var wins = new[] { new GridData(1, 0), new GridData(1, 1), new GridData(0, 1), new GridData(0, 0) };
            var units = wins.Select((win, i) => {
                var unit = Rect("Cell" + i, puzzle.transform, new Vector2(i % 2 * 100, -(i / 2) * 100), Cell).AddComponent<SlideGridUnit>();
                unit.m_winCondition = win;
                unit.m_isEmpty = i == 3;
                return unit;
            }).ToArray();
            Step();

            // Cell 0 cannot slide right while the empty cell is diagonal to it at (100, -100).
            Drag(units[0], new Vector2(0, 0), new Vector2(30, 0));
            Assert.False(units[0].IsSliding);
            // Cell 1 lies above the empty cell, so a downward drag slides it and plays the slide
            // sound once.
            Drag(units[1], new Vector2(100, 0), new Vector2(100, -30));
            Assert.Equal(1, Playing(scene.Audio, puzzle.m_slideSound));
            // Cell 2 is beside the empty cell too, but this drag comes while cell 1 is still
            // sliding and starts nothing.
            Drag(units[2], new Vector2(0, -100), new Vector2(30, -100));
            Assert.False(units[2].IsSliding);
            // 31 frames finish the slide: cell 1 and the empty cell have changed places, and cell
            // 0 is not yet in column 1.
            Step(31);
            AssertAt(new Vector2(100, -100), units[1]);
            AssertAt(new Vector2(100, 0), units[3]);
            Assert.False(puzzle.HasSolved);

            // The empty cell is now right of cell 0, so the same drag that failed at first slides
            // it into place and solves the grid.
            Drag(units[0], new Vector2(0, 0), new Vector2(30, 0));
            Step(31);
            AssertAt(new Vector2(100, 0), units[0]);
            Assert.True(puzzle.HasSolved);
        }
    }
}
