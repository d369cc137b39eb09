/*
 * Runs the static Engine by hand from text commands. Run takes a snapshot with Screen, applies one
 * action and steps Engine.Frame as many times as the action needs. Print then writes only the
 * entries that differ from the snapshot. Engine keeps all state in static fields, so Levels and
 * Build must be set before the first load. A load takes effect only at the end of a frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host: plays the engine's part for the scenes of Scenes.cs. It loads the bus showroom and prints it, then
// takes one command a line from standard input (load, click, key, wait, enter, wheels, show) and prints what
// was logged and what changed on the screen.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.Levels = Scenes.Levels;
Engine.Build = Scenes.Build;
// This only queues the load; the frame that Run steps afterwards builds the scene, and Print then
// shows the scene in full.
Run("load BusSelectionScene");
string line;
while ((line = Console.ReadLine()) != null) Run(line);

static void Run(string line)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) return;
    Console.WriteLine("> " + line);
    var arg = words.Length > 1 ? words[1] : "";
    // target can be a hidden object, which enter and show need. main comes from Find, which sees
    // only shown objects, so a hidden Main makes enter an unknown command.
    var target = Engine.Objects.FirstOrDefault(o => o.name == arg);
    var main = GameObject.Find("Main");
    var scene = Engine.Objects;
    var before = Screen();
    var frames = 1;
    switch (words[0])
    {
        case "load":
            if (int.TryParse(arg, out var index)) Application.LoadLevel(index);
            else Application.LoadLevel(arg);
            break;
        case "click":
            var button = Engine.Objects.Where(o => o.name == arg && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            // A hidden, absent or non-interactable button is refused without stepping a frame, so
            // no script runs.
            if (button == null || !button.interactable)
            {
                Console.WriteLine(button == null ? $"No shown button {arg}" : $"{arg} is not interactable");
                return;
            }
            button.onClick.Invoke();
            break;
        // The key counts as down for one frame only, because Frame resets Engine.Key at its end.
        case "key" when Enum.TryParse<KeyCode>(arg, out var key):
            Engine.Key = key;
            break;
        case "wait" when float.TryParse(arg, out var seconds):
            // For example, wait 0.5 steps 30 frames of 1/60 s, and any value under 1/120 s rounds
            // to zero frames.
            frames = (int)Math.Round(seconds * 60);
            break;
        case "enter" when target != null && main != null:
            target.SendMessage("OnTriggerEnter", main.GetComponent<Collider>());
            break;
        case "wheels" when words.Length == 3 && float.TryParse(words[1], out var rpm) && float.TryParse(words[2], out var steer):
            foreach (var wheel in Engine.Objects.SelectMany(o => o.components).OfType<WheelCollider>())
            {
                wheel.rpm = rpm;
                wheel.steerAngle = steer;
            }
            break;
        case "show" when target != null:
            target.SetActive(true);
            break;
        // Also reached when a case's guard fails, for example an unknown key name or a number that
        // doesn't parse.
        default:
            Console.WriteLine("Unknown command or object: " + line);
            return;
    }
    for (int i = 0; i < frames; i++) Engine.Frame();
    // After a load, the new scene is printed as built against an empty snapshot. One more frame
    // then runs its Start and Update, so the final diff shows what they changed.
    if (Engine.Objects != scene)
    {
        before = Print(new Dictionary<string, string>());
        Engine.Frame();
    }
    Print(before);
    // isPlaying never clears by itself, so it is reset here to report each sound only in the
    // command that played it.
    foreach (var sound in Engine.Objects.Select(o => o.audio).Where(a => a != null)) sound.isPlaying = false;
}

// Prints what differs from the screen before; a newly loaded scene is printed whole, as built.
static Dictionary<string, string> Print(Dictionary<string, string> before)
{
    var after = Screen();
    foreach (var (k, v) in after.Where(p => before.GetValueOrDefault(p.Key) != p.Value)) Console.WriteLine($"{k}: {v}");
    // Keys containing a space belong to components, the time scale or PlayerPrefs. They are
    // skipped here, so a sound that stops playing is not reported as destroyed.
    foreach (var k in before.Keys.Where(k => !k.Contains(' ') && !after.ContainsKey(k))) Console.WriteLine($"{k}: destroyed");
    return after;
}

static Dictionary<string, string> Screen()
{
    var screen = new Dictionary<string, string> { ["level"] = Application.loadedLevelName, ["time scale"] = Time.timeScale.ToString() };
    foreach (var o in Engine.Objects)
    {
        var t = o.transform;
        // Objects with the same name share one key, and the later one in the list wins. A zero
        // position or rotation is left out.
        screen[o.name] = (o.activeSelf ? "shown" : "hidden") + (t.position.Equals(default(Vector3)) ? "" : " at " + t.position)
            + (t.eulerAngles.Equals(default(Vector3)) ? "" : " turned " + t.eulerAngles);
        foreach (var c in o.components)
        {
            var key = o.name + " " + c.GetType().Name;
            switch (c)
            {
                case Text text: screen[key] = (text.enabled ? "" : "(disabled) ") + '"' + text.text + '"'; break;
                case Button b: screen[key] = b.interactable ? "interactable" : "not interactable"; break;
                case Image i: screen[key] = "fill " + i.fillAmount; break;
                // An AudioSource that is not playing gets no entry, and a Transform matches no
                // case, so neither is listed.
                case AudioSource a when a.isPlaying: screen[key] = "played"; break;
                case MonoBehaviour m: screen[key] = m.enabled ? "enabled" : "disabled"; break;
                case WheelCollider w: screen[key] = "brakeTorque " + w.brakeTorque; break;
            }
        }
    }
    foreach (var (k, v) in Engine.Prefs) screen["PlayerPrefs " + k] = v.ToString();
    return screen;
}
