/*
 * Grid cell holding an occupied flag and exposing a position read from its RectTransform.
 */
using UnityEngine;

namespace Norvelix.Puzzle
{
    [RequireComponent(typeof(RectTransform))]
    public class GridFloor : MonoBehaviour
    {
        private RectTransform m_rectTransform;

        public Vector2 Pos
        {
            // Requires Setup to have run first, since the cached RectTransform is otherwise null.
            get { return m_rectTransform.Pos(); }
        }

        public bool IsOccupied { get; set; }

        public void Setup()
        {
            m_rectTransform = GetComponent<RectTransform>();
            IsOccupied = false;
        }
    }
}
