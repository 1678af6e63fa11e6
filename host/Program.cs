// The start: plays Unity's part for the game in src. Loads the table's start scene, runs frames of
// 1/30 s game time, and reads commands on standard input, one a line (see README):
//   wait SECONDS | click PATH [METHOD] | drag PATH DX DY | type PATH TEXT | show [PATH] | scene | quit
// PATH is an object path from a scene root, e.g. "UI Root/MainPanel/btn_enter" (a path may also start
// at any active object's name). Debug.Log goes to <persistentDataPath>/log.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    const float Dt = 1f / 30f;

    /// <summary>
    /// Runs up to n fixed steps and stops early once the game has asked to quit. An exception in
    /// one frame is logged, and the following frames still run.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            try { Engine.Tick(Dt); }
            catch (Exception e) { Debug.LogError("Exception in frame: " + e); }
            // Game time runs as fast as it can; 1 ms of real time a frame lets socket replies arrive.
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Returns the first of the object's components that is a T, or null if it has none.
    /// </summary>
    static T Comp<T>(GameObject go) where T : class { return Engine.ComponentsOf(go).OfType<T>().FirstOrDefault(); }

    /// <summary>
    /// Tries the whole string as a scene path first. If that fails, the text before the first slash
    /// is matched against the name of any active object, and the remainder is searched below it.
    /// For example, "btn_enter/Label" finds an active btn_enter and then the Label under it. Split
    /// with a count of 2 breaks only at the first slash.
    /// </summary>
    static GameObject Resolve(string path)
    {
        GameObject go = Engine.FindScenePath(path);
        if (go != null) return go;
        string[] seg = path.Split(new[] { '/' }, 2);
        GameObject start = Engine.FindActiveWhere(g => g.name == seg[0]);
        if (start == null || seg.Length == 1) return start;
        return Engine.FindBelow(start, seg[1]);
    }

    // The longest leading run of words that names an object; the words after it are returned in rest.
    static GameObject ResolvePrefix(string[] words, int from, int keep, out string[] rest)
    {
        // Tries the longest join first, leaving the last `keep` words unused, so names that
        // contain spaces win over shorter ones. For example, [click, UI, Root/MainPanel/btn_enter,
        // OnEnter] with from 1 and keep 0 first tries all three words. If nothing has that name,
        // it tries "UI Root/MainPanel/btn_enter", and on a match `rest` becomes [OnEnter].
        for (int n = words.Length - from - keep; n >= 1; n--)
        {
            GameObject go = Resolve(string.Join(" ", words, from, n));
            if (go != null) { rest = words.Skip(from + n).ToArray(); return go; }
        }
        // `rest` is null only when nothing matched, so callers test the returned object before
        // reading it.
        rest = null;
        return null;
    }

    /// <summary>
    /// Catches what game callbacks throw, logs it and prints a short notice, so the command loop
    /// carries on.
    /// </summary>
    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e) { Debug.LogError("Exception in host input: " + e); Console.WriteLine("  (exception, see log)"); }
    }

    static void Click(GameObject go, string method)
    {
        if (!Engine.IsActive(go)) { Console.WriteLine("not active"); return; }
        Collider col = Comp<Collider>(go);
        if (col != null && !col.enabled) { Console.WriteLine("disabled"); return; }
        List<string> did = new List<string>();
        UIToggle toggle = Comp<UIToggle>(go);
        if (toggle != null) { toggle.value = !toggle.value; UIToggle.current = toggle; did.Add("toggle " + (toggle.value ? "on" : "off")); }
        UIEventListener l = Comp<UIEventListener>(go);
        if (l != null && l.onClick != null) { Guard(() => l.onClick(go)); did.Add("onClick"); }
        UIButtonMessage[] msgs = Engine.ComponentsOf(go).OfType<UIButtonMessage>().ToArray();
        // With METHOD given, the receiver is the first button message that has a target set, or
        // the clicked object itself. The argument is the toggle's new value when there is a
        // toggle, otherwise the clicked object.
        if (method != null)
        {
            UIButtonMessage withTarget = msgs.FirstOrDefault(m => m.target);
            GameObject target = withTarget != null ? withTarget.target : go;
            object arg = toggle != null ? (object)toggle.value : go;
            // Where no target is set and the object itself lacks the method, the nearest parent that has it answers.
            for (GameObject t = target; t; t = withTarget == null && t.transform.parent ? t.transform.parent.gameObject : null)
                if (Engine.SendMessage(t, method, arg)) { did.Add(method + " on " + t.name); target = null; break; }
            // A successful send sets target to null, so a non-null target here means no object in
            // the chain handled the method. With an explicit target only that one object is tried.
            if (target != null) did.Add("no receiver for " + method);
        }
        else
            foreach (UIButtonMessage m in msgs)
                if (string.IsNullOrEmpty(m.functionName)) did.Add("button with no function name (give METHOD)");
                else
                {
                    // Without METHOD, each button message sends its own function name, with the
                    // clicked object as the argument.
                    GameObject target = m.target ? m.target : go;
                    Engine.SendMessage(target, m.functionName, go);
                    did.Add(m.functionName + " on " + target.name);
                }
        UIToggle.current = null;
        Console.WriteLine(did.Count == 0 ? "clicked (nothing listens)" : "clicked: " + string.Join(", ", did));
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        UIEventListener l = Comp<UIEventListener>(go);
        if (l == null) { Console.WriteLine("nothing listens"); return; }
        // While the fight's lock overlay is up it lies over the board, so a touch there hits it, not the piece.
        if (Engine.FindActiveWhere(g => g.name == "obj_lockChessPlate") != null) { Console.WriteLine("blocked by obj_lockChessPlate"); return; }
        // The events go in the order press, one frame, drag by the whole delta, one frame,
        // release. Each event fires only if its delegate is set.
        if (l.onPress != null) Guard(() => l.onPress(go, true));
        Frames(1);
        if (l.onDrag != null) Guard(() => l.onDrag(go, new Vector2(dx, dy)));
        Frames(1);
        if (l.onPress != null) Guard(() => l.onPress(go, false));
        Console.WriteLine("dragged");
    }

    /// <summary>
    /// Builds a one-line summary: the name, then one tag for each component that the chain below
    /// recognises.
    /// </summary>
    static string Describe(GameObject go)
    {
        List<string> parts = new List<string> { go.name };
        // The prefab name is added only when the object's name does not already start with it. So
        // "chess_1" made from "chess" gets no tag.
        if (Engine.PrefabOf(go) != null && !go.name.StartsWith(Engine.PrefabOf(go))) parts.Add("<" + Engine.PrefabOf(go) + ">");
        // Each component adds at most one tag, checked in this order. UIButton and UIImageButton
        // share a single "[button]". Components not matched above show their type name in braces
        // only if they come from an assembly other than the host's.
        foreach (Component c in Engine.ComponentsOf(go))
        {
            if (c is UILabel lbl) parts.Add("\"" + (lbl.text ?? "").Replace("\n", "\\n") + "\"");
            else if (c is UISprite spr && !string.IsNullOrEmpty(spr.spriteName)) parts.Add("[sprite " + spr.spriteName + "]");
            else if (c is UIInput inp) parts.Add("[input \"" + inp.value + "\"]");
            else if (c is UISlider sl) parts.Add("[slider " + sl.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
            else if (c is UIToggle tg) parts.Add("[toggle " + (tg.value ? "on" : "off") + "]");
            else if (c is UIButtonMessage bm) parts.Add("[button" + (string.IsNullOrEmpty(bm.functionName) ? "" : " " + bm.functionName) + "]");
            else if (c is UIEventListener) parts.Add("[listener]");
            else if ((c is UIButton || c is UIImageButton) && !parts.Contains("[button]")) parts.Add("[button]");
            else if (c is Collider col && !col.enabled) parts.Add("[disabled]");
            else if (c.GetType().Assembly != typeof(Engine).Assembly) parts.Add("{" + c.GetType().Name + "}");
        }
        return string.Join(" ", parts);
    }

    static void Show(GameObject go, int depth)
    {
        // A self-inactive object is skipped together with its whole subtree. Each depth level
        // indents by two spaces.
        if (!go.activeSelf) return;
        Console.WriteLine(new string(' ', depth * 2) + Describe(go));
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same whatever the machine's locale is.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Boots the game and lets three frames pass. It then reads one command per line, and after
    /// each command three more frames run so its effects settle before the next read. It returns 0
    /// on quit, at the end of input, or once the game requests quit.
    /// </summary>
    static int Main()
    {
        Engine.Boot();
        Console.WriteLine("scene " + Application.loadedLevelName + " (log: " + System.IO.Path.Combine(Application.persistentDataPath, "log.txt") + ")");
        Frames(3);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting drops empty entries, so runs of spaces collapse. The text given to "type"
            // is rejoined with single spaces.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            string[] rest;
            GameObject go;
            switch (w[0])
            {
                case "wait":
                    // A bare "wait" runs one frame. "wait 2" runs Math.Round(2 / (1/30)) = 60
                    // frames.
                    Frames(w.Length > 1 ? (int)Math.Round(Num(w[1]) / Dt) : 1);
                    Console.WriteLine("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " scene " + Application.loadedLevelName);
                    break;
                case "click":
                    go = ResolvePrefix(w, 1, 0, out rest);
                    if (go == null) Console.WriteLine("no object " + string.Join(" ", w.Skip(1)));
                    else Click(go, rest.Length > 0 ? rest[0] : null);
                    break;
                case "drag":
                    // Needs at least a path and two numbers. keep = 2 keeps the last two words out
                    // of the path, for DX and DY.
                    go = w.Length >= 4 ? ResolvePrefix(w, 1, 2, out rest) : null;
                    if (go == null) Console.WriteLine("usage: drag PATH DX DY (no such object)");
                    else Drag(go, Num(w[w.Length - 2]), Num(w[w.Length - 1]));
                    break;
                case "type":
                    go = ResolvePrefix(w, 1, 0, out rest);
                    if (go == null) Console.WriteLine("no object " + string.Join(" ", w.Skip(1)));
                    else
                    {
                        string text = string.Join(" ", rest);
                        go.GetComponent<UIInput>().value = text;
                        Console.WriteLine("typed \"" + text + "\"");
                    }
                    break;
                case "show":
                    if (w.Length == 1) foreach (GameObject root in Engine.Roots) Show(root, 0);
                    else
                    {
                        // "show" resolves all the remaining words as one path, with no prefix
                        // search.
                        go = Resolve(string.Join(" ", w.Skip(1)));
                        if (go == null) Console.WriteLine("no object " + string.Join(" ", w.Skip(1)));
                        else Show(go, 0);
                    }
                    // A lone "." marks the end of the listing for whoever reads the output.
                    Console.WriteLine(".");
                    break;
                case "scene":
                    Console.WriteLine("scene " + Application.loadedLevelName + " (roots: " + string.Join(", ", Engine.Roots.Select(r => r.name)) + ")");
                    break;
                case "quit":
                    // Returns at once, skipping the frames that would otherwise follow the
                    // command.
                    return 0;
                default:
                    Console.WriteLine("unknown command " + w[0] + " (wait, click, drag, type, show, scene, quit)");
                    break;
            }
            Frames(3);
        }
        if (Engine.QuitRequested) Console.WriteLine("application quit");
        return 0;
    }
}
