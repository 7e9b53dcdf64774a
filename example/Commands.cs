/*
 * Turns each command line into simulated input. Tap, drag and pinch hand touches to
 * Input.SetTouches, while click and type find an active object by name and fire its Button or
 * InputField event through Call. Every command that succeeds, except wait, then advances the scene
 * by one Scene.Step, so the game reacts before the next line is read; wait hands time to Scene.Run
 * instead. Look walks all active scene objects and prints their hierarchy with positions and the
 * state of key components.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a player's typed lines into touches and button presses; each line runs one frame after it.
/// </summary>
public static class Commands
{
    public const string Usage = "commands: tap X Y | drag X Y DX DY | pinch X1 Y1 DX1 DY1 X2 Y2 DX2 DY2 | click NAME [N] | type NAME TEXT | wait SECONDS | look";

    /// <summary>
    /// Runs one line; returns what it prints (the screen for look, else an error or nothing).
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // Every word after the command becomes a number, or NaN where it does not parse, so
        // numbers.Length always equals the argument count that the when guards below check.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        string output = "";
        switch (words[0])
        {
            // A command with the wrong number of arguments matches no case and falls to default,
            // which returns Usage without stepping a frame.
            case "tap" when numbers.Length == 2:
                Input.SetTouches(new Touch { position = new Vector2(numbers[0], numbers[1]), phase = TouchPhase.Began });
                break;
            case "drag" when numbers.Length == 4:
                Input.SetTouches(Moved(numbers, 0));
                break;
            case "pinch" when numbers.Length == 8:
                Input.SetTouches(Moved(numbers, 0), Moved(numbers, 4));
                break;
            case "click" when words.Length >= 2:
                // N picks among active objects with that name, counting from 0; a non-integer N
                // makes int.Parse throw.
                Button button = Find<Button>(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                if (button == null)
                    return "no active button " + words[1];
                Call(button.onClick.Invoke);
                break;
            case "type" when words.Length >= 2:
                InputField field = Find<InputField>(words[1], 0);
                if (field == null)
                    return "no active input field " + words[1];
                // Split dropped empty entries, so the rejoined text has single spaces: "type Name
                // a   b" sets "a b"; with no TEXT it sets an empty string.
                field.text = string.Join(" ", words.Skip(2));
                Call(field.onEndEdit.Invoke);
                break;
            case "wait" when numbers.Length == 1:
                // Returns before the Step below, so wait adds no extra frame of its own.
                Scene.Run(numbers[0]);
                return "";
            case "look":
                output = Look();
                break;
            default:
                return Usage;
        }
        // Runs one frame after the command so the game sees the new touches and listener effects;
        // for look the text was already built, so it shows the state before this frame.
        Scene.Step();
        return output;
    }

    private static Touch Moved(float[] n, int at)
    {
        // Reads four numbers from index at: position x and y, then delta x and y; pinch reads its
        // second finger from index 4.
        return new Touch { position = new Vector2(n[at], n[at + 1]), deltaPosition = new Vector2(n[at + 2], n[at + 3]), phase = TouchPhase.Moved };
    }

    /// <summary>
    /// The component on the n-th active object of that name, in scene order.
    /// </summary>
    private static T Find<T>(string name, int n) where T : class
    {
        // Gives null when fewer than n + 1 active objects carry the name, or when the chosen one
        // lacks a T; objects under an inactive parent never match.
        return Scene.Objects().Where(o => o.activeInHierarchy && o.name == name).Skip(n).FirstOrDefault()?.GetComponent<T>();
    }

    /// <summary>
    /// As in Unity, an exception in a listener is logged and the game goes on.
    /// </summary>
    private static void Call(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static string Look()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject obj in Scene.Objects().Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            // Counts ancestors; each level indents the line by two spaces.
            for (Transform t = obj.transform.parent; t != null; t = t.parent)
                depth++;
            Vector3 p = obj.transform.position;
            // The 0.## format prints at most two decimals and drops trailing zeros: 1.5 prints as
            // 1.5, 2 as 2.
            screen.Append(new string(' ', depth * 2)).Append(obj.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
            if (obj.GetComponent<Text>() is Text text)
                screen.Append(" \"").Append(text.text).Append('"');
            if (obj.GetComponent<InputField>() is InputField field)
                screen.Append(" [").Append(field.text).Append(']');
            if (obj.GetComponent<Image>() is Image image && image.enabled)
                screen.Append(" image").Append(image.sprite == null ? "" : " " + image.sprite.name).Append(string.Format(CultureInfo.InvariantCulture, " x{0:0.##}", image.rectTransform.localScale.x));
            if (obj.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled && sprite.sprite != null)
                screen.Append(" sprite ").Append(sprite.sprite.name);
            if (obj.GetComponent<Camera>() is Camera camera)
                screen.Append(string.Format(CultureInfo.InvariantCulture, " size {0:0.##}", camera.orthographicSize));
            if (obj.GetComponent<CinemachineVirtualCamera>() is CinemachineVirtualCamera vcam)
                screen.Append(string.Format(CultureInfo.InvariantCulture, " size {0:0.##}", vcam.m_Lens.OrthographicSize));
            if (obj.GetComponent<Animator>() is Animator animator)
                screen.Append(" isMove ").Append(animator.GetInteger("isMove"));
            screen.AppendLine();
        }
        return screen.ToString();
    }
}
