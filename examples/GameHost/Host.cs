// Host example: plays the part of the Unity engine host for the game scripts (a plain stand-in).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// The typed commands, between frames: type NAME TEXT, click NAME, rclick NAME, key KEYCODE,
    /// wait SECONDS, load SCENE, show, quit. NAME is a GameObject's name (or a path "a/b"); the first
    /// active match is used.
    /// </summary>
    public static class Host
    {
        public const float FrameSeconds = 0.02f;

        // Runs one command; returns what it prints.
        public static List<string> Run(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            var verb = parts[0].ToLowerInvariant();
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "": return new List<string>();
                case "show": return Show();
                case "quit": Application.Quit(); break;
                case "load": SceneManager.LoadScene(rest); break;
                case "wait": Frames(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "key":
                    if (!Enum.TryParse(rest, true, out KeyCode key)) return Say("no key " + rest);
                    Input.Press(key);
                    break;
                case "type":
                    var args = rest.Split(new[] { ' ' }, 2);
                    var field = Find(args[0])?.GetComponent<InputField>();
                    if (field == null) return Say("no input field " + args[0]);
                    Type(field, args.Length > 1 ? args[1] : "");
                    break;
                case "click":
                case "rclick":
                    var go = Find(rest);
                    if (go == null) return Say("no object " + rest);
                    Click(go, verb == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
                    break;
                default: return Say("commands: type NAME TEXT, click NAME, rclick NAME, key KEYCODE, wait SECONDS, load SCENE, show, quit");
            }
            return new List<string>();
        }

        static List<string> Say(string line) => new List<string> { line };

        public static GameObject Find(string name) => GameObject.Find(name);

        public static void Type(InputField field, string text)
        {
            field.Select();
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        // Like a mouse click: the button is pressed (Input sees it in the frame run here), then each
        // pointer event goes to the first object from go upwards that handles it; a Collider2D gets
        // OnMouseDown.
        public static void Click(GameObject go, PointerEventData.InputButton button)
        {
            Input.Press(KeyCode.Mouse0 + (int)button);
            Engine.Frame(FrameSeconds);
            if (go == null) return;
            var data = new PointerEventData(EventSystem.current) { button = button, pointerEnter = go };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (go.GetComponent<Collider2D>() != null) go.SendMessage("OnMouseDown");
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        static void Send<T>(GameObject go, Action<T> call)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                    try { call(h); }
                    catch (Exception e) { UnityEngine.Debug.LogException(e); }
                return;
            }
        }

        // One line per active non-empty Text and per InputField ("name: text"; a name shared by
        // several active objects gets its parent's name before it), then the clickable buttons.
        public static List<string> Show()
        {
            var lines = new List<string>();
            var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
            var all = roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();
            var names = all.GroupBy(g => g.name).ToDictionary(g => g.Key, g => g.Count());
            string Label(GameObject g) => names[g.name] > 1 && g.transform.parent != null ? g.transform.parent.name + "/" + g.name : g.name;
            foreach (var g in all)
            {
                var text = g.GetComponent<Text>();
                if (text != null && text.enabled && text.text != "") lines.Add(Label(g) + ": " + OneLine(text.text));
                var field = g.GetComponent<InputField>();
                if (field != null) lines.Add(Label(g) + " [input]: " + OneLine(field.text));
            }
            var clickable = all.Where(g => g.GetComponents<Selectable>().Any(x => x.interactable && x.enabled && !(x is InputField))).Select(Label).ToList();
            if (clickable.Count > 0) lines.Add("buttons: " + string.Join(", ", clickable));
            return lines;
        }

        static string OneLine(string s) => s.Replace("\r", "").Replace("\n", " / ");

        // Game time: frames of FrameSeconds, as fast as they run.
        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameSeconds) Engine.Frame(FrameSeconds);
        }

        // Runs frames (game time FrameSeconds each, a pause for the HTTP answers) until done() or
        // realSeconds have passed; returns done().
        public static bool Until(Func<bool> done, float realSeconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < realSeconds)
            {
                Engine.Frame(FrameSeconds);
                Thread.Sleep(1);
            }
            return done();
        }
    }
}
