/*
 * Hint picture keyed by m_id whose Visible property reads and sets its GameObject's own active
 * flag, ignoring parents.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix.UI;

namespace Norvelix.PointClick
{
    public class HintImage : MonoBehaviour
    {
        public string m_id;

        public bool Visible
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }
    }
}
