/*
 * Runs the game without a player or screen. Start resets the engine and puts the scripts' static
 * fields back to their launch values. It then seeds Random, registers each method marked [Scene]
 * or [Resource], loads the first scene and runs one frame. After that, each Execute call parses
 * one typed command and passes it to the frame, load or input helpers. Each input helper injects
 * one event through Input or GUI and then runs exactly one Engine.Frame, so the game handles it
 * before the next command. Program calls Start before any command, since Start installs
 * Engine.Output and registers the scenes that loading needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>Marks a static method that builds the scene of that name (what a scene file held).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;

        public SceneAttribute(string name) { Name = name; }
    }

    /// <summary>Marks a static method that builds a prefab the scripts load by this path.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ResourceAttribute : Attribute
    {
        public readonly string Path;

        public ResourceAttribute(string path) { Path = path; }
    }

    /// <summary>
    /// The engine player's part: registers every scene and prefab, loads the first scene, runs
    /// frames and turns commands into touches, keys and GUI clicks.
    /// </summary>
    public class GameHost
    {
        public const string FirstScene = "Splash";
        /// <summary>
        /// Static, so the snapshot outlives any single GameHost. It is taken once, on the first
        /// Start, and every later Start restores from it.
        /// </summary>
        static Dictionary<FieldInfo, object> initialStatics;
        readonly Action<string> output;

        public GameHost(Action<string> output)
        {
            // A null output becomes a no-op, so the rest of the class can call output without
            // checking.
            this.output = output ?? (s => { });
        }

        /// <summary>
        /// Starts the game as a fresh process would: the scripts' static state as at launch, the
        /// player preferences read from persistentDataPath, then the first scene.
        /// </summary>
        public void Start(string persistentDataPath, int seed = 1)
        {
            Engine.Output = output;
            Engine.Reset(persistentDataPath);
            // This runs before Register and LoadLevel, so scene builders and scripts see launch
            // values rather than values left over from a previous run.
            ResetScriptStatics();
            // Seeding before the first scene loads means the same seed starts the same random
            // sequence from the splash scene on.
            UnityEngine.Random.InitState(seed);
            Register();
            Application.LoadLevel(FirstScene);
            Engine.Frame();
        }

        static void Register()
        {
            // Looks at static methods of any visibility, because the scene builders are private.
            foreach (MethodInfo m in typeof(GameHost).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                foreach (SceneAttribute s in m.GetCustomAttributes<SceneAttribute>())
                {
                    MethodInfo recipe = m;
                    // A method with several Scene attributes is registered once under each name.
                    // The lambda runs the builder only when that scene is loaded.
                    Engine.RegisterScene(s.Name, () => recipe.Invoke(null, null));
                }
                ResourceAttribute r = m.GetCustomAttribute<ResourceAttribute>();
                if (r != null)
                {
                    MethodInfo build = m;
                    Engine.RegisterResource(r.Path, Engine.BuildPrefab(() => (UnityEngine.Object)build.Invoke(null, null)));
                }
            }
        }

        /// <summary>Puts every static field of the scripts back to its value at the first start.</summary>
        static void ResetScriptStatics()
        {
            Assembly game = typeof(SettingsManager).Assembly;
            // Open generic types are skipped because their static fields cannot be read.
            var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            // Adds closed generic base types from the game's own assembly: for a class X : B<X>,
            // this adds B<X>, whose statics exist separately for each closing type. Distinct keeps
            // a base shared by several types from being added twice.
            types.AddRange(game.GetTypes().Select(t => t.BaseType).Where(b => b != null && b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == game).Distinct());
            // DeclaredOnly lists each field once, on the type that declares it. Constants are
            // dropped because they cannot be set.
            var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral).ToList();
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                // Forces every static constructor to run, so the snapshot holds initialised values
                // and not defaults.
                foreach (Type t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                // On the first call the fields already hold their launch values, so they are only
                // recorded.
                foreach (FieldInfo f in fields) initialStatics[f] = Copy(f.GetValue(null));
                return;
            }
            foreach (FieldInfo f in fields)
            {
                object v;
                // Readonly fields are not written back, and fields missing from the snapshot are
                // left as they are.
                if (initialStatics.TryGetValue(f, out v) && !f.IsInitOnly) f.SetValue(null, Copy(v));
            }
        }

        /// <summary>
        /// Generic lists and dictionaries are rebuilt through their copy constructors, so the game
        /// mutates a fresh collection and the snapshot stays intact. Arrays are IList but not
        /// generic types, so arrays and all other values are returned as they are.
        /// </summary>
        static object Copy(object v)
        {
            if (v is IList && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
            if (v is IDictionary && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
            return v;
        }

        /// <summary>Runs this many frames of 1/60 s.</summary>
        public void Frames(int count)
        {
            // A count of zero or less runs no frame. Wait converts seconds at 60 frames each: 0.5
            // s gives 30 frames, and 0.001 s rounds to 0 but is raised to 1.
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        /// <summary>Runs this many seconds of game time.</summary>
        public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds * 60f))); }

        public void Load(string scene)
        {
            Application.LoadLevel(scene);
            Engine.Frame();
        }

        /// <summary>The screen point in pixels of a world point, through the main camera.</summary>
        public static Vector2 ToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                Debug.LogError("No camera tagged MainCamera");
                return Vector2.zero;
            }
            // WorldToScreenPoint returns a Vector3, and the conversion to Vector2 drops its depth.
            return cam.WorldToScreenPoint(world);
        }

        /// <summary>The world point players touch for an object: the centre of its renderer's bounds.</summary>
        public static Vector3 PointOf(GameObject go)
        {
            Renderer r = go.GetComponent<Renderer>();
            // Tries the renderer's bounds first, then a 2D collider's bounds, and finally the
            // transform position.
            if (r != null) return r.bounds.center;
            Collider2D c = go.GetComponent<Collider2D>();
            if (c != null) return c.bounds.center;
            return go.transform.position;
        }

        public static GameObject Named(string name)
        {
            GameObject go = GameObject.Find(name);
            // GameObject.Find returns only active objects. A miss is logged and null is returned,
            // which callers treat as "no input".
            if (go == null) Debug.LogError("No active object named " + name);
            return go;
        }

        public void Down(int finger, Vector3 world)
        {
            Input.FingerDown(finger, ToScreen(world));
            Engine.Frame();
        }

        public void Move(int finger, Vector3 world)
        {
            Input.FingerMove(finger, ToScreen(world));
            Engine.Frame();
        }

        public void Up(int finger)
        {
            Input.FingerUp(finger);
            Engine.Frame();
        }

        public void Tap(Vector3 world)
        {
            // A tap always uses finger 0 and takes two frames, one for down and one for up.
            Down(0, world);
            Up(0);
        }

        public bool Tap(string name)
        {
            GameObject go = Named(name);
            if (go == null) return false;
            Tap(PointOf(go));
            return true;
        }

        public void Key(KeyCode key)
        {
            Input.PressKey(key);
            Engine.Frame();
        }

        public void Click(string label)
        {
            GUI.Click(label);
            Engine.Frame();
        }

        /// <summary>One typed command; false at quit.</summary>
        public bool Execute(string line)
        {
            // Splits on spaces and drops empty entries. Blank lines and lines starting with # do
            // nothing and keep the loop going.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            // The rest keeps its inner spaces, so object names and button labels may contain
            // spaces.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            try
            {
                switch (w[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        Wait(F(w[1]));
                        break;
                    case "load":
                        Load(w[1]);
                        break;
                    case "tap":
                        // "tap 1.5 -2" taps the world point (1.5, -2). "tap Foo" or "tap 1.5"
                        // treats the rest as an object name.
                        if (w.Length == 3 && IsNumber(w[1])) Tap(new Vector3(F(w[1]), F(w[2]), 0f));
                        else Tap(rest);
                        break;
                    case "down":
                    case "move":
                        {
                            int finger = 0;
                            var args = w.Skip(1).ToList();
                            // A point means the last two arguments are numbers. With a point, a
                            // leading integer is a finger only when there are exactly three
                            // arguments: "down 1 0.5 -3" is finger 1 at (0.5, -3), but "down 1 2"
                            // is finger 0 at (1, 2). Without a point, a leading integer is a
                            // finger when at least two words follow: "move 2 AHHeadBelow" moves
                            // finger 2.
                            bool point = args.Count >= 2 && IsNumber(args[args.Count - 2]) && IsNumber(args[args.Count - 1]);
                            int parsed;
                            if ((point ? args.Count == 3 : args.Count >= 2) && int.TryParse(args[0], out parsed))
                            {
                                finger = parsed;
                                args.RemoveAt(0);
                            }
                            Vector3 at;
                            if (point) at = new Vector3(F(args[0]), F(args[1]), 0f);
                            else
                            {
                                GameObject go = Named(string.Join(" ", args));
                                // An unknown name leaves the switch without injecting input. Named
                                // has already logged it.
                                if (go == null) break;
                                at = PointOf(go);
                            }
                            if (w[0] == "down") Down(finger, at);
                            else Move(finger, at);
                        }
                        break;
                    case "up":
                        Up(w.Length > 1 ? int.Parse(w[1]) : 0);
                        break;
                    case "key":
                        // Key names are parsed case-insensitively, so "key space" works.
                        Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "look":
                        foreach (string shown in Look.Lines(rest)) output(shown);
                        break;
                    default:
                        output("Unknown command: " + w[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Missing arguments, bad numbers and unknown key names end up here, so a mistyped
                // command does not stop the loop. Other exceptions still propagate.
                output("Bad command: " + line.Trim());
            }
            // A quit requested by the game during this command ends the loop as well.
            if (Application.QuitRequested) return false;
            return true;
        }

        static bool IsNumber(string s)
        {
            float f;
            // InvariantCulture makes "0.5" parse the same way in any locale.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
        }

        static float F(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }
    }
}
