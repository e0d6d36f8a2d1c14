// The user's input commands: frames, mouse, inputs held, pointer events on UI objects, toggles and
// sliders, the screen printed as text, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CompleteProject;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Turns each text line into an action on the running scene: the first word picks a command,
    /// the full remainder serves names, and its space-split words serve numbers. Commands that
    /// change input or UI advance time through Host.Step at a fixed frame length, and press, axis,
    /// drag, click, enter, exit and set end on an extra frame so the game sees the result. UI
    /// commands look up active live objects by name and call their Unity handlers directly. State
    /// and Look read the scene back as text, and State empties Host.OneShots, so each one-shot
    /// sound is reported once.
    /// </summary>
    public static class Script
    {
        /// <summary>
        /// One simulated frame; "seconds" divides by it and rounds, so 0.5 seconds becomes 15
        /// frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        public static void Execute(string line, TextWriter output)
        {
            line = line.Trim();
            // Blank lines and lines beginning with # are skipped, so scripts can hold comments.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            // Arguments are read as words[0], words[1] and so on, so a line with too few of them
            // throws from the array index before anything runs.
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "frames":
                    Frames(int.Parse(words[0]));
                    break;
                case "seconds":
                    // A duration is turned into whole frames, e.g. "seconds 0.1" gives 0.1 × 30 ≈
                    // 3 frames.
                    Frames(Mathf.RoundToInt(Number(words[0]) / FrameTime));
                    break;
                case "aim":
                    Aim(Number(words[0]), Number(words[1]));
                    break;
                case "mouse":
                    Host.SetMouse(new Vector3(Number(words[0]), Number(words[1]), 0f));
                    break;
                case "press":
                    // Held for one frame, then let go for one.
                    Hold(1, frame => Host.Press(words));
                    break;
                case "axis":
                    // Held for FRAMES frames (one by default), then let go for one.
                    Hold(words.Length > 2 ? int.Parse(words[2]) : 1, frame => Host.SetAxis(words[0], Number(words[1])));
                    break;
                case "drag":
                    // Camera_Rotation held while the mouse moves by (DX, DY) over FRAMES frames.
                    Vector3 from = Input.mousePosition;
                    Vector3 by = new Vector3(Number(words[0]), Number(words[1]), 0f);
                    int count = words.Length > 2 ? int.Parse(words[2]) : 1;
                    Hold(count, frame =>
                    {
                        Host.Press(GlobalConst.Camera_Rotation);
                        // Frame i puts the mouse at (i+1)/count of the way, so with count 3 it
                        // sits at 1/3, 2/3 and finally the full offset.
                        Host.SetMouse(from + by * ((frame + 1f) / count));
                    });
                    break;
                case "look":
                    output.Write(Look(rest));
                    break;
                case "click":
                case "enter":
                case "exit":
                    // Find throws when no active object has the name, so a mistyped name stops the
                    // line before any frame passes.
                    Pointer(command, Find(rest));
                    Frames(1);
                    break;
                case "set":
                    Set(Find(words[0]), words[1]);
                    Frames(1);
                    break;
                case "state":
                    output.Write(State());
                    break;
                case "quit":
                    Application.Quit();
                    Frames(1);
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }

        public static void Frames(int count)
        {
            // Stepping stops as soon as quit is requested, so the remaining frames are dropped.
            for (int i = 0; i < count && !Host.QuitRequested; i++)
            {
                Host.Step(FrameTime);
            }
        }

        static void Hold(int count, Action<int> eachFrame)
        {
            // A quit request ends the holding early, like in Frames.
            for (int i = 0; i < count && !Host.QuitRequested; i++)
            {
                eachFrame(i);
                Host.Step(FrameTime);
            }
            // This frame runs without the callback, so the input counts as released; it runs even
            // when count is 0.
            Frames(1);
        }

        static float Number(string text)
        {
            // Invariant culture makes "0.5" parse the same under any system locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>Puts the mouse over the ground (or the sea) at world (x, z).</summary>
        static void Aim(float x, float z)
        {
            Vector3 point = new Vector3(x, 0f, z);
            // The ray starts 1000 units up and reaches 2000, so only these two layers between y
            // 1000 and -1000 are hit; on a miss the mouse aims at the point at height 0.
            int mask = LayerMask.GetMask("T_Ground", "T_ZeroLevelOcean");
            if (Physics.Raycast(new Ray(new Vector3(x, 1000f, z), Vector3.down), out RaycastHit hit, 2000f, mask))
            {
                point = hit.point;
            }
            Host.SetMouse(Camera.main.WorldToScreenPoint(point));
        }

        static GameObject Find(string name)
        {
            // When several active objects share a name, the first in LiveGameObjects order is
            // used.
            GameObject found = Host.LiveGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
            if (found == null)
            {
                throw new ArgumentException("no active object named " + name);
            }
            return found;
        }

        static void Pointer(string command, GameObject target)
        {
            // The event carries only the left button; any other field a handler reads keeps its
            // default.
            PointerEventData data = new PointerEventData { button = PointerEventData.InputButton.Left };
            foreach (IEventSystemHandler handler in Handlers(target))
            {
                // Only the interface named by the command is called, even on a component that
                // implements several.
                if (command == "click" && handler is IPointerClickHandler click)
                {
                    click.OnPointerClick(data);
                }
                else if (command == "enter" && handler is IPointerEnterHandler enter)
                {
                    enter.OnPointerEnter(data);
                }
                else if (command == "exit" && handler is IPointerExitHandler exit)
                {
                    exit.OnPointerExit(data);
                }
            }
        }

        /// <summary>The handlers on the object, else on the first child that has any.</summary>
        static IEventSystemHandler[] Handlers(GameObject target)
        {
            // Search is depth-first: the object's own handlers win, then each child subtree in
            // order is searched fully before the next child.
            IEventSystemHandler[] own = target.GetComponents<IEventSystemHandler>();
            if (own.Length > 0)
            {
                return own;
            }
            foreach (Transform child in target.transform)
            {
                IEventSystemHandler[] found = Handlers(child.gameObject);
                if (found.Length > 0)
                {
                    return found;
                }
            }
            // Here own is empty, so an object with no handlers anywhere below it yields an empty
            // array and the pointer command does nothing.
            return own;
        }

        static void Set(GameObject target, string value)
        {
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle != null)
            {
                // Any value other than "on" turns the toggle off.
                toggle.isOn = value == "on";
                return;
            }
            // An object with neither a Toggle nor a Slider throws here.
            target.GetComponent<Slider>().value = Number(value);
        }

        /// <summary>The screen: each active text, slider and toggle, then the active panels, then what
        /// plays and the one-shot sounds played since the last time.</summary>
        public static string State()
        {
            List<KeyValuePair<Transform, string>> items = new List<KeyValuePair<Transform, string>>();
            List<string> panels = new List<string>();
            foreach (GameObject go in Host.LiveGameObjects())
            {
                // Only active UI objects, those with a RectTransform, are listed.
                if (!go.activeInHierarchy || !(go.transform is RectTransform))
                {
                    continue;
                }
                TMP_Text text = go.GetComponent<TMP_Text>();
                Slider slider = go.GetComponent<Slider>();
                Toggle toggle = go.GetComponent<Toggle>();
                // A shown, non-empty text takes priority; otherwise the object is reported as a
                // slider, then as a toggle.
                if (text != null && text.enabled && text.text.Length > 0)
                {
                    // Rich-text tags such as <b> are stripped so only the visible words remain.
                    items.Add(new KeyValuePair<Transform, string>(go.transform, Regex.Replace(text.text, "<[^>]*>", string.Empty)));
                }
                else if (slider != null)
                {
                    items.Add(new KeyValuePair<Transform, string>(go.transform, slider.value.ToString("0.00", CultureInfo.InvariantCulture)));
                }
                else if (toggle != null)
                {
                    items.Add(new KeyValuePair<Transform, string>(go.transform, toggle.isOn ? "on" : "off"));
                }
                // Panels are found by name alone, independent of the item checks above, so a panel
                // can also appear as an item.
                if (go.name.EndsWith("Panel"))
                {
                    panels.Add(go.name);
                }
            }
            StringWriter output = new StringWriter();
            foreach (KeyValuePair<Transform, string> item in items)
            {
                output.WriteLine(Label(item.Key, items) + ": " + item.Value);
            }
            output.WriteLine("panels: " + string.Join(", ", panels));
            // The speakers: what each playing source plays, as the stand-in records it.
            foreach (AudioSource source in Host.LiveGameObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<AudioSource>()))
            {
                if (source.isPlaying && source.clip != null)
                {
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture, "playing: {0} volume {1:0.00}{2}", source.clip.name, source.volume, source.loop ? " loop" : string.Empty));
                }
            }
            if (Host.OneShots.Count > 0)
            {
                output.WriteLine("played: " + string.Join(", ", Host.OneShots.Select(clip => clip.name)));
                // Clearing here makes the next State report only sounds played after this call.
                Host.OneShots.Clear();
            }
            return output.ToString();
        }

        /// <summary>The world: each active object whose name starts with the prefix, with its
        /// position and the animation that it plays.</summary>
        static string Look(string prefix)
        {
            StringWriter output = new StringWriter();
            foreach (GameObject go in Host.LiveGameObjects().Where(go => go.activeInHierarchy && go.name.StartsWith(prefix)))
            {
                Vector3 p = go.transform.position;
                Animator animator = go.GetComponent<Animator>();
                AnimationInstancing.AnimationInstancing instancing = go.GetComponent<AnimationInstancing.AnimationInstancing>();
                // An Animator's state is preferred; otherwise the instancing index names the clip,
                // and a negative index means no animation is shown.
                string animation = animator != null ? animator.currentState
                    : instancing != null && instancing.GetCurrentAnimationIndex() >= 0 ? instancing.animationNames[instancing.GetCurrentAnimationIndex()] : null;
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0}, {3:0.0}){4}", go.name, p.x, p.y, p.z, animation != null ? " " + animation : string.Empty));
            }
            return output.ToString();
        }

        /// <summary>The object's name, with as many parent names before it as make it unique.</summary>
        static string Label(Transform t, List<KeyValuePair<Transform, string>> items)
        {
            // Depth grows until the label is unique among the items, or the root is reached; e.g.
            // two texts named "Value" under "Music" and "Sound" become "Music/Value" and
            // "Sound/Value" at depth 1.
            for (int depth = 0; ; depth++)
            {
                string label = Path(t, depth);
                // Path(t, depth + 1) equal to label means the path already starts at the root,
                // which stops the loop when full paths still collide.
                if (t.parent == null || items.Count(other => Path(other.Key, depth) == label) == 1 || Path(t, depth + 1) == label)
                {
                    return label;
                }
            }
        }

        static string Path(Transform t, int depth)
        {
            // depth is how many ancestor names are prepended, capped by the root.
            return depth == 0 || t.parent == null ? t.name : Path(t.parent, depth - 1) + "/" + t.name;
        }
    }
}
