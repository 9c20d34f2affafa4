/*
 * Drives the game one typed command at a time. The constructor clears the host, seeds Unity's
 * random generator so that a seed repeats a run, loads the scene, and runs one second of frames
 * before printing. Do turns a line into pointer, click or key input, then runs 60 frames of 1/60 s
 * each. It then prints the screens, the nine columns, the next tile and both cameras. AimPoint
 * picks a screen point for a column by casting rays from the main camera, and TilesOf lists a
 * column's tiles from the bottom up.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

/// <summary>
/// The host's frame loop and screen: turns typed lines into input, runs a second of frames after each
/// and prints what the screen would show. Log lines are printed as they happen.
/// </summary>
public class Session
{
    /// <summary>
    /// Sixty frames of this step make one second of game time, the span that each command runs.
    /// </summary>
    public const float FrameTime = 1 / 60f;

    public GameScene scene;
    readonly TextWriter output;
    /// <summary>
    /// The overlay list printed last. RunFrames prints a new line only when a frame's list differs,
    /// so a steady overlay is reported once.
    /// </summary>
    string lastDraws = "none";

    public Session(TextWriter output, int seed)
    {
        this.output = output;
        // Must come first, because Reset clears the log and onLog and would drop the handler added
        // two lines below.
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        Host.onLog += line => output.WriteLine("log: " + line);
        scene = GameScene.Load();
        RunFrames(60);
        PrintScreen();
    }

    /// <summary>aim C, drop C, click NAME, key NAME (T, O, Cancel), wait N.</summary>
    public void Do(string line)
    {
        // Splitting into at most two pieces keeps any spaces inside the argument, so a button name
        // may contain spaces.
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1].Trim() : "";
        int number;
        // A failed parse leaves number at 0. The checks below reject 0 for aim and drop but accept
        // it for wait, where wait 0 only prints.
        bool isNumber = int.TryParse(arg, out number);
        if ((command == "aim" || command == "drop") && isNumber && number >= 1 && number <= 9)
        {
            var point = AimPoint(number);
            Host.SetPointer(point, true);
            // One frame runs with the button held. Releasing afterwards makes SetPointer mark a
            // release, which the first of the 60 frames below sees. Plain aim leaves the button
            // held.
            if (command == "drop")
            {
                Host.Frame(FrameTime);
                Host.SetPointer(point, false);
            }
        }
        else if (command == "click" && arg != "")
        {
            // FindObjectsOfType returns only active objects, so a button on a hidden screen reads
            // as missing. For duplicate names such as Restart, the first one found wins.
            var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == arg);
            if (button == null)
            {
                output.WriteLine("no button " + arg + " on the screen");
                return;
            }
            // Guard logs an exception thrown by a click handler instead of ending the session.
            Host.Guard(button.onClick.Invoke);
        }
        else if (command == "key" && (arg == "T" || arg == "O")) Host.PressKey(arg == "T" ? KeyCode.T : KeyCode.O);
        else if (command == "key" && arg == "Cancel") Host.PressButton("Cancel");
        else if (command == "wait" && isNumber && number >= 0)
        {
            // Returns early to skip the extra 60 frames that the other commands get.
            RunFrames(number);
            PrintScreen();
            return;
        }
        else
        {
            output.WriteLine("unknown line; use: aim C, drop C (columns 1-9), click NAME, key T|O|Cancel, wait N");
            return;
        }
        RunFrames(60);
        PrintScreen();
    }

    /// <summary>
    /// A screen point over the column's top face where the main camera sees that column and not one in
    /// front of it, as a player would aim; the middle of the top face when none is seen.
    /// </summary>
    public Vector3 AimPoint(int column)
    {
        // column is 1-based here; Do has already limited it to 1 to 9.
        var container = scene.columns[column - 1];
        float top = container.position.y + container.height;
        // top ends at the highest point of the stack: the container's own top or the highest tile
        // top, whichever is greater.
        foreach (var tile in TilesOf(container)) top = Mathf.Max(top, tile.position.y + tile.height);
        Vector3? middle = null;
        // Nine candidates are tried: the centre first, then offsets of 0.4 in x and z. Each sits
        // 0.05 below the top so the ray meets the top face. The first whose hit belongs to a Tile
        // in this container wins.
        foreach (float dx in new[] { 0, -0.4f, 0.4f })
            foreach (float dz in new[] { 0, -0.4f, 0.4f })
            {
                var point = scene.mainCamera.WorldToScreenPoint(new Vector3(container.position.x + dx, top - 0.05f, container.position.z + dz));
                // Keeps the first, centre point. It is returned when no ray reaches this column,
                // for example when a taller column in front hides it.
                middle = middle ?? point;
                RaycastHit hit;
                if (Physics.Raycast(scene.mainCamera.ScreenPointToRay(point), out hit)
                    && hit.transform.GetComponentInParent<Tile>().parentContainer == container) return point;
            }
        return middle.Value;
    }

    public static Tile[] TilesOf(TileContainer container)
    {
        // Sorted by height, so tiles are listed bottom to top. The container itself is left out.
        return UnityEngine.Object.FindObjectsOfType<Tile>()
            .Where(x => x.parentContainer == container && x != container).OrderBy(x => x.position.y).ToArray();
    }

    void RunFrames(int count)
    {
        // Stops early once the application has quit, so no frames run after OnApplicationQuit.
        for (int i = 0; i < count && !Host.hasQuit; i++)
        {
            Host.Frame(FrameTime);
            // Each drawn texture is named by its type and instance id, so a texture drawn twice in
            // a frame appears twice.
            var draws = Host.draws.Count == 0 ? "none" : string.Join(", ", Host.draws.Select(x => x.GetType().Name + " #" + x.GetInstanceID()));
            if (draws != lastDraws) output.WriteLine("overlays drawn: " + draws);
            lastDraws = draws;
        }
        if (Host.hasQuit) output.WriteLine("the application has quit");
    }

    public void PrintScreen()
    {
        if (Host.hasQuit) return;
        foreach (var screen in UnityEngine.Object.FindObjectsOfType<GameUI>())
        {
            var buttons = screen.GetComponentsInChildren<Button>().Select(x => x.name);
            output.WriteLine("screen " + screen.name + ": buttons " + string.Join(", ", buttons)
                + ", alpha " + screen.GetComponent<CanvasGroup>().alpha.ToString("F2"));
            foreach (var text in screen.GetComponentsInChildren<Text>())
                if (!text.GetComponent<Button>() && !text.transform.parent.GetComponent<UIContentCollectedTile>())
                    output.WriteLine("  " + text.name + ": " + text.text);
            foreach (var item in screen.GetComponentsInChildren<UIContentCollectedTile>())
                output.WriteLine("  collected level " + item.level + ": " + item.count);
        }
        output.WriteLine("board: score " + GameManager.Instance.score + ", best " + GameManager.Instance.bestScore);
        for (int i = 0; i < 9; i++)
        {
            // Each tile prints its level, with * when it is frozen. A column holding levels 1 and
            // 3 with the top one frozen prints 1 3*.
            var tiles = TilesOf(scene.columns[i]).Select(x => x.level + (x.isFreezed ? "*" : ""));
            output.WriteLine("  column " + (i + 1) + ": " + string.Join(" ", tiles) + (scene.hints[i].material.color.a > 0.01f ? "  (hint)" : ""));
        }
        // The next tile is the first Tile with no container, the one waiting to be dropped.
        var next = UnityEngine.Object.FindObjectsOfType<Tile>().FirstOrDefault(x => x.parentContainer == null);
        output.WriteLine("  next tile: " + (next == null ? "none" : next.level + " at " + next.position));
        output.WriteLine("overlays drawn: " + Host.draws.Count);
        PrintCamera(scene.mainCamera);
        PrintCamera(scene.copyCamera);
    }

    void PrintCamera(Camera camera)
    {
        var forward = camera.transform.forward;
        // Yaw and pitch come from the forward vector. The main camera, pitched 53.13 degrees,
        // starts with forward (0, -0.8, 0.6), which prints yaw 0 and pitch 53.
        output.WriteLine(string.Format("camera {0}: at {1}, yaw {2:F0}, pitch {3:F0}, size {4}", camera.name, camera.transform.position,
            Math.Atan2(forward.x, forward.z) * 180 / Math.PI, Math.Asin(-forward.y) * 180 / Math.PI, camera.orthographicSize));
    }
}
