/*
 * Reads one typed command at a time and turns it into engine actions: fixed-length frames, key
 * presses, scene loads, pointer events sent straight to components, and a printed tree of the
 * scene. Execute splits a line on spaces and dispatches on the first word. Each case guard checks
 * the argument count, so a wrong count falls through to the bad command message. Click and Show
 * locate objects through Find, which walks active children by name, while Drag and Click build
 * their pointer events through Send.
 */
using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The typed commands: the player's input and a look at the screen, with the frame loop at a fixed step.
public static class Commands
{
    /// <summary>
    /// One frame is 1/30 s; wait, drag, key and scene all advance time in these steps.
    /// </summary>
    public const float Step = 1f / 30;

    /// <summary>
    /// Rounds the duration to whole frames: wait 1 runs 30 frames, wait 0.01 rounds 0.3 down to
    /// none, and a negative duration runs none.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Step); n > 0; n--) PlayerLoop.Frame(Step);
    }

    /// <summary>
    /// Returns false only for quit, which ends the input loop in Program; every other line,
    /// including bad ones, returns true.
    /// </summary>
    public static bool Execute(string line)
    {
        // Runs of spaces give no empty entries, so a blank line has length zero and is ignored.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        try
        {
            switch (a[0])
            {
                case "quit": return false;
                case "wait" when a.Length == 2: Wait(F(a[1])); return true;
                case "drag" when a.Length == 5: Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4]))); return true;
                case "click" when a.Length == 2: Click(a[1]); return true;
                case "key" when a.Length == 2:
                    // An unknown key name breaks out of the switch and is reported as a bad
                    // command.
                    if (!Enum.TryParse(a[1], true, out KeyCode key)) break;
                    Input.PressKey(key);
                    PlayerLoop.Frame(Step);
                    return true;
                // Only indices 0 and 1 pass, one for each of the two scenes Scenes.Register hands
                // over; anything else is a bad command.
                case "scene" when a.Length == 2 && int.TryParse(a[1], out int n) && n >= 0 && n < 2:
                    SceneManager.LoadScene(n);
                    PlayerLoop.Frame(Step);
                    return true;
                // show with no argument prints every root; with a path it prints just that
                // subtree.
                case "show" when a.Length < 3: Show(a.Length == 2 ? a[1] : null); return true;
            }
            // Reached by an unknown word, a failed guard or a break.
            Console.WriteLine("bad command: " + line.Trim());
        }
        catch (FormatException) { Console.WriteLine("bad number in: " + line.Trim()); }
        // Like the engine, an exception in a script called from input is logged and the game goes on.
        catch (Exception e) { Console.WriteLine(e); }
        return true;
    }

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses the same under any machine locale; bad text throws
    /// FormatException, which Execute reports.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Splits the path on slashes, picks the first root transform with the first name, then
    /// descends one name at a time through Child; any missing step gives null. The root is matched
    /// without an activity check, but each child must be active. Example: Canvas/Menu/Settings
    /// finds Canvas, then its child Menu, then Settings.
    /// </summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var t = Roots().FirstOrDefault(r => r.gameObject.name == names[0]);
        for (int i = 1; i < names.Length && t != null; i++) t = Child(t, names[i]);
        return t == null ? null : t.gameObject;
    }

    // A name, or #N for the N-th child (clones of one template share a name).
    static Transform Child(Transform t, string name)
    {
        // A matching name wins over the #N form, so a child literally named #2 is found by name
        // first.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.name == name && t.GetChild(i).gameObject.activeSelf) return t.GetChild(i);
        // Example: #2 returns the third child when there are at least three and it is active; a
        // bad number or an index out of range gives null.
        return name.StartsWith("#") && int.TryParse(name.Substring(1), out int n) && n >= 0 && n < t.childCount
            && t.GetChild(n).gameObject.activeSelf ? t.GetChild(n) : null;
    }

    /// <summary>
    /// Root transforms are the ones without a parent.
    /// </summary>
    static Transform[] Roots() => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();

    /// <summary>
    /// Calls every component of type T on the object itself, not on its parents or children, with
    /// one shared event carrying the screen position and the object as the raycast hit. The
    /// returned count lets callers tell whether anything listened.
    /// </summary>
    static int Send<T>(GameObject go, Vector2 position, Action<T, PointerEventData> call)
    {
        if (go == null) return 0;
        var e = new PointerEventData(null) { position = position, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
        var handlers = go.GetComponents<T>();
        foreach (var h in handlers) call(h, e);
        return handlers.Length;
    }

    static void Drag(Vector2 from, Vector2 to)
    {
        // The first Slider in the scene is taken as the swipe area; a scene without one, such as
        // Effects, only gets a message.
        var area = UnityEngine.Object.FindObjectsOfType<Slider>().FirstOrDefault();
        if (area == null)
        {
            Console.WriteLine("no swipe area in this scene");
            return;
        }
        var go = area.gameObject;
        Send<IPointerDownHandler>(go, from, (h, e) => h.OnPointerDown(e));
        Send<IBeginDragHandler>(go, from, (h, e) => h.OnBeginDrag(e));
        // Ten frames, each followed by a drag event a tenth further along: from (0,0) to (100,0)
        // sends x = 10, 20 ... 100, so the drag spans a third of a second.
        for (int i = 1; i <= 10; i++)
        {
            PlayerLoop.Frame(Step);
            Send<IDragHandler>(go, from + (to - from) * (i / 10f), (h, e) => h.OnDrag(e));
        }
        Send<IEndDragHandler>(go, to, (h, e) => h.OnEndDrag(e));
    }

    static void Click(string path)
    {
        var go = Find(path);
        if (go == null)
        {
            Console.WriteLine("no active object at " + path);
            return;
        }
        // The root decides which coordinate space the click position uses.
        var root = go.transform;
        while (root.parent != null) root = root.parent;
        // Objects under a root named Canvas already sit in screen pixels; others are world objects
        // projected through the main camera. Example: Canvas/Menu/Settings, at local (380, 820)
        // under a canvas at (540, 960), clicks at (920, 1780).
        Vector2 p = root.gameObject.name == "Canvas" ? go.transform.position : Camera.main.WorldToScreenPoint(go.transform.position);
        // Both sends always run because their counts are added rather than short-circuited; the
        // message appears only when neither found a handler.
        if (Send<IPointerDownHandler>(go, p, (h, e) => h.OnPointerDown(e)) + Send<IPointerClickHandler>(go, p, (h, e) => h.OnPointerClick(e)) == 0)
            Console.WriteLine("nothing to click at " + path);
    }

    static void Show(string path)
    {
        var go = path == null ? null : Find(path);
        if (path == null) foreach (var r in Roots()) Print(r, 0);
        else if (go == null) Console.WriteLine("no active object at " + path);
        else Print(go.transform, 0);
    }

    /// <summary>
    /// At most two decimals with the invariant culture: 3.14159 prints as 3.14 and 2 as 2.
    /// </summary>
    static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// Missing references print as none.
    /// </summary>
    static string Name(UnityEngine.Object o) => o == null ? "none" : o.name;

    /// <summary>
    /// Prints one line per object, indented two spaces per depth, with its world position and only
    /// the extra details that apply, then recurses into active children only.
    /// </summary>
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        var s = new string(' ', 2 * depth) + go.name + " (" + N(t.position.x) + ", " + N(t.position.y) + ")";
        // Compared after formatting, so an angle that rounds to 0 at two decimals, such as 0.004,
        // is left out.
        if (N(t.eulerAngles.z) != "0") s += " rot=" + N(t.eulerAngles.z);
        var sc = t.localScale;
        // Only x is shown when y equals x: (2, 2, 1) prints scale=2 and (1, 0.5, 1) prints
        // scale=1,0.5; z only decides whether the field appears.
        if (sc != Vector3.one) s += " scale=" + N(sc.x) + (sc.y != sc.x ? "," + N(sc.y) : "");
        var target = go.GetComponent<HitTarget>();
        if (target != null) s += " health=" + target.health;
        var text = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (text != null) s += " \"" + text.text?.Replace("\n", "\\n") + "\"";
        var img = go.GetComponent<Image>();
        // fill is added only when the image is partly filled.
        if (img != null) s += " image=" + Name(img.sprite) + " color=(" + N(img.color.r) + "," + N(img.color.g) + "," + N(img.color.b) + "," + N(img.color.a) + ")"
            + (img.fillAmount < 1 ? " fill=" + N(img.fillAmount) : "");
        var sr = go.GetComponent<SpriteRenderer>();
        if (sr != null) s += " sprite=" + Name(sr.sprite);
        var anim = go.GetComponent<Animation>();
        // Only the most recently played clip is shown.
        if (anim != null && anim.played.Count > 0) s += " anim=" + anim.played[anim.played.Count - 1];
        var audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.playCount > 0) s += " sounds=" + audio.playCount;
        var ps = go.GetComponent<ParticleSystem>();
        if (ps != null && ps.isPlaying) s += " playing";
        // Reads the Spine entry on track 0; the null-conditional call leaves track null when there
        // is no SkeletonAnimation.
        var track = go.GetComponent<SkeletonAnimation>()?.AnimationState.GetCurrent(0);
        if (track != null) s += " spine=" + track.Animation?.name + "@" + N(track.trackTime);
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1);
    }
}
