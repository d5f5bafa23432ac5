// Stands in for Unity's engine running the scripts, which is not rebuilt here: the host (the
// example or a test) builds the scenes, holds the keys, sends the messages and steps the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stubs
{
    public static class Engine
    {
        // The objects of the running scene.
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        // Builds the scene of the given name, as the game's Unity scenes hold it.
        public static Action<string> build;
        internal static string pending;
        static readonly List<(GameObject to, string message, object arg)> messages = new List<(GameObject, string, object)>();

        // An empty scene with no keys held, and no scenes to build.
        public static void Reset()
        {
            objects.Clear();
            build = null;
            messages.Clear();
            pending = null;
            Input.Hold(new KeyCode[0]);
            Input.Hold(new KeyCode[0]);
        }

        // Sent to the object's behaviours in the next frame, after the Starts and before the Updates.
        public static void Send(GameObject to, string message, object arg = null) => messages.Add((to, message, arg));

        // One frame with these keys held.
        public static void Step(params KeyCode[] keys)
        {
            Input.Hold(keys);
            foreach (MonoBehaviour b in Behaviours(objects))
            {
                if (b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (var m in messages.ToArray())
                foreach (MonoBehaviour b in Behaviours(new[] { m.to }))
                    Call(b, m.message, m.arg);
            messages.Clear();
            foreach (MonoBehaviour b in Behaviours(objects))
                Call(b, "Update");
            if (pending != null) Load(pending);
        }

        // The old scene's objects go, the host builds the new one, and its behaviours hear of it.
        public static void Load(string name)
        {
            foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
            messages.Clear();
            pending = null;
            scene = name;
            build?.Invoke(name);
            foreach (MonoBehaviour b in Behaviours(objects)) Call(b, "OnLevelWasLoaded");
        }

        // Sets a field as the scene data does: a public one, or a private one marked [SerializeField].
        public static void Set(Object target, string field, object value)
        {
            FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                throw new InvalidOperationException(field + " is not serialized");
            f.SetValue(target, value);
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> of) =>
            of.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Calls a script's message method by name, private or not, as Unity does.
        static void Call(MonoBehaviour b, string message, object arg = null)
        {
            if (!b) return;
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }
    }
}
