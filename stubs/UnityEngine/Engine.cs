// Stand-in for the Unity engine: time, log, paths, assets, sound sources and particle systems,
// with Unity's names and plain behaviour (nothing is drawn or heard).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Both paths are settable so that a run or a test points them at a folder of its own.</summary>
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
        public static string dataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "Assets");
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays from Play() until the clip's length has passed in Time, or Stop().</summary>
    public class AudioSource : Behaviour
    {
        private bool m_started;
        private float m_startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying {
            get { return m_started && clip != null && Time.time - m_startTime < clip.length; }
        }

        public void Play()
        {
            m_started = true;
            m_startTime = Time.time;
        }

        public void Stop()
        {
            m_started = false;
        }
    }

    /// <summary>
    /// Plays from the moment its object becomes active in the hierarchy, for duration or for ever
    /// with loop, and stops when its object is deactivated.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;

        private bool m_active;
        private float m_startTime;
        private bool m_emissionEnabled = true;

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled {
                get { return m_system.m_emissionEnabled; }
                set { m_system.m_emissionEnabled = value; }
            }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying {
            get { return m_active && (loop || Time.time - m_startTime < duration); }
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        internal override void OnActiveChanged()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !m_active) {
                m_startTime = Time.time;
            }
            m_active = active;
        }
    }
}
