/*
 * Turns text commands into game input. The constructor resets the engine, points its output and
 * the prefs file where they were given, builds the assets, registers the two scene builders and
 * loads TitleScene. Run reads one command and maps it to a key press, a button click, pointer
 * events, movement, talking or waiting, then advances one frame. Show walks the active objects
 * down from the engine roots and prints their texts and usable buttons by path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// 엔진이 하던 일을 대신한다: 에셋을 만들고 두 씬을 등록한 뒤 TitleScene을 불러오고,
/// 입력된 명령을 입력으로 바꾼 다음 한 프레임씩 돌린다.
/// </summary>
public class Host
{
    public readonly Assets assets;

    public Host(string prefsFile = "PlayerPrefs.txt", bool testMode = false, TextWriter output = null)
    {
        // This runs first so that the output, the scene registrations and the scene load below all
        // apply to a freshly reset engine.
        Engine.Reset();
        Engine.Out = output ?? Console.Out;
        PlayerPrefs.FilePath = prefsFile;
        assets = new Assets();
        Scenes scenes = new Scenes(assets, testMode);
        Engine.RegisterScene("TitleScene", scenes.Title);
        Engine.RegisterScene("GameScene", scenes.Game);
        Engine.LoadScene("TitleScene");
    }

    public bool Quitted => Engine.Quitted;

    /// <summary>명령 한 줄을 처리하고 한 프레임을 돌린다. wait는 그 시간만큼 돌린다.</summary>
    public void Run(string line)
    {
        // The line is split into at most two parts, the command and the rest. For example, "move 1
        // 0" gives "move" and "1 0".
        string[] args = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or any line after the game has quit, does nothing and advances no frame.
        if (args.Length == 0 || Quitted) return;
        string arg = args.Length > 1 ? args[1].Trim() : "";
        switch (args[0])
        {
            case "key":
                if (Enum.TryParse(arg, out KeyCode key)) Engine.PressKey(key);
                else Say("없는 키: " + arg);
                break;
            case "click":
                GameObject clicked = Find(arg);
                // Find has already reported a missing object. The break still lets the frame after
                // the switch run.
                if (clicked == null) break;
                Button button = clicked.GetComponent<Button>();
                if (button == null) Say("누를 버튼이 없습니다: " + arg);
                else if (!button.interactable) Say("누를 수 없는 버튼입니다: " + arg);
                else button.onClick.Invoke();
                break;
            case "enter":
            case "exit":
                EventTriggerType type = args[0] == "enter" ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit;
                GameObject target = Find(arg);
                if (target == null) break;
                foreach (EventTrigger trigger in target.GetComponents<EventTrigger>())
                    foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type).ToArray())
                        entry.callback.Invoke(new BaseEventData());
                break;
            case "move":
                // Invariant culture makes "0.5" parse the same on every locale. Fewer than two
                // numbers throws, and Main's loop reports the error.
                float[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Vector2 value = new Vector2(xy[0], xy[1]);
                Engine.SetAxes(value);
                Find("Player")?.SendMessage("OnMove", new InputValue(value));
                break;
            case "talk":
                Find("Player")?.SendMessage("OnTalk");
                break;
            case "wait":
                // Seconds are turned into frames. The loop starts at 1 because the frame after the
                // switch makes the last one: if the division rounds to 3, the loop runs two frames
                // and the third follows. If it rounds to 0, one frame still runs.
                int frames = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime);
                for (int i = 1; i < frames && !Quitted; i++) Engine.Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                // Quit returns without advancing a frame.
                return;
            default:
                Say("모르는 명령입니다: " + args[0]);
                // An unknown command also advances no frame.
                return;
        }
        if (!Quitted) Engine.Frame();
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Say("찾을 수 없습니다: " + path);
        return go;
    }

    static void Say(string text)
    {
        Engine.Out.WriteLine(text);
    }

    /// <summary>화면: 켜져 있는 Text(경로: 내용)와 누를 수 있는 Button([경로])</summary>
    void Show()
    {
        foreach (GameObject root in Engine.Roots) Show(root, root.name);
    }

    void Show(GameObject go, string path)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeInHierarchy) return;
        Text text = go.GetComponent<Text>();
        // Newlines are shown as " / " so that each text prints on one line.
        if (text != null && text.text != "") Say(path + ": " + text.text.Replace("\n", " / "));
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable) Say("[" + path + "]");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            Show(child, path + "/" + child.name);
        }
    }
}
