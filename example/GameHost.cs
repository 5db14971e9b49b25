// The host's part that Unity plays on a phone: loads the saved prefs, builds the main scene, runs
// frames, feeds the finger and the back key, taps buttons, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    public const float FrameSeconds = 1 / 30f;
    Vector2 finger;

    public GameHost(string prefsFile)
    {
        PlayerLoop.Unload();
        PlayerPrefs.Load(prefsFile);
        MainScene.Build();
    }

    public void Save() => PlayerPrefs.Save();

    public void Wait(float seconds)
    {
        for (int i = 0, n = Mathf.RoundToInt(seconds / FrameSeconds); i < n; i++) PlayerLoop.Step(FrameSeconds);
    }

    // Taps the button on the object called name as a finger would; says why when it can't.
    public string Click(string name)
    {
        var (go, why) = Reachable(name);
        var button = go?.GetComponent<Button>();
        if (go != null && button == null) why = name + " is not a button";
        else if (why == null && !button.interactable) why = name + " is not interactable";
        if (why != null) return why;
        button.onClick.Invoke();
        return "";
    }

    public string Slide(string name, float value)
    {
        var (go, why) = Reachable(name);
        var slider = go?.GetComponent<Slider>();
        if (go != null && slider == null) why = name + " is not a slider";
        if (why != null) return why;
        slider.value = value;
        return "";
    }

    (GameObject, string) Reachable(string name)
    {
        var all = PlayerLoop.SceneObjects(true).Where(g => g.name == name).ToList();
        var go = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        if (go == null) return (null, "no " + name + " on the screen");
        if (!go.activeInHierarchy) return (go, name + " is hidden");
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.blocksRaycasts)
                return (go, name + " takes no taps now (" + t.name + " is switching)");
        return (go, null);
    }

    public void Touch(float x, float y) => Finger(TouchPhase.Began, new Vector2(x, y));
    public void Drag(float x, float y) => Finger(TouchPhase.Moved, new Vector2(x, y));
    public void Release() => Finger(TouchPhase.Ended, finger);

    void Finger(TouchPhase phase, Vector2 at)
    {
        finger = at;
        Input.SetFinger(phase, at);
        PlayerLoop.Step(FrameSeconds);
    }

    public void Back()
    {
        Input.PressEscape();
        PlayerLoop.Step(FrameSeconds);
    }

    public void Pause() => PlayerLoop.SetApplicationPause(true);
    public void Resume() => PlayerLoop.SetApplicationPause(false);

    // The active screens, each visible text and each fill bar.
    public string Show()
    {
        var sb = new StringBuilder();
        var canvas = GameObject.Find("Canvas").transform;
        var screens = canvas.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name);
        sb.AppendLine("Screens: " + string.Join(", ", screens));
        foreach (var text in PlayerLoop.SceneObjects(false).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != ""))
            sb.AppendLine(text.name + ": " + text.text.TrimEnd('\n').Replace("\n", " | "));
        foreach (var image in MainScene.FilledImages.Where(i => i && i.gameObject.activeInHierarchy))
            sb.AppendLine(image.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        return sb.ToString().TrimEnd();
    }

    public string Where(string prefix) => string.Join(Environment.NewLine, PlayerLoop.SceneObjects(false)
        .Where(g => g.name.StartsWith(prefix)).Select(g => g.name + ": " + g.transform.position));

    // One typed command; returns what it prints.
    public string Run(string line)
    {
        var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return "";
        float F(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
        try
        {
            switch (p[0])
            {
                case "wait": Wait(F(1)); return "";
                case "click": return Click(p[1]);
                case "touch": Touch(F(1), F(2)); return "";
                case "drag": Drag(F(1), F(2)); return "";
                case "release": Release(); return "";
                case "back": Back(); return "";
                case "pause": Pause(); return "";
                case "resume": Resume(); return "";
                case "slide": return Slide(p[1], F(2));
                case "show": return Show();
                case "where": return Where(p.Length > 1 ? p[1] : "");
                default: return "commands: wait S, click NAME, touch X Y, drag X Y, release, back, pause, resume, slide NAME V, show, where NAME, quit";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "bad arguments: " + line;
        }
    }
}
