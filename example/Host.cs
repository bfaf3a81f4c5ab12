// The host's command loop and input helpers: reads game state to print it and feeds input the way
// Unity's input system and physics would. Nothing of the game's logic lives here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using LordaDex.Screenshot;
using Object = UnityEngine.Object;
using UIToggle = UnityEngine.UI.Toggle;

namespace Example
{
    /// <summary>
    /// One command a call. Every command returns what it prints ("" for nothing); all but show and wait run one
    /// frame after acting. NAME is an object's name or the end of its path ("LevelUpPopup/ContinueButton"),
    /// optionally "#k" for the k-th match; only objects active in hierarchy are found.
    /// </summary>
    public static class Host
    {
        public const string Help = "commands: show | tap NAME | type NAME TEXT | toggle NAME | stick NAME X Y | release NAME | "
            + "drag NAME DX | swipe PAGE | hit N [BY] | smash N | screenshot W H | wait SECONDS | quit   (NAME: an object's name or the end of its path)";

        static bool registered;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>The progress file outside the checkout (its directory is created).</summary>
        public static string DefaultPrefsPath()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "arena-game");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "PlayerPrefs.txt");
        }

        /// <summary>Resets the engine, loads the scene and runs frames until it (or Main, from Loader) has started.</summary>
        public static void Start(string platform = "LinuxEditor", string scene = "Loader", string prefsPath = null, int seed = 1)
        {
            RuntimePlatform p;
            if (!Enum.TryParse(platform, true, out p) || !Enum.IsDefined(typeof(RuntimePlatform), p))
                throw new ArgumentException("unknown platform " + platform + "; one of: " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))));
            PlayerLoop.Reset();
            Application.platform = p;
            PlayerPrefs.FilePath = prefsPath ?? DefaultPrefsPath();
            UnityEngine.Random.InitState(seed);
            if (!registered) { Scenes.RegisterAll(); registered = true; }
            SceneManager.LoadScene(scene);
            string target = scene == "Loader" ? "Main" : scene;
            PlayerLoop.Frame(); // the deferred load happens at the end of this frame
            for (int i = 0; i < 30 && SceneManager.GetActiveScene().name != target; i++) PlayerLoop.Frame();
            PlayerLoop.Frame(); // the loaded scene's Starts
        }

        /// <summary>Runs one command line and returns what it prints; after a command that loaded a scene, also the
        /// frame in which the new scene's objects start.</summary>
        public static string Execute(string line)
        {
            var roots = SceneManager.GetActiveScene().GetRootGameObjects();
            string output = Command(line);
            if (roots.Length > 0 && roots[0] == null) PlayerLoop.Frame(); // destroyed by a scene load
            return output;
        }

        static string Command(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return "";
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Func<int, string> arg = i => i < w.Length ? w[i] : throw new FormatException("missing argument (help lists the commands)");
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "show": return Show();
                    case "quit": return "";
                    case "help": return Help;
                    case "wait": return Wait(Num(arg(1)));
                    case "tap": return Tap(arg(1));
                    case "toggle": return Toggle(arg(1));
                    case "release": return Release(arg(1));
                    case "type":
                        int at = line.IndexOf(arg(1), w[0].Length, StringComparison.Ordinal) + w[1].Length;
                        return Type(w[1], at < line.Length ? line.Substring(at + 1) : "");
                    case "stick": return Stick(arg(1), Num(arg(2)), Num(arg(3)));
                    case "drag": return Drag(arg(1), Num(arg(2)));
                    case "swipe": return Swipe((int)Num(arg(1)));
                    case "hit": return Hit((int)Num(arg(1)), w.Length > 2 ? (int)Num(w[2]) : 1);
                    case "smash": return Smash((int)Num(arg(1)));
                    case "screenshot": return Screenshot((int)Num(arg(1)), (int)Num(arg(2)));
                    default: return "unknown command '" + w[0] + "' (help lists them)";
                }
            }
            catch (FormatException e) { return e.Message; }
        }

        static float Num(string s)
        {
            float f;
            if (!float.TryParse(s, NumberStyles.Float, Inv, out f)) throw new FormatException("not a number: " + s);
            return f;
        }

        static string F(float f) { return f.ToString("0.##", Inv); }

        // ---- finding objects ----

        // The scene's roots, then DontDestroyOnLoad roots (active root objects that are not the scene's).
        static IEnumerable<GameObject> Roots()
        {
            var roots = SceneManager.GetActiveScene().GetRootGameObjects();
            var seen = new HashSet<GameObject>(roots);
            return roots.Concat(Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && seen.Add(t.gameObject)).Select(t => t.gameObject));
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) yield break;
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (var g in Walk(go.transform.GetChild(i).gameObject)) yield return g;
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The first active object (depth-first over the roots) named NAME or whose path ends with it, or null.</summary>
        public static GameObject Find(string name)
        {
            int k, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
            else k = 1;
            foreach (var go in Roots().SelectMany(Walk))
            {
                string p = go.name == name || !name.Contains("/") ? null : PathOf(go.transform);
                if ((go.name == name || p == name || (p != null && p.EndsWith("/" + name, StringComparison.Ordinal))) && --k == 0) return go;
            }
            return null;
        }

        // ---- show ----

        static bool InMatch(GameManager gm)
        {
            return gm != null && (gm.State == GameManager.GameState.Prepare || gm.State == GameManager.GameState.Gameplay
                                  || gm.State == GameManager.GameState.Revive);
        }

        /// <summary>The active UI as text; in a match also the fighters and the props (numbered for hit/smash).</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            var gm = Object.FindObjectOfType<GameManager>();
            sb.Append("== ").Append(SceneManager.GetActiveScene().name);
            if (gm != null) sb.Append(" (").Append(gm.State).Append(')');
            sb.Append(" t=").Append(F(Time.time)).Append('\n');
            // In a match the fighters are listed below, so their name tags and bars are left out of the tree.
            var skip = new HashSet<GameObject>();
            if (InMatch(gm)) foreach (var p in Fighters()) if (p != null) skip.UnionWith(Walk(p.gameObject));
            foreach (var r in Roots()) ShowTree(sb, r, "", 0, skip);
            if (InMatch(gm))
            {
                var players = Fighters();
                for (int i = 0; i < players.Count; i++)
                {
                    var p = players[i];
                    if (p == null) continue;
                    // The name component is destroyed on knock-out; its nickname field stays readable.
                    sb.Append("fighter ").Append(i + 1).Append(": ").Append(!ReferenceEquals(p.Name, null) ? p.Name.Nickname : p.name)
                      .Append(" L").Append(p.CurrentLevel);
                    if (p.OrbsCollector != null) sb.Append(" orbs ").Append(p.OrbsCollector.CurrentOrbsValue).Append('/').Append(p.OrbsCollector.TargetOrbsValue);
                    sb.Append(p.IsKnockedOut ? " OUT\n" : "\n");
                }
                var props = Props();
                if (props.Count > 0)
                    sb.Append("props: ").Append(string.Join(", ", props.Select((d, i) =>
                    {
                        var c = d.GetComponent<Collider>();
                        return (i + 1) + " " + d.name + (c != null && c.isTrigger ? " (smashed)" : "");
                    }))).Append('\n');
            }
            return sb.ToString().TrimEnd('\n');
        }

        // Objects with something to show, each as its path from the nearest shown ancestor, indented under it.
        static void ShowTree(StringBuilder sb, GameObject go, string path, int depth, HashSet<GameObject> skip)
        {
            if (go == null || !go.activeInHierarchy) return;
            path = path.Length == 0 ? go.name : path + "/" + go.name;
            string content = skip.Contains(go) ? null : Describe(go, skip);
            if (content != null)
            {
                sb.Append(' ', depth * 2).Append(path).Append(' ').Append(content).Append('\n');
                path = "";
                depth++;
            }
            for (int i = 0; i < go.transform.childCount; i++) ShowTree(sb, go.transform.GetChild(i).gameObject, path, depth, skip);
        }

        static string TextOf(GameObject go)
        {
            var text = go.GetComponent<Text>();
            if (text != null) return text.text;
            var tmp = go.GetComponent<TextMeshPro>();
            return tmp != null ? tmp.text : null;
        }

        // What an object shows, or null for a plain container. The labels of a button or toggle and the texts
        // inside an input field are folded into their owner's line.
        static string Describe(GameObject go, HashSet<GameObject> skip)
        {
            var parts = new List<string>();
            var input = go.GetComponent<InputField>();
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<UIToggle>();
            string text = input != null ? null : TextOf(go);
            if (input != null) parts.Add("input \"" + input.text + "\"");
            if (!string.IsNullOrEmpty(text)) parts.Add("\"" + text + "\"");
            if (button != null || toggle != null || input != null)
                foreach (var child in Walk(go).Skip(1))
                {
                    if (child.GetComponent<Button>() != null || child.GetComponent<UIToggle>() != null || child.GetComponent<InputField>() != null) continue;
                    string label = TextOf(child);
                    if (label == null) continue;
                    skip.Add(child);
                    if (input == null && label.Length > 0) parts.Add("\"" + label + "\"");
                }
            if (button != null) parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
            if (toggle != null) parts.Add(toggle.isOn ? "[on]" : "[off]");
            var image = go.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f) parts.Add("fill " + F(image.fillAmount));
            var progress = go.GetComponent<ProgressBar>();
            if (progress != null && progress.Bar != null) parts.Add("bar " + F(progress.Bar.localScale.x));
            var orbsBar = go.GetComponent<OrbsBar>();
            if (orbsBar != null && orbsBar.ScaleBar != null) parts.Add("bar " + F(orbsBar.ScaleBar.transform.localScale.x));
            var scroll = go.GetComponent<HorizontalScrollSnap>();
            if (scroll != null) parts.Add("page " + scroll.CurrentPage + " of " + scroll.ChildCount);
            var parent = go.transform.parent;
            var snap = parent != null ? parent.GetComponentInParent<HorizontalScrollSnap>() : null;
            if (snap != null && snap.ContentTransform == parent)
                for (int i = 0; i < parent.childCount; i++) if (parent.GetChild(i) == go.transform) parts.Add("(page " + i + ")");
            var rotator = go.GetComponent<CustomizationRotator>();
            if (rotator != null && rotator.Target != null) parts.Add("heading " + F(rotator.Target.eulerAngles.y));
            if (go.GetComponent<PinToSafeArea>() != null)
            {
                var rt = go.GetComponent<RectTransform>();
                parts.Add("anchors (" + F(rt.anchorMin.x) + ", " + F(rt.anchorMin.y) + ")-(" + F(rt.anchorMax.x) + ", " + F(rt.anchorMax.y) + ")");
            }
            var stick = go.GetComponent<Joystick>();
            if (stick != null) parts.Add("stick (" + F(stick.Horizontal) + ", " + F(stick.Vertical) + ")");
            if (go.GetComponent<Player3DExample>() != null || go.GetComponent<Player2DExample>() != null)
            {
                var pos = go.transform.position;
                parts.Add("at (" + F(pos.x) + ", " + F(pos.y) + ", " + F(pos.z) + ")");
            }
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        // ---- UI input ----

        // Finds NAME and its T (on it or, with children, below it); act returns a message or null to run one frame.
        static string On<T>(string name, string what, Func<T, string> act, bool children = false) where T : class
        {
            var go = Find(name);
            if (go == null) return "no active " + name;
            T c = children ? go.GetComponentInChildren<T>() : go.GetComponent<T>();
            if (c == null) return name + " has no " + what;
            string message = null;
            Safely(() => message = act(c));
            if (message == null) PlayerLoop.Frame();
            return message ?? "";
        }

        // As Unity's event system does, an exception thrown by the game's handler is logged and the game goes on.
        static void Safely(Action input)
        {
            try { input(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static PointerEventData Pointer(Vector2 position, Vector2 delta)
        {
            return new PointerEventData(EventSystem.current) { position = position, delta = delta };
        }

        public static string Tap(string name)
        {
            return On<Button>(name, "button", b =>
            {
                if (!b.interactable) return name + " is not interactable";
                b.onClick.Invoke();
                return null;
            });
        }

        public static string Type(string name, string text)
        {
            return On<InputField>(name, "input field", f => { f.text = text; return null; });
        }

        public static string Toggle(string name)
        {
            return On<UIToggle>(name, "toggle", t => { t.isOn = !t.isOn; return null; });
        }

        /// <summary>Presses the joystick at its background's center and drags to center + (x, y) * radius (half its width).</summary>
        public static string Stick(string name, float x, float y)
        {
            return On<Joystick>(name, "joystick", j =>
            {
                Vector2 center = RectTransformUtility.WorldToScreenPoint(null, j.background.position);
                Vector2 offset = new Vector2(x, y) * (j.background.sizeDelta.x / 2f);
                j.OnPointerDown(Pointer(center, Vector2.zero));
                j.OnDrag(Pointer(center + offset, offset));
                return null;
            }, true);
        }

        public static string Release(string name)
        {
            return On<Joystick>(name, "joystick", j =>
            {
                j.OnPointerUp(Pointer(RectTransformUtility.WorldToScreenPoint(null, j.background.position), Vector2.zero));
                return null;
            }, true);
        }

        public static string Drag(string name, float dx)
        {
            return On<IDragHandler>(name, "drag handler", h => { h.OnDrag(Pointer(Vector2.zero, new Vector2(dx, 0f))); return null; }, true);
        }

        /// <summary>The active HorizontalScrollSnap goes to that page (from 0).</summary>
        public static string Swipe(int page)
        {
            var scroll = Object.FindObjectOfType<HorizontalScrollSnap>();
            if (scroll == null) return "no active HorizontalScrollSnap";
            Safely(() => scroll.GoToScreen(page));
            PlayerLoop.Frame();
            return "";
        }

        // ---- physics input ----

        static List<Player> Fighters()
        {
            var gm = Object.FindObjectOfType<GameManager>();
            return gm != null && gm.Players != null ? gm.Players : new List<Player>();
        }

        static List<DestructibleEnvironment> Props() { return Object.FindObjectsOfType<DestructibleEnvironment>().ToList(); }

        static Player Me()
        {
            var gm = Object.FindObjectOfType<GameManager>();
            return gm != null && gm.CurrentPlayer != null && gm.CurrentPlayer.Club != null ? gm.CurrentPlayer : null;
        }

        // Flattened, normalized direction between two points (fallback when they coincide).
        static Vector3 Flat(Vector3 from, Vector3 to, Vector3 fallback)
        {
            Vector3 d = to - from;
            d.y = 0f;
            return d.sqrMagnitude > 1e-6f ? d.normalized : fallback;
        }

        static Collision Contact(Collider collider, Rigidbody body, Vector3 point, Vector3 direction)
        {
            return new Collision
            {
                collider = collider, rigidbody = body,
                contacts = new[] { new ContactPoint { point = point, normal = -direction } },
                relativeVelocity = direction * 10f, impulse = direction * 20f
            };
        }

        /// <summary>Fighter by's club (the player's, fighter 1, by default) strikes fighter n (numbers from 1): the contact goes
        /// to both sides and the impulse is applied. A fighter that is out neither strikes nor is struck.</summary>
        public static string Hit(int n, int by = 1)
        {
            var fighters = Fighters();
            Func<int, Player> get = i => i >= 1 && i <= fighters.Count && fighters[i - 1] != null && fighters[i - 1].Character != null ? fighters[i - 1] : null;
            var striker = get(by);
            var struck = get(n);
            if (striker == null || striker.Club == null) return "no fighter " + by + " with a club";
            if (struck == null) return "no fighter " + n;
            if (striker.IsKnockedOut || struck.IsKnockedOut) return "fighter " + (striker.IsKnockedOut ? by : n) + " is out";
            var club = striker.Club;
            var target = struck.Character;
            var self = striker.Character.transform;
            Vector3 dir = Flat(self.position, target.transform.position, self.forward);
            Vector3 point = target.transform.position;
            target.gameObject.SendMessage("OnCollisionEnter", Contact(club.GetComponent<Collider>(), club, point, dir));
            club.gameObject.SendMessage("OnCollisionEnter", Contact(target.GetComponent<Collider>(), target, point, -dir));
            target.AddForce(dir * 20f, ForceMode.Impulse);
            PlayerLoop.Frame();
            return "";
        }

        /// <summary>The player's club strikes prop n (from 1, in the order show lists them).</summary>
        public static string Smash(int n)
        {
            var me = Me();
            if (me == null) return "no player with a club";
            var props = Props();
            if (n < 1 || n > props.Count) return "no prop " + n;
            var club = me.Club;
            var prop = props[n - 1];
            Vector3 dir = Flat(club.transform.position, prop.transform.position, Vector3.forward);
            prop.gameObject.SendMessage("OnCollisionEnter", Contact(club.GetComponent<Collider>(), club, prop.transform.position, dir));
            PlayerLoop.Frame();
            return "";
        }

        /// <summary>The screenshot tool captures a W x H image; returns the size of the image its listeners end with.</summary>
        public static string Screenshot(int width, int height)
        {
            Texture2D image = null;
            Safely(() => image = ScreenshotTaker.Capture(width, height).m_Texture);
            PlayerLoop.Frame();
            return image != null ? image.width + "x" + image.height : "";
        }

        public static string Wait(float seconds)
        {
            PlayerLoop.Run(seconds);
            return "";
        }
    }
}
