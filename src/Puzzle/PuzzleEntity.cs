using UnityEngine;

namespace Norvelix.Puzzle
{
    public interface IPuzzleEntity
    {
    }

    /// <summary>
    /// A puzzle entity's entry in the saved scene data.
    /// </summary>
    [System.Serializable]
    public class PuzzleEntityData
    {
        public string m_id;
        public Vector3 m_pos;
    }

    /// <summary>
    /// A puzzle object of the scene, shown and hidden by the fades of these ids.
    /// </summary>
    public class PuzzleEntity : MonoBehaviour, IPuzzleEntity
    {
        public static readonly string ShowTweenId = "onshow";
        public static readonly string HideTweenId = "onhide";

        public string m_id;

        public PuzzleEntityData GetSceneBuilderData()
        {
            return new PuzzleEntityData { m_id = m_id, m_pos = transform.position };
        }
    }
}
