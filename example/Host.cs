/*
 * Turns each typed line into input for the static Engine and then runs fixed 1/60-second frames,
 * so the scene's Update code sees that input before Engine clears it at the frame's end. The field
 * initializer builds the Scene before the constructor runs its first frame, and that frame gives
 * every active behaviour its Start. Apart from the Engine's statics, the only state is quit, which
 * is set once OnApplicationQuit has gone out.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the scene: runs frames at 60 a second on typed commands, one a line.
/// </summary>
public class Host
{
    public const string Commands = "tap NAME | key NAME | type NAME TEXT | wait SECONDS | focus on|off | pause on|off | answer yes|no | show | quit";

    public readonly Scene scene = new Scene();
    public bool quit;

    public Host()
    {
        Frame();
    }

    public void Run(string line)
    {
        // Splitting into at most three words keeps the text whole: "type NameInput Taro Y" gives
        // type, NameInput and "Taro Y"; a blank line gives no words and returns before the quit
        // check.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "tap":
                GameObject target = GameObject.Find(arg);
                // The tap runs as this frame's input, after the Start calls and before Update, so
                // the Updates of the same frame see the click.
                if (target) Frame(() => Tap(target));
                else Console.WriteLine("No active object named " + arg);
                break;
            case "key":
                // arg must name a KeyCode such as Escape; the key reads as down only for the one
                // frame that follows.
                Engine.PressKey(Enum.Parse<KeyCode>(arg));
                Frame();
                break;
            case "type":
                InputField field = GameObject.Find(arg)?.GetComponent<InputField>();
                if (field) field.text = words.Length > 2 ? words[2] : string.Empty;
                else Console.WriteLine("No active input field named " + arg);
                Frame();
                break;
            case "wait":
                // Seconds become frames at 60 a second: "wait 0.5" rounds 30 to 30 frames, zero or
                // less runs none, and a quit request stops the loop early.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.quitRequested; i--) Frame();
                break;
            case "focus":
                Engine.SendMessage("OnApplicationFocus", arg == "on");
                Frame();
                break;
            case "pause":
                Engine.SendMessage("OnApplicationPause", arg == "on");
                Frame();
                break;
            case "answer":
                if (!DialogManager.Instance.Answer(arg == "yes")) Console.WriteLine("No dialog is open");
                Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Commands: " + Commands);
                break;
        }
        // This is checked after every command, so a quit asked for during any frame is seen; quit
        // keeps OnApplicationQuit to a single send.
        if (Engine.quitRequested && !quit)
        {
            Engine.SendMessage("OnApplicationQuit");
            quit = true;
        }
    }

    static void Frame(Action input = null)
    {
        Engine.Frame(1f / 60, input);
    }

    // A press and release in one frame: the pointer-down triggers, then the click or the toggle's flip.
    static void Tap(GameObject target)
    {
        Engine.Click(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger)
            foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown).ToList())
                entry.callback.Invoke(new PointerEventData());
        Button button = target.GetComponent<Button>();
        if (button && button.interactable) button.onClick.Invoke();
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
    }

    void Show()
    {
        Console.WriteLine("panel: " + (PanelManager.Name)scene.panelChanger.panelNumber);
        foreach (Text text in Engine.Live<Text>()) Console.WriteLine(text.name + ": " + text.text);
        foreach (SpriteRenderer sprite in Engine.Live<SpriteRenderer>())
            Console.WriteLine((sprite.transform.parent == scene.doorGenerator.transform ? "door" : "sprite " + sprite.name) + ": " + sprite.sprite?.name);
    }
}
