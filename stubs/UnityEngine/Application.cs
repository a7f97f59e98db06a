// Stand-in for Unity's player loop and the small static services that the game's scripts call (not Unity's code).
// RegisterScene, Frame and quitRequested are the host's side: it registers how to build each scene and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<(Object owner, double due, int frame, Action act)> timers = new List<(Object, double, int, Action)>();
        static string pending;
        static double now;
        static int frames;
        public static bool quitRequested;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                throw new ArgumentException("No scene is registered as '" + name + "'");
            }
            pending = name;
        }

        /// <summary>
        /// Only raises quitRequested, which the host's loops check; Unity's player closes the
        /// application instead.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void Schedule(Object owner, float delay, Action act)
        {
            timers.Add((owner, now + delay, frames, act));
        }

        // A frame: Awake and Start where due, Update, the timers that are due, then a scene load that was asked for.
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            now += Time.deltaTime;
            frames++;
            Begin();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (var timer in timers.ToList())
            {
                if (!timer.owner || (timer.frame < frames && timer.due <= now + 1e-4))
                {
                    timers.Remove(timer);
                    if (timer.owner)
                    {
                        timer.act();
                    }
                }
            }
            if (pending != null)
            {
                GameObject.all.ForEach(g => g.gone = true);
                GameObject.all.Clear();
                timers.Clear();
                string name = pending;
                pending = null;
                scenes[name]();
                Begin();
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Begin()
        {
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 600 in this stub; Unity reports the current screen or window height in pixels.
        /// </summary>
        public static int height => 600;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
