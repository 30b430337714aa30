/*
 * Runs one typed command line at a time against the live object hierarchy and reports results and
 * errors as text through PlayerHost.Out. Execute splits the line into a lower-cased verb and its
 * arguments. It resolves object names with Find, which walks All and compares PathOf paths. It
 * then either drives PlayerHost's simulated mouse, keys, touches, waits and frames, or prints
 * descriptions built by Describe. Errors meant for the user travel as CommandError, and parse
 * failures as format, index or argument exceptions; Execute turns both into a single "error:"
 * line. Only a command that completes gets the FramesAfter frames that follow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>The typed commands: one line in, what happened written to PlayerHost.Out.</summary>
    public class Commands
    {
        /// <summary>
        /// Carries a message meant for the user, which Execute prints after "error: ". Exceptions
        /// other than format, index or argument ones are not caught there and pass through to the
        /// caller.
        /// </summary>
        class CommandError : Exception
        {
            public CommandError(string message) : base(message)
            {
            }
        }

        /// <summary>Frames run after each command so that its effects show.</summary>
        public int FramesAfter = 3;
        /// <summary>True once `quit` was given.</summary>
        public bool Quit { get; private set; }

        static void Say(string text)
        {
            PlayerHost.Out.WriteLine(text);
        }

        /// <summary>
        /// Parses with the invariant culture so "0.5" reads the same whatever the machine's locale.
        /// A null or malformed string throws, and Execute reports that as unreadable.
        /// </summary>
        static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Example: "hold Bet 2" gives verb "hold", name "Bet" and words[2] "2". The object is
        /// pressed for two seconds, then three frames run with the default FramesAfter.
        /// </summary>
        public void Execute(string line)
        {
            // Removing empty entries lets several spaces separate words. A blank line does nothing
            // and runs no frames.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            // Only the verb is lower-cased; the name keeps its case because Find compares paths
            // exactly.
            string verb = words[0].ToLowerInvariant(), name = words.Length > 1 ? words[1] : null;
            try
            {
                switch (verb)
                {
                    case "quit":
                        Quit = true;
                        return;
                    // Like quit, wait returns without the FramesAfter frames that completed
                    // commands get.
                    case "wait":
                        PlayerHost.Wait(F(name));
                        return;
                    case "show":
                        if (name == null)
                        {
                            ShowAll();
                        }
                        else
                        {
                            // show passes activeOnly false, so an inactive object can still be
                            // inspected when no active one matches.
                            Show(Find(name, false));
                        }
                        break;
                    case "click":
                        Press(Find(name), PointerEventData.InputButton.Left, 0);
                        break;
                    case "rclick":
                        Press(Find(name), PointerEventData.InputButton.Right, 0);
                        break;
                    case "hold":
                        // A missing seconds word raises IndexOutOfRangeException, which is
                        // reported as unreadable.
                        Press(Find(name), PointerEventData.InputButton.Left, F(words[2]));
                        break;
                    case "type":
                        // Splitting into at most three pieces keeps the text's inner spaces, so
                        // "type Name a b" types "a b". With no text the field is set to the empty
                        // string.
                        Type(Find(name), line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
                        break;
                    case "key":
                        // Key names match KeyCode members ignoring case, so "return" gives
                        // KeyCode.Return. The extra frame here runs before the usual FramesAfter
                        // ones.
                        PlayerHost.PressKey(Enum.TryParse<KeyCode>(name, true, out var key) ? key : throw new CommandError("unknown key " + name));
                        PlayerHost.Frame();
                        break;
                    case "scroll":
                        // Ctrl is held only when the third word is exactly "ctrl" in lower case.
                        Scroll(F(name), words.Length > 2 && words[2] == "ctrl");
                        break;
                    case "drag":
                        // drag takes four screen coordinates, x1 y1 x2 y2; fewer words raise
                        // IndexOutOfRangeException.
                        Drag(F(words[1]), F(words[2]), F(words[3]), F(words[4]));
                        break;
                    case "pinch":
                        Pinch(F(name));
                        break;
                    case "scan":
                        // The verb is four characters long, so everything after it, inner spaces
                        // included, becomes the QR payload. A bare "scan" passes the empty string.
                        PlayerHost.ShowQRCode(line.Trim().Substring(4).Trim());
                        break;
                    case "load":
                        PlayerHost.LoadScene(name);
                        break;
                    default:
                        // Unknown verbs are reported and run no frames.
                        Say("error: unknown command " + verb);
                        return;
                }
            }
            catch (CommandError e)
            {
                Say("error: " + e.Message);
                return;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // FormatException covers bad numbers and IndexOutOfRangeException covers missing
                // words. ArgumentException, with its null subclass, covers a null argument handed
                // to float.Parse.
                Say("error: cannot read " + Q(line.Trim()));
                return;
            }
            // These frames let a completed command's effects settle before the next line; every
            // return above skips them.
            for (int i = 0; i < FramesAfter; i++)
            {
                PlayerHost.Frame();
            }
        }

        // ---- objects ----

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            // Depth-first and pre-order: an object is yielded, then each child's whole subtree in
            // child-index order. Inactive descendants are included.
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (var c in Tree(go.transform.GetChild(i).gameObject))
                {
                    yield return c;
                }
            }
        }

        /// <summary>Every object of the loaded scene and of DontDestroyOnLoad, parents before children.</summary>
        public static IEnumerable<GameObject> All()
        {
            // The root list is copied before the walk begins; each root's subtree is then walked
            // lazily as the result is enumerated.
            return PlayerHost.RootObjects().ToList().SelectMany(Tree);
        }

        public static string PathOf(GameObject go)
        {
            // Prepends each ancestor's name with "/" up to the root, e.g. Bet under Buttons under
            // Canvas gives "Canvas/Buttons/Bet", with no leading slash.
            var t = go.transform;
            var path = go.name;
            while ((t = t.parent) != null)
            {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        /// <summary>The first active object whose path is NAME or ends with /NAME (NAME#N: the Nth such object, counted from 1);
        /// an inactive one only when allowed and no active one matches.</summary>
        public static GameObject Find(string name, bool activeOnly = true)
        {
            if (name == null)
            {
                throw new CommandError("a NAME is needed");
            }
            // Example: "Selected#2" becomes "Selected" with nth 2. "#2" (hash at position 0),
            // "a#x" (not a number) and "a#0" (not positive) all keep the whole name with nth 1.
            int hash = name.LastIndexOf('#'), nth;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) && nth > 0)
            {
                name = name.Substring(0, hash);
            }
            else
            {
                nth = 1;
            }
            // The "/" before NAME makes suffix matching stop at name boundaries, so "Bet" does not
            // match "Canvas/AlphaBet". Skip drops the first nth-1 matches, so the first active
            // match at or after the Nth one is taken.
            var matches = All().Where(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name)).Skip(nth - 1).ToList();
            // An inactive match is used only when activeOnly is false and none of the remaining
            // matches is active.
            var found = matches.FirstOrDefault(g => g.activeInHierarchy) ?? (activeOnly ? null : matches.FirstOrDefault());
            if (found == null)
            {
                // The message tells apart a name that matched only inactive objects from one that
                // matched nothing at all.
                throw new CommandError(matches.Count > 0 ? name + " is not active" : "no object " + name);
            }
            return found;
        }

        /// <summary>The object's own components.</summary>
        static IEnumerable<Component> Parts(GameObject go)
        {
            // Searches children too, inactive ones included, then keeps only the components
            // attached to go itself.
            return go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go);
        }

        // ---- show ----

        static string Q(string s)
        {
            // Quotes a value so it prints on one line: newlines become \n, carriage returns are
            // dropped, and null prints as an empty pair of quotes.
            return "\"" + (s ?? "").Replace("\n", "\\n").Replace("\r", "") + "\"";
        }

        /// <summary>What one component shows on screen, or null.</summary>
        static string Describe(Component c, bool all)
        {
            // all is true for "show NAME" and false for the whole-scene listing. Without it, empty
            // texts, sprite-less images, buttons, cameras and animators give null and are left
            // out. The guarded Image case must stay before the plain one, or it would never be
            // reached.
            switch (c)
            {
                case InputField f: return "[input] " + Q(f.text) + (f.isFocused ? " (focused)" : "");
                case TMP_InputField f: return "[input] " + Q(f.text);
                case Text t: return all || t.text != "" ? "[text] " + Q(t.text) : null;
                case TMP_Text t: return all || t.text != "" ? "[text] " + Q(t.text) : null;
                case Toggle t: return "[toggle] " + (t.isOn ? "on" : "off");
                case ToggleButton t: return "[toggle] " + (t.IsOn ? "on" : "off");
                case CheckButton t: return "[toggle] " + (t.IsChecked ? "on" : "off");
                // Example: options "A" and "B" with value 1 print [dropdown] "B" of "A", "B". A
                // value outside the options prints (none).
                case TMP_Dropdown d: return "[dropdown] " + (d.options.Count > 0 && d.value < d.options.Count ? Q(d.options[d.value].text) : "(none)")
                    + " of " + string.Join(", ", d.options.Select(o => Q(o.text)));
                case Image i when all: return "[image] " + (i.sprite != null ? i.sprite.name : "(none)") + " fill " + i.fillAmount.ToString(CultureInfo.InvariantCulture) + " colour " + i.color;
                case Image i: return i.sprite != null ? "[image] " + i.sprite.name : null;
                case Button b when all: return "[button] " + (b.interactable ? "interactable" : "not interactable");
                case Camera cam when all: return "[camera] size " + cam.orthographicSize.ToString(CultureInfo.InvariantCulture);
                case Animator a when all: return "[animator] " + (a.Parameters.Count == 0 ? "(no parameters)" : string.Join(" ", a.Parameters.Select(p => p.Key + "=" + p.Value)));
                default: return null;
            }
        }

        void ShowAll()
        {
            // Prints the active scene's name, then one line per describable component of each
            // active object, in All's parent-before-child order.
            Say("scene " + SceneManager.GetActiveScene().name);
            foreach (var go in All().Where(g => g.activeInHierarchy))
            {
                foreach (var d in Parts(go).Select(c => Describe(c, false)).Where(d => d != null))
                {
                    Say(PathOf(go) + " " + d);
                }
            }
        }

        void Show(GameObject go)
        {
            // Prints the object's own and inherited active state and its transform. Then one line
            // per component, naming undescribed ones by type. Then the texts of all descendants,
            // active or not.
            var t = go.transform;
            Say(PathOf(go) + " active " + go.activeInHierarchy + " (self " + go.activeSelf + ")");
            Say("  position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
            foreach (var c in Parts(go))
            {
                Say("  " + (Describe(c, true) ?? "[" + c.GetType().Name + "]"));
            }
            foreach (var child in Tree(go).Skip(1))
            {
                foreach (var d in Parts(child).Where(x => x is Text || x is TMP_Text).Select(x => Describe(x, true)))
                {
                    // Descendant paths are printed relative to go: with go at "Canvas/Timer",
                    // "Canvas/Timer/Balance" prints as "Balance".
                    Say("  " + PathOf(child).Substring(PathOf(go).Length + 1) + " " + d);
                }
            }
        }

        // ---- pointer, keys, text ----

        static void Each<T>(GameObject go, Action<T> act)
        {
            // The components are copied to a list first so an action that adds or removes
            // components does not disturb the loop. Disabled Behaviours are skipped; components
            // that are not Behaviours always act.
            foreach (var c in Parts(go).OfType<T>().ToList())
            {
                if (!(c is Behaviour b) || b.enabled)
                {
                    act(c);
                }
            }
        }

        /// <summary>The pointer over the object: button down (OnMouseDown/OnMouseOver, pointer down), held SECONDS,
        /// up (pointer up and click); a left click also presses its Button, Toggle or input field.</summary>
        static void Press(GameObject go, PointerEventData.InputButton button, float seconds)
        {
            // The event data carries the current PlayerHost mouse position, not a position taken
            // from the object.
            var data = new PointerEventData(EventSystem.current) { button = button, position = PlayerHost.MousePosition };
            PlayerHost.MouseOver = go;
            // MouseOver and the held button are set, then a frame runs, so per-frame mouse code
            // sees the press before the pointer handlers are called.
            PlayerHost.SetMouseButton((int)button, true);
            PlayerHost.Frame();
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (seconds > 0)
            {
                PlayerHost.Wait(seconds);
            }
            PlayerHost.SetMouseButton((int)button, false);
            // Up and click handlers run only after the button has been released, up first.
            Each<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Each<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            // Only a left press also clicks the Button, flips the Toggle and selects the input
            // field. A Button that is not interactable ignores it.
            if (button == PointerEventData.InputButton.Left)
            {
                Each<Button>(go, b =>
                {
                    if (b.interactable)
                    {
                        b.onClick.Invoke();
                    }
                });
                Each<Toggle>(go, t => t.isOn = !t.isOn);
                Each<InputField>(go, f => f.Select());
                Each<TMP_InputField>(go, f => f.Select());
            }
            PlayerHost.Frame();
            // MouseOver is cleared after the closing frame so later commands are not treated as
            // over this object.
            PlayerHost.MouseOver = null;
        }

        /// <summary>Sets an input field's text, or picks the dropdown option with that text.</summary>
        static void Type(GameObject go, string text)
        {
            var parts = Parts(go).ToList();
            // Fails before changing anything when the object has no input field or dropdown.
            if (!parts.Any(c => c is InputField || c is TMP_InputField || c is TMP_Dropdown))
            {
                throw new CommandError(go.name + " is not an input field or dropdown");
            }
            // Every such component on the object is set, in component order. An input field
            // handled before a dropdown that lacks the option keeps its new text when the error is
            // thrown.
            foreach (var c in parts)
            {
                switch (c)
                {
                    case InputField f:
                        f.text = text;
                        break;
                    case TMP_InputField f:
                        f.text = text;
                        break;
                    case TMP_Dropdown d:
                        // The option is matched by exact text, case included.
                        int i = d.options.FindIndex(o => o.text == text);
                        d.value = i >= 0 ? i : throw new CommandError("no option " + Q(text) + " in " + go.name);
                        break;
                }
            }
        }

        static void Scroll(float delta, bool ctrl)
        {
            // Ctrl is set for exactly one scrolling frame and then released, whether or not it was
            // requested.
            PlayerHost.SetKeyHeld(KeyCode.LeftControl, ctrl);
            PlayerHost.Scroll(delta);
            PlayerHost.Frame();
            PlayerHost.SetKeyHeld(KeyCode.LeftControl, false);
        }

        /// <summary>
        /// Number of intermediate positions used by both drag and pinch.
        /// </summary>
        const int Steps = 5;

        static void Drag(float x1, float y1, float x2, float y2)
        {
            PlayerHost.MousePosition = new Vector3(x1, y1, 0);
            PlayerHost.SetMouseButton(0, true);
            PlayerHost.Frame();
            for (int i = 1; i <= Steps; i++)
            {
                // Example: dragging from (0,0) to (100,50) passes (20,10), (40,20) and so on up to
                // (100,50), one frame each. With the press and release frames the drag spans seven
                // frames.
                PlayerHost.MousePosition = new Vector3(x1 + (x2 - x1) * i / Steps, y1 + (y2 - y1) * i / Steps, 0);
                PlayerHost.Frame();
            }
            PlayerHost.SetMouseButton(0, false);
            PlayerHost.Frame();
        }

        /// <summary>Two touches about the screen centre moving apart (PIXELS &gt; 0) or together, in steps.</summary>
        static void Pinch(float pixels)
        {
            // The fingers start 100 pixels on either side of the fixed point (512, 360) and each
            // one moves by step at every stage.
            var centre = new Vector2(512, 360);
            // Example: PIXELS 200 gives step 20, so d runs 120, 140 … 200 and the gap between the
            // fingers grows from 200 to 400, a change of exactly PIXELS. A negative value closes
            // them the same way.
            float step = pixels / 2 / Steps;
            for (int i = 1; i <= Steps; i++)
            {
                float d = 100 + step * i;
                PlayerHost.SetTouches(Finger(0, centre + Vector2.left * d, Vector2.left * step), Finger(1, centre + Vector2.right * d, Vector2.right * step));
                // Each stage lasts a thirtieth of a second. Calling SetTouches afterwards with no
                // arguments ends the gesture.
                PlayerHost.Wait(1f / 30);
            }
            PlayerHost.SetTouches();
        }

        static Touch Finger(int id, Vector2 position, Vector2 delta)
        {
            // Every touch is reported in the Moved phase, with delta as the distance moved since
            // the previous stage.
            return new Touch { fingerId = id, position = position, deltaPosition = delta, phase = TouchPhase.Moved };
        }
    }
}
