/*
 * Runs a sliding-tile puzzle on a square grid of units, one of which is the empty pivot. When a
 * unit's swipe ends, ProcessSlide walks from that unit along the swipe until it meets the pivot.
 * If it finds the pivot, each unit in that chain is sent toward its neighbour's position and the
 * pivot toward the first unit's position. UpdateVariant animates those moves and, once none is
 * still moving, rotates the chain's cells in the grid array to match. The puzzle is solved when
 * every cell's unit reports that it is in its correct place.
 */
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class PuzzleSlideGrid : MonoBehaviour, IPuzzleableVariant, ISlideGridProcessor, IPuzzleableSolveCondition
    {
        public int m_width;

        public SfxData m_slideSound = null;

        private IPuzzleableCore m_puzzleable;

        private ISlideGridUnit[,] m_units;

        private SfxManager m_sfxManager;

        private List<ISlideGridUnit> m_slidingUnits = new List<ISlideGridUnit>();

        /// <summary>
        /// True while any unit is still animating; ProcessSlide refuses new slides until it clears.
        /// </summary>
        private bool IsSliding {
            get {
                for (int col = 0; col < m_width; col++) {
                    for (int row = 0; row < m_width; row++) {
                        if (m_units[col, row].IsSliding) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            m_units = new ISlideGridUnit[m_width, m_width];
            var units = GetComponentsInChildren<ISlideGridUnit>(true);
            for (int i = 0; i < units.Length; i++) {
                units[i].Setup(this);

                // Children fill the grid in order, row by row: with width 3, child 5 lands at
                // column 2, row 1.
                var col = i % m_width;
                var row = i / m_width;
                m_units[col, row] = units[i];
            }

            m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
        }

        public void UpdateVariant(float dt)
        {
            var stillSliding = false;
            for (int col = 0; col < m_width; col++) {
                for (int row = 0; row < m_width; row++) {
                    var unit = m_units[col, row];
                    if (unit.IsSliding) {
                        // DeltaSlide rises by 2 per second, so a slide takes about half a second;
                        // lerping from the current position with a rising factor makes the motion
                        // ease out.
                        unit.DeltaSlide += dt * 2f;
                        if (unit.DeltaSlide < 1f) {
                            stillSliding = true;
                            unit.RTransform.SetPos(Vector2.Lerp(unit.RTransform.Pos(), unit.NextSlidePos, unit.DeltaSlide));
                        }
                        else {
                            // Reaching 1 resets the factor but leaves IsSliding set; the chain is
                            // released only below, on a frame when no unit is still under 1.
                            unit.DeltaSlide = 0f;
                        }
                    }
                }
            }

            if (!stillSliding && m_slidingUnits.Count > 0) {
                // The first unit's cell is read before any write, because the writes below move
                // units and change what a lookup returns.
                var firstLastGridData = GetGridData(m_slidingUnits[0]);
                for (int i = 0; i < m_slidingUnits.Count; i++) {
                    // Each unit takes the next unit's cell and the last unit, the pivot, takes the
                    // first one's cell, matching the NextSlidePos targets set in ProcessSlide.
                    if (i < m_slidingUnits.Count - 1) {
                        SetGridData(m_slidingUnits[i], GetGridData(m_slidingUnits[i + 1]));
                    }
                    else {
                        SetGridData(m_slidingUnits[i], firstLastGridData);
                    }
                    m_slidingUnits[i].IsSliding = false;
                }
                m_slidingUnits.Clear();
            }
        }

        public void ForceSolve()
        {

        }

        public bool HasSolved {
            get {
                for (int col = 0; col < m_width; col++) {
                    for (int row = 0; row < m_width; row++) {
                        if (!m_units[col, row].IsCorrectPos(col, row)) {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public bool ProcessSlide(ISlideGridUnit unit, SwipeEventData swipeData)
        {
            if (!m_puzzleable.CanPlay() || IsSliding) {
                return false;
            }
            var axis = swipeData.Axis;
            var dir = swipeData.Direction;
            var slidingUnits = GetSlidingUnit(axis, dir, GetGridData(unit));
            // The slide happens only when the walk ended on the pivot; if the walk runs off the
            // grid edge first, the last unit is not the pivot and the swipe is refused.
            if (slidingUnits.Count > 0 && slidingUnits[slidingUnits.Count - 1].IsPivot) {
                m_slidingUnits = new List<ISlideGridUnit>(slidingUnits);
                for (int i = 0; i < m_slidingUnits.Count; i++) {
                    if (i < m_slidingUnits.Count - 1) {
                        m_slidingUnits[i].NextSlidePos = m_slidingUnits[i + 1].RTransform.Pos();
                    }
                    else {
                        m_slidingUnits[i].NextSlidePos = m_slidingUnits[0].RTransform.Pos();
                    }
                    m_slidingUnits[i].IsSliding = true;
                }
                m_sfxManager.PlaySound(m_slideSound);
                return true;
            }
            return false;
        }

        private void SetGridData(ISlideGridUnit unit, GridData gridData)
        {
            m_units[gridData.m_row, gridData.m_col] = unit;
        }

        private GridData GetGridData(ISlideGridUnit unit)
        {
            for (int col = 0; col < m_width; col++) {
                for (int row = 0; row < m_width; row++) {
                    if (m_units[col, row] == unit) {
                        return new GridData(col, row);
                    }
                }
            }
            // A unit that is not in the grid yields the default GridData.
            return default(GridData);
        }

        private List<ISlideGridUnit> GetSlidingUnit(int axis, int direction, GridData gridData)
        {
            var lst = new List<ISlideGridUnit>();
            GridData res = gridData;
            // Steps one cell at a time along the swipe axis, collecting units until the pivot is
            // added or the index leaves the range 0 to width-1.
            while (res[axis] >= 0 && res[axis] < m_width) {
                var u = m_units[res.m_row, res.m_col];
                lst.Add(u);
                if (u.IsPivot) {
                    break;
                }
                res[axis] += direction;
            }
            return lst;
        }
    }
}
