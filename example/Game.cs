/*
 * Runs the game without a window, as a text interface. The constructor sets the edition and data
 * folder from the arguments, registers assets and scenes, and runs frames until the splash scene
 * is left. Run then takes one command per call, applies it to the current UI, runs frames until
 * the printed screen stops changing, and returns that screen. Body walks the active scene, prints
 * texts and controls, and rebuilds the numbered list that Find and Click act on. Sounds and log
 * lines are collected each frame and printed with the next screen. Assets fills the blank assets
 * and registers them under the paths scenes load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The engine's part: sets the edition, registers assets and scenes, runs frames, takes commands, prints the screen.</summary>
    public class Game
    {
        /// <summary>
        /// Controls in print order: element n is numbered[n - 1]. It is cleared and refilled by
        /// every Body call.
        /// </summary>
        readonly List<Component> numbered = new List<Component>();
        /// <summary>
        /// Error, sound and log lines waiting for the next Screen, which prints and clears them.
        /// </summary>
        readonly List<string> pending = new List<string>();
        /// <summary>
        /// The object last sent a pointer-enter, so the next hover or leave can send it the
        /// matching exit.
        /// </summary>
        GameObject hovered;
        /// <summary>
        /// The splash screen captured right after it loads. It is prepended to the first Screen and
        /// then emptied.
        /// </summary>
        string intro = "";

        public Game(string[] args)
        {
            // The invariant culture makes float.Parse and the "0.#" formats use '.', so "wait 1.5"
            // and the printed values read the same everywhere.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            bool murk = args.Contains("--murk");
            int d = Array.IndexOf(args, "--data");
            StandIn.Reset();
            Application.productName = murk ? "Battle for Murk" : "EvlaLor";
            SystemInfo.deviceType = args.Contains("--handheld") ? DeviceType.Handheld : DeviceType.Desktop;
            // "--data DIR" sets the data folder only when a value follows the flag. Otherwise the
            // folder is a per-edition one under the user profile, with "murk" or not chosen by the
            // --murk flag.
            Application.persistentDataPath = d >= 0 && d + 1 < args.Length ? args[d + 1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".evlalor", murk ? "murk" : "evlalor");
            Directory.CreateDirectory(Application.persistentDataPath);
            // Assets goes first so its clip and sprite arrays are filled before any scene builder
            // reads them. Every scene must be registered before Splash is loaded.
            Assets.Register();
            MenuScenes.Register();
            StoryScenes.Register();
            BattleScene.Register();
            SceneManager.LoadScene("Splash");
            // One frame builds the splash scene, and its screen is kept before the splash moves
            // on.
            Frame();
            intro = Body();
            // At 60 frames per second, as "wait" counts them, this allows up to a minute for the
            // splash to hand over to another scene.
            for (int i = 0; i < 3600 && SceneManager.GetActiveScene().name == "Splash"; i++) Frame();
            Settle();
        }

        public string Run(string command)
        {
            // The text splits at the first space only, so "set Music volume 0.5" gives the verb
            // "set" and the argument "Music volume 0.5". Only the verb is lower-cased.
            string[] parts = command.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            // A failing command does not stop the session: its message becomes an "error:" line,
            // and a reflection call's wrapped exception is unwrapped to the inner one. The screen
            // still settles and is returned.
            try { Do(parts[0].ToLowerInvariant(), arg); }
            catch (Exception e) { pending.Add("error: " + command + ": " + (e.InnerException ?? e).Message); }
            Settle();
            return Screen();
        }

        void Do(string verb, string arg)
        {
            switch (verb)
            {
                // An empty command does nothing here but still lets the screen settle.
                case "": break;
                case "click": Click(Find(arg)); break;
                // Exits the previously hovered object first, then sends enter events to the
                // nearest pointer handlers and OnMouseEnter to the new object.
                case "hover":
                    Leave();
                    hovered = Find(arg).gameObject;
                    foreach (var h in Handlers<IPointerEnterHandler>(hovered)) h.OnPointerEnter(new PointerEventData(EventSystem.current));
                    Message(hovered, "OnMouseEnter");
                    break;
                case "leave": Leave(); break;
                // Key names are matched without regard to case, so "key escape" names
                // KeyCode.Escape.
                case "key": StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                case "type":
                    // Typing goes to the first input field of the screen.
                    var field = numbered.OfType<InputField>().FirstOrDefault() ?? throw new Exception("no input field");
                    field.text = arg;
                    break;
                case "set": Set(arg); break;
                // Each scroll command sends the same step of -1; the argument is ignored.
                case "scroll": StandIn.SetScroll(-1); break;
                // Seconds become frames at 60 per second: "wait 0.5" runs 30 frames. A negative
                // value runs none.
                case "wait": for (int i = (int)(float.Parse(arg) * 60); i > 0; i--) Frame(); break;
                case "quit": Quit(); break;
                default: throw new Exception("unknown command");
            }
        }

        /// <summary>A numbered element by its number or label (exact label first, else a label containing it; interactable first).</summary>
        Component Find(string arg)
        {
            // Body rebuilds the numbered list first, so numbers and labels match the screen as it
            // would print now.
            Body();
            if (int.TryParse(arg, out int n))
                return n >= 1 && n <= numbered.Count ? numbered[n - 1] : throw new Exception("no element " + n);
            var found = numbered.Where(c => Label(c).Equals(arg, StringComparison.OrdinalIgnoreCase)).ToList();
            // With no exact match, any label containing the text matches, so "opt" finds
            // "Options".
            if (found.Count == 0) found = numbered.Where(c => Label(c).IndexOf(arg, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            // Among the matches, the first one that is not a disabled Selectable wins; otherwise
            // the first match, so acting on it can still fail.
            return found.FirstOrDefault(c => !(c is Selectable s) || Interactable(s)) ?? found.FirstOrDefault()
                ?? throw new Exception("nothing labelled " + arg);
        }

        void Click(Component c)
        {
            // Checked before any dispatch, so a disabled button or toggle is never invoked.
            if (c is Selectable s && !Interactable(s)) throw new Exception("not interactable");
            // Dispatch order: button click, toggle flip, pointer-click handler, and finally a
            // reflected OnMouseDown.
            if (c is Button b) b.onClick.Invoke();
            else if (c is Toggle t) t.isOn = !t.isOn;
            else if (c is IPointerClickHandler p) p.OnPointerClick(new PointerEventData(EventSystem.current));
            else
                (MouseDown(c) ?? throw new Exception("not clickable")).Invoke(c, null);
        }

        void Leave()
        {
            if (hovered != null)
            {
                foreach (var h in Handlers<IPointerExitHandler>(hovered)) h.OnPointerExit(new PointerEventData(EventSystem.current));
                Message(hovered, "OnMouseExit");
            }
            hovered = null;
        }

        /// <summary>Sends a world object's mouse message (OnMouseEnter, OnMouseExit) to its components, as the engine does.</summary>
        static void Message(GameObject go, string name)
        {
            // Only parameterless methods of that name are called; components without one are
            // skipped.
            foreach (var m in go.GetComponents<MonoBehaviour>())
                m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(m, null);
        }

        /// <summary>The handlers on the nearest object up the hierarchy that has any, as the event system sends them.</summary>
        static List<T> Handlers<T>(GameObject go)
        {
            // Climbs from the object to its parents and stops at the first one with any matching
            // component. When none has one, the list is empty.
            for (var t = go.transform; t != null; t = t.parent)
            {
                var found = t.GetComponents<MonoBehaviour>().OfType<T>().ToList();
                if (found.Count > 0) return found;
            }
            return new List<T>();
        }

        void Set(string arg)
        {
            // Splitting at the last space lets the label contain spaces: "set Music volume 0.8"
            // finds "Music volume" and sets 0.8. The value itself therefore cannot contain a
            // space.
            int cut = arg.LastIndexOf(' ');
            if (cut < 0) throw new Exception("set N VALUE");
            var c = Find(arg.Substring(0, cut).Trim());
            string v = arg.Substring(cut + 1);
            // Any value other than "on", "1" or "true" turns a toggle off.
            if (c is Toggle t) t.isOn = v == "on" || v == "1" || v == "true";
            else if (c is Slider s) s.value = float.Parse(v);
            else if (c is Dropdown d) d.value = int.Parse(v);
            else if (c is InputField f) f.text = v;
            else throw new Exception("not a control");
        }

        void Quit()
        {
            Application.Quit();
            // Gives the engine up to 3600 frames to report the quit.
            for (int i = 0; i < 3600 && !StandIn.HasQuit; i++) Frame();
        }

        void Frame()
        {
            StandIn.Frame();
            Collect();
        }

        /// <summary>Keeps the sounds and log lines since the last call for the next screen.</summary>
        void Collect()
        {
            // Drains what the engine produced during the frame, so nothing is lost between
            // screens.
            foreach (var s in StandIn.TakeSounds()) pending.Add("sound: " + s);
            pending.AddRange(StandIn.TakeLog());
        }

        /// <summary>Runs frames until the screen has not changed for 60 frames, at most 3600.</summary>
        void Settle()
        {
            string last = null;
            // "same" counts consecutive unchanged screens. The loop stops after 60 of them, after
            // 3600 frames or on quit. Each Body call also refreshes the numbered list, so it ends
            // matching the last frame.
            for (int i = 0, same = 0; i < 3600 && same < 60 && !StandIn.HasQuit; i++)
            {
                Frame();
                string now = Body();
                same = now == last ? same + 1 : 0;
                last = now;
            }
        }

        /// <summary>The screen as printed now, with the sounds and log lines since the last one.</summary>
        public string Screen()
        {
            // Only the first screen carries the splash text.
            var sb = new StringBuilder(intro + Body());
            intro = "";
            // Collects once more, so output from the last frame is printed too.
            Collect();
            foreach (var line in pending) sb.AppendLine(line);
            pending.Clear();
            return sb.ToString();
        }

        string Body()
        {
            // Numbering starts from 1 on every print.
            numbered.Clear();
            var sb = new StringBuilder();
            sb.AppendLine(StandIn.HasQuit ? "(quit)" : "== " + SceneManager.GetActiveScene().name);
            if (!StandIn.HasQuit)
                foreach (var root in StandIn.RootObjects()) Walk(root.transform, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Matches rich-text tags: '&lt;' or '&lt;/' followed by a letter or '#'. So
        /// "&lt;b&gt;Attack&lt;/b&gt;" strips to "Attack", while "a &lt; b" is left alone.
        /// </summary>
        static readonly Regex Tags = new Regex("</?[a-zA-Z#][^<>]*>");

        static string Strip(string s) => Tags.Replace(s ?? "", "").Trim();

        void Walk(Transform t, StringBuilder sb)
        {
            // A hidden object is skipped together with its whole subtree. That is why Shown only
            // needs the object's own active flag.
            if (!Shown(t)) return;
            var go = t.gameObject;

            Component control = go.GetComponent<Selectable>();
            // Without a Selectable, the first enabled behaviour that handles pointer enter or
            // click, or has OnMouseDown, makes the object a control.
            if (control == null) control = go.GetComponents<MonoBehaviour>().FirstOrDefault(m => m != null && m.enabled && (m is IPointerEnterHandler || m is IPointerClickHandler || MouseDown(m) != null));
            if (control != null)
            {
                numbered.Add(control);
                // A disabled Selectable still takes a number, so the next control skips one: if
                // the third is disabled, the following prints as [4].
                string mark = control is Selectable s && !Interactable(s) ? "[-]" : "[" + numbered.Count + "]";
                sb.AppendLine(mark + " " + Label(control) + Value(control));
                // A Selectable's texts are already in its label, so its children are not walked.
                // Other controls, such as units, are.
                if (control is Selectable) return;
            }
            else
            {
                string text = TextOf(go);
                if (text.Length > 0) sb.AppendLine(text);
            }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), sb);
        }

        static readonly Dictionary<Type, MethodInfo> mouseDown = new Dictionary<Type, MethodInfo>();

        static MethodInfo MouseDown(Component c)
        {
            var t = c.GetType();
            // Results are cached per type, including types without the method, which are stored as
            // null.
            if (!mouseDown.TryGetValue(t, out var m))
                mouseDown[t] = m = t.GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        static string TextOf(GameObject go)
        {
            var text = go.GetComponent<Text>();
            // A Text component takes precedence over a TextMeshPro one on the same object; a
            // disabled one counts as no text.
            if (text != null && text.enabled) return Strip(text.text);
            var tmp = go.GetComponent<TMPro.TextMeshProUGUI>();
            return tmp != null && tmp.enabled ? Strip(tmp.text) : "";
        }

        static bool Interactable(Selectable s)
        {
            if (!s.interactable) return false;
            // A CanvasGroup on the control or any parent with interactable off disables it too.
            for (var t = s.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>A control's label: the visible texts inside it, else a world object's name and position.</summary>
        static string Label(Component c)
        {
            // UI objects are labelled by their visible texts, joined with " | ", or by their name
            // when they have none.
            if (c is Selectable || c.GetComponent<RectTransform>() != null)
            {
                var texts = new List<string>();
                Texts(c.transform, texts);
                // The dropdown's caption is taken out of the label because Value prints the
                // selection after it.
                if (c is Dropdown dd && dd.captionText != null) texts.Remove(Strip(dd.captionText.text));
                return texts.Count > 0 ? string.Join(" | ", texts) : c.name;
            }
            var p = c.transform.position;
            // Any component type with a public HitPoints field gets its hit points appended. A
            // unit at (3, 2) with 2 hit points prints "… at (3, 2) hp 2".
            var hpField = c.GetType().GetField("HitPoints");
            string hp = hpField != null ? " hp " + hpField.GetValue(c) : "";
            return c.name + " at (" + p.x.ToString("0.#") + ", " + p.y.ToString("0.#") + ")" + hp;
        }

        /// <summary>Active and not faded out by its own canvas group.</summary>
        static bool Shown(Transform t)
        {
            var g = t.GetComponent<CanvasGroup>();
            return t.gameObject.activeSelf && (g == null || g.alpha > 0);
        }

        static void Texts(Transform t, List<string> into)
        {
            if (!Shown(t)) return;
            string s = TextOf(t.gameObject);
            if (s.Length > 0) into.Add(s);
            // Collects texts depth first, in child order.
            for (int i = 0; i < t.childCount; i++) Texts(t.GetChild(i), into);
        }

        static string Value(Component c)
        {
            if (c is Toggle t) return ": " + (t.isOn ? "on" : "off");
            if (c is Slider s) return ": " + s.value.ToString("0.##");
            if (c is Dropdown d)
                return ": " + (d.value < d.options.Count ? d.options[d.value].text : "") + " (" + string.Join(", ", d.options.Select((o, i) => i + " " + o.text)) + ")";
            if (c is InputField f) return ": " + f.text;
            return "";
        }
    }

    /// <summary>Blank placeholder assets, named as the code looks them up.</summary>
    public static class Assets
    {
        /// <summary>
        /// Filled by Register; the menu's persistent object copies them into its sound controller.
        /// </summary>
        public static AudioClip Click, MainSong;
        public static AudioClip[] Ost, Sounds;
        public static Sprite[] Icons, Items;

        /// <summary>
        /// Named before the achievement icons in Icons.
        /// </summary>
        static readonly string[] Stats = { "money", "skill", "life", "time", "wounded", "glory" };

        public static void Register()
        {
            foreach (var p in new[] { "CrimsonText-Regular SDF", "LiberationSans SDF", "OpenDyslexic-Regular SDF", "CRIMSONTEXT-REGULAR-MURK SDF" })
            {
                // Each font asset is given point size and line height metrics.
                var f = new TMPro.TMP_FontAsset { name = p };
                f.fontInfo.PointSize = 90;
                f.fontInfo.LineHeight = 110;
                StandIn.RegisterAsset("Fonts/" + p, f);
            }
            foreach (var p in new[] { "CrimsonText-Regular", "CrimsonText-Bold", "CrimsonText-Semibold", "OpenDyslexic-Regular", "CRIMSONTEXT-REGULAR-MURK" })
                StandIn.RegisterAsset("Fonts/" + p, new Font { name = p });
            StandIn.RegisterAsset("Fonts & Materials/LiberationSans SDF - Drop Shadow", new Material { name = "LiberationSans SDF - Drop Shadow" });
            for (int i = 1; i <= 4; i++) StandIn.RegisterAsset("Sprites/notes/" + i, Sprite("note " + i));

            // The three built-in names are always included. The sorted set drops repeated names
            // and keeps the order alphabetical, so Sounds is sorted by name.
            var sounds = new SortedSet<string> { "Victory", "Defeat", "RockFall" };
            var items = new SortedSet<string>();
            foreach (var file in StoryFiles())
                Scan(JsonDocument.Parse(File.ReadAllText(file)).RootElement, null, sounds, items);

            Click = Clip("Button Click", 0.2f);
            MainSong = Clip("Main Theme", 120);
            Ost = Enumerable.Range(1, 3).Select(i => Clip("OST " + i, 90)).ToArray();
            Sounds = sounds.Select(s => Clip(s, 1)).ToArray();
            // Sprites named by the stats, then by each Achievement field's name in lower case.
            // Extras finds them again by upper-casing the sprite name, so it matches only fields
            // whose names are all upper case.
            Icons = Stats.Concat(typeof(EvlaLor.Achievement).GetFields().Select(f => f.Name.ToLowerInvariant())).Select(Sprite).ToArray();
            Items = items.Select(i => Sprite("item_" + i)).ToArray();
            // Every icon and item sprite can be loaded as "Sprites/" plus its name.
            foreach (var s in Icons.Concat(Items)) StandIn.RegisterAsset("Sprites/" + s.name, s);
        }

        /// <summary>Sound names from the story's tags ("sfx:NAME") and item names from every "items" list.</summary>
        static void Scan(JsonElement e, string key, SortedSet<string> sounds, SortedSet<string> items)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    foreach (var p in e.EnumerateObject()) Scan(p.Value, p.Name, sounds, items);
                    break;
                case JsonValueKind.Array:
                    foreach (var x in e.EnumerateArray())
                        if (key == "items" && x.ValueKind == JsonValueKind.String) items.Add(x.GetString());
                        else Scan(x, key, sounds, items);
                    break;
                case JsonValueKind.String:
                    // The text after the first '#' is split on ':', and the second piece, trimmed,
                    // is a sound: "text #sfx: RockFall" adds "RockFall".
                    string[] parts = e.GetString().Split('#');
                    if (parts.Length > 1 && parts[1].Split(':') is var tag && tag.Length > 1) sounds.Add(tag[1].Trim());
                    break;
            }
        }

        /// <summary>The stories' files in the output folder Ink/.</summary>
        public static string[] StoryFiles() => Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Ink"), "*.json");

        /// <summary>
        /// A new, unregistered sprite on every call.
        /// </summary>
        public static Sprite Sprite(string name) => new Sprite { name = name };

        static AudioClip Clip(string name, float length)
        {
            // Mono clips at 44100 samples per second: 0.2 seconds is 8820 samples.
            var c = AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
            StandIn.RegisterAsset("Audio/" + name, c);
            return c;
        }

        /// <summary>
        /// A one-by-one texture, used for the cursors.
        /// </summary>
        public static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };
    }
}
