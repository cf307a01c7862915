/*
 * Contracts for building a puzzle: a core that says whether play is allowed, variants started with
 * that core, a solve condition, state observers told of each change of solve state, and units of
 * several kinds. Each tapping, swapping or sequence unit is set up with a processor typed to that
 * unit, whose Process returns a bool. Slide grid units take an ISlideGridProcessor that receives
 * the swipe data instead. GridData addresses a cell by a row and a column.
 */
using Norvelix.Core;
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public interface IPuzzleableProcessor<T>
    {
        bool Process(T unit);
    }

    public interface IPuzzleableCore
    {
        bool CanPlay();
    }

    public interface IPuzzleableVariant
    {
        void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable);
        void UpdateVariant(float dt);
    }

    public interface IPuzzleableSolveCondition
    {
        void ForceSolve();
        bool HasSolved { get; }
    }

    public interface IPuzzleableStateObserver
    {
        void SetupStateObserver(ISceneStarter sceneStarter, IPuzzleEntity puzzleEntity);
        void UpdatePuzzleableStateObserver(float dt);
        void OnPuzzleableComplete();
        void OnPuzzleableIncomplete();
        void OnPuzzleableStartSolved();
        /// <summary>
        /// Asked each frame while the puzzle is solving; true once this observer is done.
        /// </summary>
        bool OnPuzzleableSolving();
        void OnPuzzleableDoneSolving();
        void OnPuzzleableUnsolved();
    }

    public interface IPuzzleableUnit
    {
        void UpdateUnit(float dt);
    }

    /// <summary>
    /// A tapping unit extends IPuzzleableUnit, so it is also updated through UpdateUnit.
    /// </summary>
    public interface ITappingUnit : IPuzzleableUnit
    {
        void SetupTappingUnit(IPuzzleableProcessor<ITappingUnit> processor);
    }

    /// <summary>
    /// Unlike the tapping, swappable and sequence units, ISwipingUnit and ISlideGridUnit do not
    /// extend IPuzzleableUnit and have no UpdateUnit.
    /// </summary>
    public interface ISwipingUnit
    {
        RectTransform Target { get; }
        Vector2 NextSwipePos { get; }
    }

    public interface ISwappableUnit<T> : IPuzzleableUnit
    {
        void SetupSwapUnit(IPuzzleableProcessor<ISwappableUnit<T>> processor, int index);
        /// <summary>
        /// CSwapper exchanges this value between two units through the getter and setter, so each
        /// unit must accept whatever value the other unit's getter returns.
        /// </summary>
        T SwapData { get; set; }
        bool IsSelected { get; set; }
    }

    public interface ISequenceUnit : IPuzzleableUnit
    {
        void SetupSequenceUnit(IPuzzleableProcessor<ISequenceUnit> processor, int idx);
        int SequenceIndex { get; }
    }

    public interface ISlideGridUnit
    {
        void Setup(ISlideGridProcessor processor);
        RectTransform RTransform { get; }
        bool IsPivot { get; }
        bool IsSliding { get; set; }
        float DeltaSlide { get; set; }
        Vector2 NextSlidePos { get; set; }
        bool IsCorrectPos(int row, int col);
    }

    public interface ISlideGridProcessor
    {
        bool ProcessSlide(ISlideGridUnit unit, SwipeEventData swipeData);
    }

    public enum SwipeAxis
    {
        X = 0,
        Y = 1
    }

    /// <summary>
    /// A grid cell: index 0 is m_row, 1 is m_col.
    /// </summary>
    [System.Serializable]
    public struct GridData
    {
        public int m_row;
        public int m_col;

        public GridData(int row, int col)
        {
            m_row = row;
            m_col = col;
        }

        /// <summary>
        /// Index 0 reads or writes m_row; any other index goes to m_col, not only 1. For example,
        /// grid[5] = 2 sets m_col to 2.
        /// </summary>
        public int this[int index] {
            get { return index == 0 ? m_row : m_col; }
            set {
                if (index == 0) {
                    m_row = value;
                }
                else {
                    m_col = value;
                }
            }
        }
    }
}
