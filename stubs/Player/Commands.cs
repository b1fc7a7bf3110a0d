/*
 * Stand-in for the host's input: the typed commands a person uses in place of touching the
 * screen (show, type, click, drag, wait, pause, resume).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    public class Commands
    {
        // GetComponents, not GetComponent: a placeholder prefab grows whatever component it is asked for.
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public float WaitLeft;

        public string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            try
            {
                switch (words[0])
                {
                    case "show": return Show();
                    case "type": return words.Length < 2 ? "usage: type <Component>[#n].<field> <text>" : Type(words[1], words.Length > 2 ? words[2] : "");
                    case "click": return words.Length < 3 ? "usage: click <Component>[#n][/child] <method> [true|false]" : Click(words[1], words[2]);
                    case "drag": return words.Length < 3 ? "usage: drag <Component>[#n].<field> <dy> | drag <Component>[#n] <dx> <dy>" : Drag(words[1], words[2]);
                    case "wait":
                        if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out WaitLeft)) return "usage: wait <seconds>";
                        return "";
                    case "pause": return Pause(true);
                    case "resume": return Pause(false);
                    default: return "unknown command: " + words[0];
                }
            }
            catch (Exception e)
            {
                return "error: " + (e.InnerException ?? e).Message;
            }
        }

        // Unity sends OnApplicationPause to every active behaviour when the app goes to the
        // background and comes back.
        string Pause(bool paused)
        {
            foreach (MonoBehaviour b in Everything().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                MethodInfo m = b.GetType().GetMethod("OnApplicationPause", Members);
                if (m != null) m.Invoke(b, new object[] { paused });
            }
            return "";
        }

        string Show()
        {
            var text = new StringBuilder();
            GameManager gm = GameManager.Instance;
            BaseForm form = gm.FormDictionary[gm.ActiveForm];
            Describe(text, "form " + gm.ActiveForm, form != null ? form.gameObject : null);
            foreach (Transform popup in gm.popupRoot.transform)
            {
                Describe(text, "popup " + popup.gameObject.name, popup.gameObject);
            }
            if (gm.menuGroup.activeInHierarchy) Describe(text, "menu", gm.menuGroup);
            return text.ToString().TrimEnd();
        }

        void Describe(StringBuilder text, string title, GameObject root)
        {
            if (root == null || !root.activeInHierarchy) return;
            text.AppendLine("== " + title + " ==");
            var handlers = new List<string>();
            foreach (GameObject obj in Tree(root).Where(o => o.activeInHierarchy))
            {
                UILabel label = obj.GetComponents<UILabel>().FirstOrDefault();
                if (label != null && !string.IsNullOrEmpty(label.text)) text.AppendLine("  " + obj.name + ": " + label.text);
                UIInput input = obj.GetComponents<UIInput>().FirstOrDefault();
                if (input != null) text.AppendLine("  " + obj.name + " [input]: " + input.text);
                foreach (MonoBehaviour b in obj.GetComponents<MonoBehaviour>())
                {
                    string name = b.GetType().Name;
                    int n = Matching(name).IndexOf(obj) + 1;
                    if (n > 1) name += "#" + n;
                    foreach (MethodInfo m in b.GetType().GetMethods(Members).Where(IsHandler).GroupBy(m => m.Name).Select(g => g.First()))
                    {
                        string press = name + " " + m.Name + (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(bool) ? " [true|false]" : "");
                        if (!handlers.Contains(press)) handlers.Add(press);
                    }
                }
            }
            if (handlers.Count > 0) text.AppendLine("  press: " + string.Join(" | ", handlers));
        }

        static bool IsHandler(MethodInfo m)
        {
            if (m.DeclaringType == typeof(object) || m.IsSpecialName || m.GetParameters().Length > 1) return false;
            string n = m.Name;
            return n.EndsWith("Click") || n.StartsWith("OnSelect");
        }

        string Type(string target, string value)
        {
            int dot = target.LastIndexOf('.');
            if (dot < 0) return "usage: type <Component>[#n].<field> <text>";
            MonoBehaviour b = Find(target.Substring(0, dot), out string error);
            if (b == null) return error;
            string fieldName = target.Substring(dot + 1);
            FieldInfo f = FieldOf(b.GetType(), fieldName);
            if (f == null || !(f.GetValue(b) is UIInput input)) return "no UIInput field " + fieldName + " on " + b.GetType().Name;
            input.text = value;
            return "";
        }

        string Click(string target, string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string[] path = target.Split('/', 2);
            MonoBehaviour b = Find(path[0], out string error);
            if (b == null) return error;
            string method = words[0];
            Transform child = path.Length > 1 ? b.transform.FindChild(path[1]) : b.transform;
            if (child == null) return "no child " + path[1] + " on " + b.gameObject.name;
            GameObject pressed = child.gameObject;
            if (!pressed.activeInHierarchy) return pressed.name + " is hidden";
            UIButton button = pressed.GetComponents<UIButton>().FirstOrDefault();
            if (button != null && !button.isEnabled) return "the button is disabled";
            // As a prefab wires a button's message: to its target, else the nearest object up the tree
            // that has the method, with the pressed object as the argument.
            GameObject receiver = pressed;
            UIButtonMessage message = pressed.GetComponent<UIButtonMessage>();
            if (Lacks(receiver, method) && message != null && message.target != null) receiver = message.target;
            while (receiver != null && Lacks(receiver, method))
                receiver = receiver.transform.parent == null ? null : receiver.transform.parent.gameObject;
            if (receiver == null)
                return "no method " + method + " on " + pressed.name;
            // Pressed to a state, a checkbox takes it before the others hear the click, as a prefab's
            // checkbox does ahead of a listener added at run time (a placeholder grows it here).
            UICheckbox box = words.Length > 1 && method == "OnClick" ? pressed.GetComponent<UICheckbox>() : null;
            if (box != null) { box.isChecked = words[1] == "true"; box.enabled = false; }
            // The click reaches its receiver through SendMessage at once, with no touch or raycast
            // through NGUI's UICamera, so colliders and whatever lies over the button play no
            // part.
            if (words.Length > 1) receiver.SendMessage(method, words[1] == "true");
            else receiver.SendMessage(method, pressed);
            if (box != null) box.enabled = true;
            return "";
        }

        static bool Lacks(GameObject obj, string method)
        {
            return obj.GetComponents<MonoBehaviour>().All(c => c.GetType().GetMethods(Members).All(m => m.Name != method));
        }

        // Drags the scrolling panel that field holds up by dy (a negative dy drags it down).
        string Drag(string target, string amount)
        {
            int dot = target.LastIndexOf('.');
            if (dot < 0) return DragObject(target, amount);
            if (!float.TryParse(amount, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float dy)) return "usage: drag <Component>[#n].<field> <dy>";
            MonoBehaviour b = Find(target.Substring(0, dot), out string error);
            if (b == null) return error;
            string fieldName = target.Substring(dot + 1);
            object value = FieldOf(b.GetType(), fieldName)?.GetValue(b);
            GameObject go = value as GameObject ?? (value as Component)?.gameObject;
            UIDraggablePanel panel = go?.GetComponents<UIDraggablePanel>().FirstOrDefault();
            if (panel == null) return "no draggable panel in " + fieldName + " on " + b.GetType().Name;
            // MoveRelative shifts the panel at once by dy, without the momentum or the spring back
            // inside its bounds that a finger drag on NGUI's UIDraggablePanel gives.
            panel.MoveRelative(new Vector3(0f, dy, 0f));
            return "";
        }

        // Drags an object that follows the finger (a piece laid on a board) by dx, dy: pressed, moved and let go.
        string DragObject(string target, string amount)
        {
            string[] d = amount.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var f = System.Globalization.CultureInfo.InvariantCulture;
            if (d.Length != 2 || !float.TryParse(d[0], System.Globalization.NumberStyles.Float, f, out float dx) || !float.TryParse(d[1], System.Globalization.NumberStyles.Float, f, out float dy)) return "usage: drag <Component>[#n] <dx> <dy>";
            MonoBehaviour b = Find(target, out string error);
            if (b == null) return error;
            // All three messages go out in one call, within a single frame, where NGUI's UICamera
            // sends the press, the drags and the release over the frames of a real touch.
            b.gameObject.SendMessage("OnPress", true);
            b.gameObject.SendMessage("OnDrag", new Vector2(dx, dy));
            b.gameObject.SendMessage("OnPress", false);
            return "";
        }

        MonoBehaviour Find(string target, out string error)
        {
            error = null;
            int n = 1;
            int hash = target.IndexOf('#');
            if (hash >= 0)
            {
                n = int.Parse(target.Substring(hash + 1));
                target = target.Substring(0, hash);
            }
            List<GameObject> found = Matching(target);
            if (n < 1 || n > found.Count)
            {
                error = "no active " + target + (n > 1 ? " #" + n : "");
                return null;
            }
            return found[n - 1].GetComponents<MonoBehaviour>().First(c => c.GetType().Name == target);
        }

        public static List<GameObject> Matching(string component)
        {
            return Everything().Where(o => o.activeInHierarchy && o.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == component)).ToList();
        }

        static FieldInfo FieldOf(System.Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, Members);
                if (f != null) return f;
            }
            return null;
        }

        static IEnumerable<GameObject> Everything()
        {
            return Tree(GameManager.Instance.gameObject).Concat(Tree(HTTP.Instance.gameObject));
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
            {
                foreach (GameObject o in Tree(child.gameObject)) yield return o;
            }
        }
    }
}
