using UnityEngine;
using UnityEngine.UI;

namespace Norvelix {
	/// <summary>
	/// Anchored position, z rotation and size of UI objects.
	/// </summary>
	public static class RectTransformExtensions {
		public static Vector2 Pos(this RectTransform rt) {
			return rt.anchoredPosition;
		}

		public static void SetPos(this RectTransform rt, Vector2 pos) {
			rt.anchoredPosition = pos;
		}

		public static float Rotation(this RectTransform rt) {
			return rt.localEulerAngles.z;
		}

		public static void SetRotation(this RectTransform rt, float angle) {
			var angles = rt.localEulerAngles;
			angles.z = angle;
			rt.localEulerAngles = angles;
		}

		public static void SetScale(this RectTransform rt, Vector2 scale) {
			rt.localScale = new Vector3(scale.x, scale.y, 1f);
		}

		public static float Height(this RectTransform rt) {
			return rt.rect.height;
		}

		/// <summary>
		/// Whether this rect, placed at atPos, overlaps the other's rect where it stands; rects
		/// that only touch do not.
		/// </summary>
		public static bool Intersects(this RectTransform rt, RectTransform other, Vector2 atPos) {
			Rect a = rt.rect;
			Rect b = other.rect;
			Vector2 otherPos = other.Pos();
			return new Rect(atPos.x + a.x, atPos.y + a.y, a.width, a.height)
				.Overlaps(new Rect(otherPos.x + b.x, otherPos.y + b.y, b.width, b.height));
		}

		/// <summary>
		/// A screen point (origin at the bottom left) in the anchored space of this root canvas,
		/// whose scale is the canvas scaler's.
		/// </summary>
		public static Vector2 ScreenToAnchoredPos(this RectTransform canvasRt, Vector2 screenPos) {
			Vector3 scale = canvasRt.localScale;
			return new Vector2(screenPos.x / scale.x, screenPos.y / scale.y) - canvasRt.sizeDelta * 0.5f;
		}

		/// <summary>
		/// The outermost parent with a CanvasScaler; with findInChildren, when no parent has one,
		/// the first one under the root.
		/// </summary>
		public static RectTransform GetRootCanvasScalerRectTransform(this RectTransform rt, bool findInChildren = false) {
			CanvasScaler scaler = null;
			for (Transform t = rt; t != null; t = t.parent) {
				scaler = t.GetComponent<CanvasScaler>() ?? scaler;
			}
			if (scaler == null && findInChildren) {
				CanvasScaler[] scalers = rt.root.GetComponentsInChildren<CanvasScaler>(true);
				scaler = scalers.Length > 0 ? scalers[0] : null;
			}
			return scaler == null ? null : (RectTransform)scaler.transform;
		}
	}

	public static class ImageExtensions {
		/// <summary>
		/// Native size, scaled down so that the longer side is at most maxSize; a null sprite is
		/// left alone.
		/// </summary>
		public static void SetMaxSize(this Image image, float maxSize) {
			if (image.sprite == null) {
				return;
			}
			image.SetNativeSize();
			Vector2 size = image.rectTransform.sizeDelta;
			float longer = Mathf.Max(size.x, size.y);
			if (longer > maxSize) {
				image.rectTransform.sizeDelta = size * (maxSize / longer);
			}
		}
	}
}
