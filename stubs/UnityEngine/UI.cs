// Stand-in for the Unity engine: UI components, pointer events, scene loading and the editor's
// prefab call, with Unity's names and plain behaviour.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public void SetNativeSize()
        {
            if (sprite != null) {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    /// <summary>Marks the root canvas.</summary>
    public class CanvasScaler : Behaviour {}
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData {}

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler {}
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>How a run or a test delivers a tap or a swipe, as Unity's event system would.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag((PointerEventData)e); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag((PointerEventData)e); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag((PointerEventData)e); } }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            // Every component of type T is called, even when disabled or on an inactive object;
            // Unity's event system skips behaviours that are not active and enabled.
            var handlers = target.GetComponents<T>();
            foreach (var handler in handlers) {
                functor(handler, eventData);
            }
            return handlers.Length > 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes have no content here: a load unloads the old scene's objects and raises sceneLoaded.</summary>
    public static class SceneManager
    {
        private static Scene s_activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return s_activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // The load is done at once, before LoadScene returns; Unity finishes a LoadScene call
            // on the next frame.
            Player.UnloadScene();
            s_activeScene = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(s_activeScene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_activeScene = default(Scene);
            sceneLoaded = null;
        }
    }
}

namespace UnityEditor
{
    public enum InteractionMode { AutomatedAction, UserAction }

    /// <summary>The editor's call; this world has no prefab assets, so there is nothing to write.</summary>
    public static class PrefabUtility
    {
        public static void ApplyPrefabInstance(UnityEngine.GameObject instanceRoot, InteractionMode action) {}
    }
}
