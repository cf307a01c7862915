using UnityEngine;

namespace Norvelix {
	public static class MathExtensions {
		private static readonly System.Random Random = new System.Random();

		/// <summary>
		/// Degrees of the vector (x, y) plus offset, in [0, 360).
		/// </summary>
		public static float AngleBetween(float x, float y, float offset) {
			float angle = (Mathf.Atan2(y, x) * Mathf.Rad2Deg + offset) % 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		public static System.Random GetRandom() {
			return Random;
		}

		public static float Clamp(this float value, float min, float max) {
			return Mathf.Clamp(value, min, max);
		}

		/// <summary>
		/// Wraps the angle by whole turns into [min, max].
		/// </summary>
		public static float ClampAngle(this float angle, float min, float max) {
			while (angle < min) {
				angle += 360f;
			}
			while (angle > max) {
				angle -= 360f;
			}
			return angle;
		}
	}
}
