// The player's commands (design.md): taps on buttons, typing, touches on the board, waiting, and
// the screen printed as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>How "wait" lets time pass; the host replaces it to wait in real time.</summary>
        public static Action<float> Wait = seconds => Engine.Run(seconds);
        /// <summary>
        /// Set by the "quit" command; the host's frame loop in Program stops once this is true.
        /// </summary>
        public static bool QuitRequested;

        // A scene wires each settings toggle's change to its handler on the panel's script.
        static readonly Dictionary<string, string> ToggleHandlers = new Dictionary<string, string>
        {
            { "sound", "OnSoundToggleClick" }, { "music", "OnMusicToggleClick" }, { "spinCowrie", "OnSpinCowrieToggleClick" }
        };

        /// <summary>
        /// Player tags in seat order; Show lists each player's pawns in this order and numbers them
        /// from 0 within each tag.
        /// </summary>
        static readonly string[] Players = { "playerOne", "playerTwo", "playerThree", "playerFour" };

        /// <summary>
        /// Splits the line into words and dispatches on the first one; an empty return means the
        /// command produced nothing to print.
        /// </summary>
        public static string Run(string line)
        {
            // Splits on whitespace but keeps a double-quoted run as one word without its quotes,
            // so `set field "a b"` gives the words set, field and a b; a null line counts as
            // empty.
            List<string> words = Regex.Matches(line ?? string.Empty, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToList();
            if (words.Count == 0)
            {
                return string.Empty;
            }
            // Words after the object name are rejoined with single spaces to form set's value, so
            // runs of spaces in unquoted text shrink to one.
            string rest = words.Count > 2 ? string.Join(" ", words.Skip(2)) : null;
            switch (words[0])
            {
                case "click":
                    // The optional argument is everything after the member, rejoined with spaces;
                    // its presence decides whether a one-parameter or a zero-parameter handler is
                    // sought.
                    return words.Count < 3 ? "usage: click <object> <member> [arg]" : Click(words[1], words[2], words.Count > 3 ? string.Join(" ", words.Skip(3)) : null);
                case "set":
                    // With only an object name the value is empty: an input field is cleared, and
                    // a toggle is turned off because "" parses as false.
                    return words.Count < 2 ? "usage: set <object> <value>" : Set(words[1], rest ?? string.Empty);
                case "touch":
                    return words.Count < 2 ? "usage: touch <object>" : Touch(words[1]);
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                    if (words.Count < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        return "usage: wait <seconds>";
                    }
                    // In the host this only sets a deadline and returns; Program then holds back
                    // the next command until that time has passed.
                    Wait(seconds);
                    return string.Empty;
                case "show":
                    return Show();
                case "quit":
                    QuitRequested = true;
                    return string.Empty;
                default:
                    return "unknown command: " + words[0];
            }
        }

        /// <summary>
        /// Exact name and active in the hierarchy; an inactive object of the same name is skipped,
        /// so a hidden panel's control cannot be reached by name.
        /// </summary>
        static GameObject FindActive(string name)
        {
            return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        // What a player can press: the scripts' button handlers (On…Click, On…Select), and the buttons the
        // scene wires straight to a switch (Scene.Buttons). No accessor, manager call or store event.
        static readonly Regex ButtonHandler = new Regex("^On\\w*(Click|Clik|Select)");

        /// <summary>
        /// A button wired by the scene is tried first, and only without an argument; otherwise
        /// every MonoBehaviour on the object is searched, and the first public instance method that
        /// fits is invoked.
        /// </summary>
        static string Click(string objectName, string member, string arg)
        {
            GameObject go = FindActive(objectName);
            if (go == null)
            {
                return "no active object " + objectName;
            }
            Action wired;
            // The key has the same "object member" form as Scene.Buttons, e.g. "alertPanel
            // OnOkButtonClick".
            if (arg == null && Scene.Buttons.TryGetValue(objectName + " " + member, out wired))
            {
                return Call(wired);
            }
            // With an argument the handler must take exactly one parameter; without one it must
            // take none.
            int count = arg == null ? 0 : 1;
            foreach (MonoBehaviour target in go.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    // The name must match exactly and also fit the handler pattern, so a public
                    // method outside that pattern is answered with "no member" even when it
                    // exists.
                    if (m.Name != member || m.GetParameters().Length != count || !ButtonHandler.IsMatch(m.Name))
                    {
                        continue;
                    }
                    // The text is converted to the parameter's type first; a malformed number
                    // makes int.Parse or float.Parse throw before the handler is reached.
                    object[] args = count == 0 ? null : new[] { Parse(arg, m.GetParameters()[0].ParameterType) };
                    // Returns on the first match, so if two components share a handler name only
                    // the first in component order runs.
                    return Call(() => m.Invoke(target, args));
                }
            }
            return "no member " + member + " on " + objectName;
        }

        /// <summary>
        /// Handles int, float, bool and GameObject; any other parameter type, such as string,
        /// receives the text unchanged.
        /// </summary>
        static object Parse(string arg, Type type)
        {
            if (type == typeof(int))
            {
                return int.Parse(arg);
            }
            if (type == typeof(float))
            {
                return float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                // Only the exact strings "true", "on" and "1" are true; anything else, "True"
                // included, is false.
                return arg == "true" || arg == "on" || arg == "1";
            }
            if (type == typeof(GameObject))
            {
                // An active object of that name is preferred, then any object of that name, so a
                // handler can be given an inactive object; null when no object has the name.
                return FindActive(arg) ?? Engine.Objects.FirstOrDefault(go => go.name == arg);
            }
            return arg;
        }

        /// <summary>Runs a script's handler; what it throws is logged as the engine logs it.</summary>
        static string Call(Action action)
        {
            // Reflection wraps a handler's exception in TargetInvocationException.
            try
            {
                action();
                return string.Empty;
            }
            catch (TargetInvocationException e)
            {
                // The inner exception is recorded in Engine.Errors and also returned as text, so
                // the command shows the failure and the loop goes on.
                Engine.Errors.Add(e.InnerException.ToString());
                return "Exception: " + e.InnerException;
            }
        }

        /// <summary>
        /// An input field takes precedence over a toggle on the same object; objects with neither
        /// are reported.
        /// </summary>
        static string Set(string objectName, string value)
        {
            GameObject go = FindActive(objectName);
            InputField input = go == null ? null : go.GetComponent<InputField>();
            Toggle toggle = go == null ? null : go.GetComponent<Toggle>();
            if (input != null)
            {
                // The text is written directly; no handler is called here, so a panel script sees
                // the new value only when it next reads the field.
                input.text = value;
                return string.Empty;
            }
            if (toggle == null)
            {
                return "no active input field or toggle " + objectName;
            }
            bool on = (bool)Parse(value, typeof(bool));
            // Setting a toggle to the state it already has is a no-op, so its handler is not run
            // again.
            if (toggle.isOn == on)
            {
                return string.Empty;
            }
            // After the change, the loop walks up from the toggle to the nearest
            // SettingsPanelScript and invokes the handler mapped to the toggle's name; a name
            // missing from ToggleHandlers ends the loop at once, and the change then stands
            // without any handler.
            toggle.isOn = on;
            string handler;
            for (Transform t = go.transform; t != null && ToggleHandlers.TryGetValue(objectName, out handler); t = t.parent)
            {
                SettingsPanelScript settings = t.GetComponent<SettingsPanelScript>();
                if (settings != null)
                {
                    // Looked up by name as a public method and invoked with no arguments.
                    MethodInfo m = typeof(SettingsPanelScript).GetMethod(handler);
                    return Call(() => m.Invoke(settings, null));
                }
            }
            return string.Empty;
        }

        /// <summary>A pawn is named "tag#n", the n-th pawn of that player in creation order; anything else by name (a cell: "53").</summary>
        static string Touch(string name)
        {
            GameObject go;
            // A '#' after the first character marks a pawn: "playerTwo#1" selects the second
            // active pawn tagged playerTwo; an index past the end gives null, and a non-number
            // after '#' makes int.Parse throw.
            int hash = name.IndexOf('#');
            if (hash > 0)
            {
                go = Pawns(name.Substring(0, hash)).ElementAtOrDefault(int.Parse(name.Substring(hash + 1)));
            }
            else
            {
                go = FindActive(name);
            }
            if (go == null)
            {
                return "nothing to touch named " + name;
            }
            Engine.Touch(go);
            return string.Empty;
        }

        /// <summary>
        /// The shared material's name, or "-" when there is no object, no renderer or no material.
        /// </summary>
        static string Material(GameObject go)
        {
            Renderer renderer = go == null ? null : go.GetComponent<Renderer>();
            return renderer == null || renderer.sharedMaterial == null ? "-" : renderer.sharedMaterial.name;
        }

        /// <summary>
        /// Active objects with the tag and a PawnScript, in Engine.Objects order; Touch's "#n"
        /// index and Show's numbering both count in this order, so the names Show prints can be
        /// passed straight back to touch.
        /// </summary>
        static IEnumerable<GameObject> Pawns(string tag)
        {
            return Engine.Objects.Where(go => go.CompareTag(tag) && go.activeInHierarchy && go.GetComponent<PawnScript>() != null);
        }

        /// <summary>The screen as text: panels with their texts, the log, pawns, crown, cowries, camera.</summary>
        static string Show()
        {
            StringBuilder s = new StringBuilder();
            // Only a root object named "canvas" counts; its direct children are treated as the
            // panels.
            GameObject canvas = Engine.Objects.FirstOrDefault(go => go.name == "canvas" && go.transform.parent == null);
            LogPanelUiManager log = LogPanelUiManager.Instance;
            foreach (Transform panel in canvas == null ? new Transform[0] : canvas.transform.Cast<Transform>())
            {
                // Inactive panels are left out, and the log panel is skipped here because it gets
                // its own line below.
                if (!panel.gameObject.activeInHierarchy || (log != null && panel == log.transform))
                {
                    continue;
                }
                s.Append("panel ").Append(panel.name);
                Image image = panel.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    s.Append(" [").Append(image.sprite.name).Append(']');
                }
                // The panel's own components are skipped next, so each line lists only what is
                // below the panel.
                foreach (Component c in panel.GetComponentsInChildren<Component>())
                {
                    if (c.transform == panel)
                    {
                        continue;
                    }
                    // Each component matches at most one branch; a Text is shown only when enabled
                    // and non-empty.
                    if (c is Text text && text.enabled && text.text != string.Empty)
                    {
                        // An item's label is shown under the item's name.
                        s.Append(' ').Append(c.name == "text" ? c.transform.parent.name : c.name).Append("=\"").Append(text.text).Append('"');
                    }
                    else if (c is InputField input)
                    {
                        s.Append(' ').Append(c.name).Append("=[").Append(input.text).Append(']');
                    }
                    else if (c is Toggle toggle)
                    {
                        s.Append(' ').Append(c.name).Append(toggle.isOn ? "=on" : "=off");
                    }
                    else if (c is Image img && img.sprite != null)
                    {
                        s.Append(' ').Append(c.name).Append("[").Append(img.sprite.name).Append(']');
                    }
                }
                // Each panel's entries end with a newline, so every active panel is one line of
                // output.
                s.AppendLine();
            }
            if (log != null)
            {
                // The title comes first, then each entry's text after " |".
                s.Append("log \"").Append(log.logTitleText.text).Append('"');
                foreach (Text entry in log.logGrid.GetComponentsInChildren<Text>())
                {
                    s.Append(" |").Append(entry.text);
                }
                s.AppendLine();
            }
            List<string> pawns = new List<string>();
            foreach (string tag in Players)
            {
                int n = 0;
                foreach (GameObject pawn in Pawns(tag))
                {
                    Transform cell = pawn.transform.parent;
                    // The number restarts at 0 for each tag, and the place is the pawn's parent's
                    // name, or "-" when the pawn has no parent.
                    pawns.Add(tag + "#" + n++ + " " + (cell == null ? "-" : cell.name));
                }
            }
            s.Append("pawns ").AppendLine(pawns.Count == 0 ? "-" : string.Join(", ", pawns));
            BoardManager board = BoardManager.Instance;
            GameObject crown = RoundManager.Instance == null ? null : RoundManager.Instance.crown;
            if (board != null && crown != null)
            {
                // The crown is reported as the board cell nearest its position; with the scene's
                // grid a crown at (1, 0, 1) is nearest the cell at the origin, "33".
                GameObject nearest = board.GetBoard.Values.OrderBy(c => (c.transform.position - crown.transform.position).magnitude).First();
                s.Append("crown ").AppendLine(nearest.name);
            }
            GameObject[] cowries = GameObject.FindGameObjectsWithTag("cowrie");
            s.Append("cowries ").AppendLine(cowries.Length == 0 ? "-" : string.Join(" ", cowries.Select(c => c.name)));
            // A target mark is reported by the name of the object it is under, or "?" when it has
            // none.
            string[] marks = GameObject.FindGameObjectsWithTag("targetIndicator").Select(m => m.transform.parent == null ? "?" : m.transform.parent.name).ToArray();
            s.Append("marks ").AppendLine(marks.Length == 0 ? "-" : string.Join(" ", marks));
            // Lists the indices 0 to 3 whose "playerIcon" object is currently active.
            string[] icons = Enumerable.Range(0, 4).Where(i => FindActive("playerIcon" + i) != null).Select(i => i.ToString()).ToArray();
            s.Append("icons ").AppendLine(icons.Length == 0 ? "-" : string.Join(" ", icons));
            GameObject table = Engine.Objects.FirstOrDefault(go => go.name == "table");
            // Distinct material names across all cowries, "-" when there are none.
            s.Append("materials cowries=").Append(string.Join(",", cowries.Select(c => Material(c)).Distinct().DefaultIfEmpty("-")))
                .Append(" table=").AppendLine(Material(table));
            if (log != null)
            {
                Animator logAnimator = log.GetComponent<Animator>();
                // The log counts as open only when the last trigger its Animator recorded is
                // "show".
                s.Append("logPanel ").AppendLine(logAnimator != null && logAnimator.triggers.LastOrDefault() == "show" ? "open" : "closed");
            }
            if (board != null)
            {
                // The yaw is rounded to whole degrees and reduced modulo 360, so 359.6 rounds to
                // 360 and prints 0.
                s.Append("board ").AppendLine(((int)Math.Round(board.transform.eulerAngles.y) % 360).ToString());
            }
            UnityEngine.Camera cam = UnityEngine.Camera.main;
            s.Append("camera ").Append(cam == null ? "-" : cam.name);
            return s.ToString();
        }
    }
}
