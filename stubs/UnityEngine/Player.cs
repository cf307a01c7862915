// Stand-in for the Unity engine: the player loop. Not a Unity API; it is the stand-in's own entry,
// through which a run or a test drives frames as Unity's player would.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly HashSet<GameObject> s_kept = new HashSet<GameObject>();
        private static readonly HashSet<MonoBehaviour> s_awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// One frame: sets Time, calls Awake once on each active behaviour not yet awoken, then
        /// Start once, then Update, in hierarchy order.
        /// </summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var behaviour in ActiveBehaviours().Where(s_awoken.Add)) {
                Send(behaviour, "Awake");
            }
            foreach (var behaviour in ActiveBehaviours().Where(s_started.Add)) {
                Send(behaviour, "Start");
            }
            foreach (var behaviour in ActiveBehaviours()) {
                Send(behaviour, "Update");
            }
        }

        public static void Quit()
        {
            foreach (var behaviour in ActiveBehaviours()) {
                Send(behaviour, "OnApplicationQuit");
            }
        }

        /// <summary>Empties the world: no objects, no scene listeners, time at zero.</summary>
        public static void Reset()
        {
            s_roots.Clear();
            s_kept.Clear();
            s_awoken.Clear();
            s_started.Clear();
            Time.time = 0f;
            SceneManager.Reset();
        }

        internal static void AddRoot(GameObject root)
        {
            s_roots.Add(root);
        }

        internal static void RemoveRoot(GameObject root)
        {
            s_roots.Remove(root);
        }

        internal static void Keep(GameObject root)
        {
            s_kept.Add(root);
        }

        /// <summary>The loaded scene's objects go; those kept by DontDestroyOnLoad stay.</summary>
        internal static void UnloadScene()
        {
            s_roots.RemoveAll(root => !s_kept.Contains(root));
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return s_roots.ToArray().SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>Unity's messages are private methods found by name.</summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method != null) {
                    ((System.Action)method.CreateDelegate(typeof(System.Action), behaviour))();
                    return;
                }
            }
        }
    }
}
