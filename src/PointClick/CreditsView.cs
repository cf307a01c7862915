/*
 * Scrolls the credits rect from its position at Setup towards (0, height) while a progress value
 * climbs from 0 to 1, then tells the controller the scroll is done.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.PointClick {
	public class CreditsView : MonoBehaviour {
		public Text m_text;
		public float m_moveSpeed = 0.001f;

		private CreditsController m_controller;
		private RectTransform m_rectTransform;
		private Vector2 m_originPos;
		private Vector2 m_destPos;
		private float m_t;
		private bool m_shouldAnimate;

		public void Setup(CreditsController controller, string text) {
			m_controller = controller;
			m_text.text = text;
			m_rectTransform = GetComponent<RectTransform>();
			m_originPos = m_rectTransform.Pos();
		}
		
		public void Animate() {
			m_t = 0f;
			m_shouldAnimate = true;
		}

		public void UpdateView(float dt) {
			if (m_shouldAnimate) {
				float height = m_rectTransform.Height();
				// The target only moves up, following the rect's height if it grows while
				// scrolling.
				if (m_destPos.y < height) {
					m_destPos = new Vector2(0f, height);
				}

				if (m_t < 1f) {
					// With m_moveSpeed 0.001 the scroll completes once the summed dt reaches 1000;
					// OnDoneCredits fires on the following update.
					m_t += dt * m_moveSpeed;
					m_rectTransform.SetPos(Vector2.Lerp(m_originPos, m_destPos, m_t));
				}
				else {
					m_shouldAnimate = false;
					m_controller.OnDoneCredits();
				}
			}
		}
	}
}
