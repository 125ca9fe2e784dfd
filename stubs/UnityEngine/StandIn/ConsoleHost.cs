// Headless Unity engine stand-in: the console, standing in for screen and touch. It reads commands and prints
// what the player would see; after each command it prints the texts that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public sealed class ConsoleHost
    {
        public const string Help =
            "commands: show [FILTER] | click NAME | press NAME | release [NAME] | drag NAME DX DY | type NAME TEXT |\n" +
            "          key KEYCODE | wait SECONDS | sleep SECONDS (real time) | orient portrait|landscape | help | quit\n" +
            "NAME is an object's path as 'show' prints it, a unique object name, or the end of a path.";

        readonly TextWriter m_Out;

        public ConsoleHost(TextWriter output) { m_Out = output; }

        /// <summary>Reads commands until 'quit', the end of input, or the program quitting.</summary>
        public void Run(TextReader input)
        {
            string line;
            while (!Runtime.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (!Execute(line)) break;
            }
        }

        /// <summary>Runs one command; false when the console should stop.</summary>
        public bool Execute(string line)
        {
            string[] words = Split(line);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            Dictionary<string, string> before = Texts();
            string cmd = words[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "help": m_Out.WriteLine(Help); return true;
                    case "show": m_Out.Write(Show(words.Length > 1 ? words[1] : null)); return true;
                    case "quit":
                    case "exit":
                        Application.Quit();
                        return false;
                    case "wait":
                        Runtime.Run(Math.Max(0f, Number(words, 1)));
                        break;
                    case "sleep":
                        {
                            // Frames at the wall clock's pace, for code that times a hold with DateTime or a Stopwatch
                            DateTime end = DateTime.UtcNow.AddSeconds(Math.Max(0f, Number(words, 1)));
                            do
                            {
                                Runtime.Step();
                                System.Threading.Thread.Sleep((int)(Runtime.FrameTime * 1000f));
                            } while (DateTime.UtcNow < end && !Runtime.QuitRequested);
                            break;
                        }
                    case "key":
                        {
                            KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), Word(words, 1), true);
                            Input.Queue(() => Input.PressKey(k));
                            Runtime.Step();
                            Input.Queue(() => Input.ReleaseKey(k));
                            Runtime.Step();
                            break;
                        }
                    case "click":
                        {
                            GameObject go = Find(Word(words, 1));
                            if (go == null) return true;
                            Pointer.Press(go);
                            Runtime.Step();
                            Pointer.Release(go);
                            Runtime.Step();
                            break;
                        }
                    case "press":
                        {
                            GameObject go = Find(Word(words, 1));
                            if (go == null) return true;
                            Pointer.Press(go);
                            Runtime.Step();
                            break;
                        }
                    case "release":
                        {
                            GameObject go = null;
                            if (words.Length > 1 && (go = Find(words[1])) == null) return true;
                            Pointer.Release(go);
                            Runtime.Step();
                            break;
                        }
                    case "drag":
                        {
                            GameObject go = Find(Word(words, 1));
                            if (go == null) return true;
                            float dx = Number(words, 2), dy = Number(words, 3);
                            bool held = Pointer.Held && Pointer.Target == go;
                            if (!held)
                            {
                                Pointer.Press(go);
                                Runtime.Step();
                            }
                            const int steps = 5;
                            for (int i = 0; i < steps; i++)
                            {
                                Pointer.Move(dx / steps, dy / steps);
                                Runtime.Step();
                            }
                            if (!held)
                            {
                                Pointer.Release(null);
                                Runtime.Step();
                            }
                            break;
                        }
                    case "type":
                        {
                            GameObject go = Find(Word(words, 1));
                            if (go == null) return true;
                            string text = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
                            Type(go, text);
                            Runtime.Step();
                            break;
                        }
                    case "orient":
                        {
                            bool landscape = Word(words, 1).StartsWith("l", StringComparison.OrdinalIgnoreCase);
                            Input.Queue(() =>
                            {
                                Input.deviceOrientation = landscape ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
                                Screen.orientation = landscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
                            });
                            Runtime.Run(0.5f);
                            break;
                        }
                    default:
                        m_Out.WriteLine("unknown command '" + words[0] + "'; " + Help);
                        return true;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                m_Out.WriteLine("bad command: " + ex.Message);
                return true;
            }
            PrintChanges(before, Texts());
            return !Runtime.QuitRequested;
        }

        static string[] Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line ?? "")
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (sb.Length > 0 || any) words.Add(sb.ToString());
                    sb.Clear();
                    any = false;
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0 || any) words.Add(sb.ToString());
            return words.ToArray();
        }

        static string Word(string[] words, int i)
        {
            if (i >= words.Length) throw new ArgumentException("missing argument");
            return words[i];
        }

        static float Number(string[] words, int i)
        {
            return float.Parse(Word(words, i), CultureInfo.InvariantCulture);
        }

        void Type(GameObject go, string text)
        {
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                field.OnSelect(null);
                field.text = text;
                field.OnDeselect(null);
                return;
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                slider.value = float.Parse(text, CultureInfo.InvariantCulture);
                return;
            }
            m_Out.WriteLine("'" + Path(go) + "' takes no text");
        }

        // Names and paths

        static IEnumerable<KeyValuePair<string, GameObject>> Active()
        {
            foreach (GameObject root in SceneRegistry.Roots())
                if (Shown(root))
                    foreach (KeyValuePair<string, GameObject> p in Walk(root, Segment(root)))
                        yield return p;
        }

        static IEnumerable<KeyValuePair<string, GameObject>> Walk(GameObject go, string path)
        {
            yield return new KeyValuePair<string, GameObject>(path, go);
            foreach (Transform c in go.transform)
                if (Shown(c.gameObject))
                    foreach (KeyValuePair<string, GameObject> p in Walk(c.gameObject, path + "/" + Segment(c.gameObject)))
                        yield return p;
        }

        /// <summary>Active and not under a disabled Canvas (a disabled Canvas draws nothing and takes no clicks).</summary>
        static bool Shown(GameObject go)
        {
            Canvas canvas = go.GetComponent<Canvas>();
            return go.activeInHierarchy && (canvas == null || canvas.enabled);
        }

        static string Segment(GameObject go)
        {
            Transform p = go.transform.parent;
            IEnumerable<GameObject> siblings;
            if (p != null)
            {
                List<GameObject> list = new List<GameObject>();
                foreach (Transform c in p) if (c.gameObject.activeInHierarchy) list.Add(c.gameObject);
                siblings = list;
            }
            else siblings = SceneRegistry.Roots();
            int index = 0, count = 0;
            foreach (GameObject s in siblings)
            {
                if (s.name != go.name || !s.activeInHierarchy) continue;
                count++;
                if (s == go) index = count;
            }
            return count > 1 ? go.name + "#" + index : go.name;
        }

        public static string Path(GameObject go)
        {
            string path = Segment(go);
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = Segment(t.gameObject) + "/" + path;
            return path;
        }

        /// <summary>An active object by path, unique name, or unique end of a path; null (and a message) otherwise.</summary>
        public GameObject Find(string name)
        {
            string error;
            GameObject go = Resolve(name, out error);
            if (go == null) m_Out.WriteLine(error);
            return go;
        }

        public static GameObject Resolve(string name, out string error)
        {
            error = null;
            List<KeyValuePair<string, GameObject>> all = new List<KeyValuePair<string, GameObject>>(Active());
            foreach (KeyValuePair<string, GameObject> p in all)
                if (p.Key == name) return p.Value;
            List<KeyValuePair<string, GameObject>> matches = all.FindAll(p => p.Value.name == name);
            if (matches.Count == 0) matches = all.FindAll(p => p.Key.EndsWith("/" + name));
            if (matches.Count == 1) return matches[0].Value;
            if (matches.Count == 0) error = "no active object '" + name + "'";
            else
            {
                StringBuilder sb = new StringBuilder("'" + name + "' is ambiguous:");
                foreach (KeyValuePair<string, GameObject> p in matches) sb.Append("\n  ").Append(p.Key);
                error = sb.ToString();
            }
            return null;
        }

        // Screen

        static string Quote(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }

        /// <summary>Visible texts of the active objects, by path.</summary>
        public static Dictionary<string, string> Texts()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (KeyValuePair<string, GameObject> p in Active())
            {
                string text = VisibleText(p.Value);
                if (text != null) texts[p.Key] = text;
                InputField f = p.Value.GetComponent<InputField>();
                if (f != null) texts[p.Key] = f.text;
            }
            return texts;
        }

        void PrintChanges(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            foreach (KeyValuePair<string, string> p in after)
            {
                string old;
                if (!before.TryGetValue(p.Key, out old) || old != p.Value) m_Out.WriteLine("  " + p.Key + " = " + Quote(p.Value));
            }
            foreach (KeyValuePair<string, string> p in before)
                if (!after.ContainsKey(p.Key)) m_Out.WriteLine("  " + p.Key + " (gone)");
        }

        /// <summary>A sprite's name, or the size of a downloaded one that has none.</summary>
        static string SpriteName(Sprite s)
        {
            return s.name.Length > 0 ? s.name : (int)s.rect.width + "x" + (int)s.rect.height;
        }

        /// <summary>The text a Text or TextMesh on the object shows, or null when there is none or it can't be seen.</summary>
        static string VisibleText(GameObject go)
        {
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled && t.text.Length > 0 && t.color.a > 0f && t.canvasRenderer.GetAlpha() > 0f && !TurnedAway(go, t.material)) return t.text;
            TextMesh tm = go.GetComponent<TextMesh>();
            MeshRenderer mr = go.GetComponent<MeshRenderer>();
            if (tm != null && (mr == null || mr.enabled) && tm.text.Length > 0 && tm.color.a > 0f && (mr == null || !TurnedAway(go, mr.sharedMaterial))) return tm.text;
            return null;
        }

        /// <summary>
        /// A face whose material culls back faces (_Cull = CullMode.Back, as on a 3-D card or drum) can't be seen
        /// from behind: its front, the side its forward axis points away from, is turned away from the main camera.
        /// </summary>
        static bool TurnedAway(GameObject go, Material material)
        {
            Camera cam = Camera.main;
            if (material == null || cam == null || material.GetInt("_Cull") != (int)Rendering.CullMode.Back) return false;
            Vector3 view = cam.orthographic ? cam.transform.forward : go.transform.position - cam.transform.position;
            return Vector3.Dot(go.transform.forward, view) < 0f;
        }

        /// <summary>What 'show' prints: texts, buttons, inputs, toggles, sliders and named sprites, by path.</summary>
        public static string Show(string filter)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, GameObject> p in Active())
            {
                GameObject go = p.Value;
                List<string> parts = new List<string>();
                string text = VisibleText(go);
                if (text != null) parts.Add(Quote(text));
                Button b = go.GetComponent<Button>();
                Graphic face = go.GetComponent<Graphic>();
                if (b != null && b.enabled && (face == null || face.enabled)) parts.Add(b.interactable ? "[button]" : "[button, disabled]");
                InputField f = go.GetComponent<InputField>();
                if (f != null) parts.Add("[input " + Quote(f.text) + "]");
                Toggle tg = go.GetComponent<Toggle>();
                if (tg != null) parts.Add(tg.isOn ? "[toggle on]" : "[toggle off]");
                Slider s = go.GetComponent<Slider>();
                if (s != null) parts.Add("[slider " + s.value.ToString("0.###", CultureInfo.InvariantCulture) + "]");
                Image img = go.GetComponent<Image>();
                // The sprite drawn: overrideSprite when one is set, else sprite; one faded out (alpha 0) is not seen
                if (img != null && img.enabled && img.color.a > 0f && img.overrideSprite != null && !TurnedAway(go, img.material)) parts.Add("[image " + SpriteName(img.overrideSprite) + "]");
                RawImage raw = go.GetComponent<RawImage>();
                if (raw != null && raw.enabled && raw.texture != null) parts.Add("[rawimage " + (raw.texture.name.Length > 0 ? raw.texture.name : raw.texture.width + "x" + raw.texture.height) + "]");
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                // A sprite faded out (alpha 0) is not seen
                if (sr != null && sr.enabled && sr.sprite != null && sr.color.a > 0f && !TurnedAway(go, sr.sharedMaterial)) parts.Add("[sprite " + SpriteName(sr.sprite) + "]");
                if (parts.Count == 0) continue;
                string line = p.Key + " " + string.Join(" ", parts);
                if (filter == null || line.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0) sb.AppendLine(line);
            }
            return sb.ToString();
        }
    }
}
