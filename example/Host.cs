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

namespace Example
{
    public static class Host
    {
        public const string Help = "commands: show | tap NAME | type NAME TEXT | toggle NAME | stick NAME X Y | release NAME | "
            + "drag NAME DX | swipe PAGE | hit N | smash N | wait SECONDS | quit   (NAME: object name or end of its path)";

        static bool registered;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string DefaultPrefsPath
        {
            get
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arena-game");
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "PlayerPrefs.txt");
            }
        }

        /// <summary>Resets the engine, loads the scene and runs frames until it (or Main, from Loader) has started.</summary>
        public static void Start(string platform = "LinuxEditor", string scene = "Loader", string prefsPath = null, int seed = 1)
        {
            RuntimePlatform p;
            if (!Enum.TryParse(platform, true, out p) || !Enum.IsDefined(typeof(RuntimePlatform), p))
                throw new ArgumentException("unknown platform " + platform + "; one of: " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))));
            PlayerLoop.Reset();
            Application.platform = p;
            PlayerPrefs.FilePath = prefsPath ?? DefaultPrefsPath;
            UnityEngine.Random.InitState(seed);
            if (!registered) { Scenes.RegisterAll(); registered = true; }
            SceneManager.LoadScene(scene);
            string target = scene == "Loader" ? "Main" : scene;
            for (int i = 0; i < 30 && SceneManager.GetActiveScene().name != target; i++) PlayerLoop.Frame();
            PlayerLoop.Frame(); // the loaded scene's Starts
        }

        /// <summary>Runs one command line and returns what it prints (empty for nothing). Commands other than show/wait/quit run one frame.</summary>
        public static string Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return "";
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string cmd = w[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "show": return Show();
                    case "quit": return "";
                    case "help": return Help;
                    case "wait": Need(w, 2); return Wait(Num(w[1]));
                    case "tap": Need(w, 2); return Tap(w[1]);
                    case "toggle": Need(w, 2); return Toggle(w[1]);
                    case "release": Need(w, 2); return Release(w[1]);
                    case "type":
                        {
                            Need(w, 2);
                            int at = line.IndexOf(w[1], w[0].Length, StringComparison.Ordinal) + w[1].Length;
                            return Type(w[1], at < line.Length ? line.Substring(at + 1) : "");
                        }
                    case "stick": Need(w, 4); return Stick(w[1], Num(w[2]), Num(w[3]));
                    case "drag": Need(w, 3); return Drag(w[1], Num(w[2]));
                    case "swipe": Need(w, 2); return Swipe((int)Num(w[1]));
                    case "hit": Need(w, 2); return Hit((int)Num(w[1]));
                    case "smash": Need(w, 2); return Smash((int)Num(w[1]));
                    default: return "unknown command '" + w[0] + "' (help lists them)";
                }
            }
            catch (FormatException e) { return e.Message; }
        }

        static void Need(string[] w, int n)
        {
            if (w.Length < n) throw new FormatException("missing argument; " + Help);
        }

        static float Num(string s)
        {
            float f;
            if (!float.TryParse(s, NumberStyles.Float, Inv, out f)) throw new FormatException("not a number: " + s);
            return f;
        }

        static string F(float f) { return f.ToString("0.##", Inv); }

        static string Done(string message) { PlayerLoop.Frame(); return message; }

        // ---- finding objects ----

        static IEnumerable<GameObject> Roots()
        {
            var roots = SceneManager.GetActiveScene().GetRootGameObjects();
            foreach (var r in roots) yield return r;
            // DontDestroyOnLoad roots: active objects whose root is not one of the scene's.
            var seen = new HashSet<GameObject>(roots);
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null && seen.Add(t.gameObject)) yield return t.gameObject;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) yield break;
            yield return go;
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++)
                foreach (var g in Walk(t.GetChild(i).gameObject)) yield return g;
        }

        static IEnumerable<GameObject> Active() { return Roots().SelectMany(Walk); }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The first active object (depth-first over the scene roots) whose name or path end is NAME, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Active())
            {
                if (go.name == name) return go;
                if (name.Contains("/"))
                {
                    string p = PathOf(go.transform);
                    if (p == name || p.EndsWith("/" + name, StringComparison.Ordinal)) return go;
                }
            }
            return null;
        }

        static string NoActive(string name) { return "no active " + name; }

        // ---- show ----

        /// <summary>The active UI as text, plus the fighters and props during a match.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            sb.Append("== ").Append(SceneManager.GetActiveScene().name);
            if (gm != null) sb.Append(" (").Append(gm.State).Append(')');
            sb.Append(" t=").Append(F(Time.time)).Append('\n');
            bool match = gm != null && (gm.State == GameManager.GameState.Prepare || gm.State == GameManager.GameState.Gameplay
                                        || gm.State == GameManager.GameState.Revive);
            // In a match the fighters are listed below, so their name tags and bars are left out of the tree.
            var consumed = new HashSet<GameObject>();
            if (match) foreach (var p in Fighters()) if (p != null) consumed.UnionWith(Walk(p.gameObject));
            foreach (var r in Roots()) ShowTree(sb, r, "", 0, consumed);
            if (match)
            {
                var players = Fighters();
                for (int i = 0; i < players.Count; i++)
                {
                    var p = players[i];
                    if (p == null) continue;
                    var oc = p.OrbsCollector;
                    sb.Append("fighter ").Append(i + 1).Append(": ").Append(!ReferenceEquals(p.Name, null) ? p.Name.Nickname : p.name)
                      .Append(" L").Append(p.CurrentLevel);
                    if (oc != null) sb.Append(" orbs ").Append(oc.CurrentOrbsValue).Append('/').Append(oc.TargetOrbsValue);
                    if (p.IsKnockedOut) sb.Append(" OUT");
                    sb.Append('\n');
                }
                var props = Props();
                if (props.Count > 0)
                {
                    sb.Append("props:");
                    for (int i = 0; i < props.Count; i++)
                    {
                        var c = props[i].GetComponent<Collider>();
                        sb.Append(' ').Append(i + 1).Append(' ').Append(props[i].name);
                        if (c != null && c.isTrigger) sb.Append(" (smashed)");
                        if (i < props.Count - 1) sb.Append(',');
                    }
                    sb.Append('\n');
                }
            }
            return sb.ToString().TrimEnd('\n');
        }

        static void ShowTree(StringBuilder sb, GameObject go, string path, int depth, HashSet<GameObject> consumed)
        {
            if (go == null || !go.activeInHierarchy) return;
            path = path.Length == 0 ? go.name : path + "/" + go.name;
            string content = consumed.Contains(go) ? null : Describe(go, consumed);
            if (content != null)
            {
                sb.Append(' ', depth * 2).Append(path).Append(' ').Append(content).Append('\n');
                path = "";
                depth++;
            }
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++) ShowTree(sb, t.GetChild(i).gameObject, path, depth, consumed);
        }

        static string TextOf(GameObject go)
        {
            var text = go.GetComponent<Text>();
            if (text != null) return text.text;
            var tmp = go.GetComponent<TextMeshPro>();
            return tmp != null ? tmp.text : null;
        }

        // What an object shows, or null for a plain container. Labels of buttons/toggles and the texts inside
        // input fields are folded into their owner's line.
        static string Describe(GameObject go, HashSet<GameObject> consumed)
        {
            var parts = new List<string>();
            var input = go.GetComponent<InputField>();
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
            if (input != null) parts.Add("input \"" + input.text + "\"");
            else
            {
                string text = TextOf(go);
                if (text != null) parts.Add("\"" + text + "\"");
            }
            if (button != null || toggle != null || input != null)
            {
                var labels = new List<string>();
                foreach (var child in Walk(go).Skip(1))
                {
                    if (child.GetComponent<Button>() != null || child.GetComponent<UnityEngine.UI.Toggle>() != null || child.GetComponent<InputField>() != null) continue;
                    string label = TextOf(child);
                    if (label == null) continue;
                    consumed.Add(child);
                    if (input == null && label.Length > 0) labels.Add("\"" + label + "\"");
                }
                parts.AddRange(labels);
            }
            if (button != null) parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
            if (toggle != null) parts.Add(toggle.isOn ? "[on]" : "[off]");
            var image = go.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f) parts.Add("fill " + F(image.fillAmount));
            var progress = go.GetComponent<ProgressBar>();
            if (progress != null && progress.Bar != null) parts.Add("bar " + F(progress.Bar.localScale.x));
            var orbsBar = go.GetComponent<OrbsBar>();
            if (orbsBar != null && orbsBar.ScaleBar != null) parts.Add("bar " + F(orbsBar.ScaleBar.transform.localScale.x));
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

        public static string Tap(string name)
        {
            var go = Find(name);
            if (go == null) return NoActive(name);
            var b = go.GetComponent<Button>();
            if (b == null) return name + " is not a button";
            if (!b.interactable) return name + " is not interactable";
            b.onClick.Invoke();
            return Done("");
        }

        public static string Type(string name, string text)
        {
            var go = Find(name);
            if (go == null) return NoActive(name);
            var f = go.GetComponent<InputField>();
            if (f == null) return name + " is not an input field";
            f.text = text;
            return Done("");
        }

        public static string Toggle(string name)
        {
            var go = Find(name);
            if (go == null) return NoActive(name);
            var t = go.GetComponent<UnityEngine.UI.Toggle>();
            if (t == null) return name + " is not a toggle";
            t.isOn = !t.isOn;
            return Done(name + (t.isOn ? " on" : " off"));
        }

        static Joystick JoystickOn(string name, out string error)
        {
            var go = Find(name);
            error = go == null ? NoActive(name) : null;
            if (go == null) return null;
            var j = go.GetComponentInChildren<Joystick>();
            if (j == null) error = name + " has no joystick";
            return j;
        }

        /// <summary>Presses the joystick at its center and drags to center + (x, y) * radius.</summary>
        public static string Stick(string name, float x, float y)
        {
            string error;
            var j = JoystickOn(name, out error);
            if (j == null) return error;
            Vector2 center = RectTransformUtility.WorldToScreenPoint(null, j.background.position);
            float radius = j.background.sizeDelta.x / 2f;
            var down = new PointerEventData(EventSystem.current) { position = center };
            j.OnPointerDown(down);
            var drag = new PointerEventData(EventSystem.current) { position = center + new Vector2(x, y) * radius, delta = new Vector2(x, y) * radius };
            j.OnDrag(drag);
            return Done("");
        }

        public static string Release(string name)
        {
            string error;
            var j = JoystickOn(name, out error);
            if (j == null) return error;
            j.OnPointerUp(new PointerEventData(EventSystem.current) { position = RectTransformUtility.WorldToScreenPoint(null, j.background.position) });
            return Done("");
        }

        public static string Drag(string name, float dx)
        {
            var go = Find(name);
            if (go == null) return NoActive(name);
            var handler = go.GetComponentsInChildren<MonoBehaviour>().OfType<IDragHandler>().FirstOrDefault();
            if (handler == null) return name + " has no drag handler";
            handler.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0f) });
            return Done("");
        }

        public static string Swipe(int page)
        {
            var scroll = UnityEngine.Object.FindObjectOfType<HorizontalScrollSnap>();
            if (scroll == null) return NoActive("HorizontalScrollSnap");
            scroll.GoToScreen(page);
            return Done("");
        }

        // ---- physics input ----

        static List<Player> Fighters()
        {
            var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            return gm != null && gm.Players != null ? gm.Players : new List<Player>();
        }

        static List<DestructibleEnvironment> Props()
        {
            return UnityEngine.Object.FindObjectsOfType<DestructibleEnvironment>().ToList();
        }

        static Rigidbody PlayerClub(out string error)
        {
            var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            error = null;
            if (gm == null || gm.CurrentPlayer == null || gm.CurrentPlayer.Club == null) error = "no player with a club";
            return error == null ? gm.CurrentPlayer.Club : null;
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

        /// <summary>The player's club strikes fighter n (from 1): the contact goes to both sides and the impulse is applied.</summary>
        public static string Hit(int n)
        {
            string error;
            var club = PlayerClub(out error);
            if (club == null) return error;
            var fighters = Fighters();
            if (n < 1 || n > fighters.Count || fighters[n - 1] == null || fighters[n - 1].Character == null) return "no fighter " + n;
            var target = fighters[n - 1].Character;
            var self = UnityEngine.Object.FindObjectOfType<GameManager>().CurrentPlayer.Character;
            Vector3 from = self != null ? self.transform.position : club.transform.position;
            Vector3 d = target.transform.position - from;
            d.y = 0f;
            Vector3 dir = d.sqrMagnitude > 1e-6f ? d.normalized : (self != null ? self.transform.forward : Vector3.forward);
            Vector3 point = target.transform.position;
            target.gameObject.SendMessage("OnCollisionEnter", Contact(club.GetComponent<Collider>(), club, point, dir));
            club.gameObject.SendMessage("OnCollisionEnter", Contact(target.GetComponent<Collider>(), target, point, -dir));
            target.AddForce(dir * 20f, ForceMode.Impulse);
            return Done("");
        }

        /// <summary>The player's club strikes prop n (from 1, in the order `show` lists them).</summary>
        public static string Smash(int n)
        {
            string error;
            var club = PlayerClub(out error);
            if (club == null) return error;
            var props = Props();
            if (n < 1 || n > props.Count) return "no prop " + n;
            var prop = props[n - 1];
            Vector3 d = prop.transform.position - club.transform.position;
            d.y = 0f;
            Vector3 dir = d.sqrMagnitude > 1e-6f ? d.normalized : Vector3.forward;
            prop.gameObject.SendMessage("OnCollisionEnter", Contact(club.GetComponent<Collider>(), club, prop.transform.position, dir));
            return Done("");
        }

        public static string Wait(float seconds)
        {
            PlayerLoop.Run(seconds);
            return "";
        }
    }
}
