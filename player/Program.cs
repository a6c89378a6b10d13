/*
 * The start: does what the engine and the scene do. It creates the GameManager object (its Awake
 * starts everything), runs frames, and reads the player's commands from standard input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    // Frames a command is given to play out (fades, tweens, coroutines) before the next one is read.
    private const float CommandSeconds = 1f;

    public static int Main(string[] args)
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        EngineLoop.RunSeconds(CommandSeconds);

        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            string[] Words = Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (Words.Length == 0)
            {
                continue;
            }
            try
            {
                if (!Run(Words))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
        return 0;
    }

    private static bool Run(string[] Words)
    {
        switch (Words[0])
        {
            case "quit":
                return false;
            case "wait":
                EngineLoop.RunSeconds(float.Parse(Words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject Root in EngineLoop.AllObjects.Where(o => o.transform.parent == null && o.activeInHierarchy && o.hideFlags == HideFlags.None))
                {
                    Show(Root.transform, 0);
                }
                break;
            case "call":
                Call(Find(Words[1]), Words[2], Words.Skip(3).ToArray());
                EngineLoop.RunSeconds(CommandSeconds);
                break;
            case "click":
                if (!InputSimulator.Click(Find(Words[1])))
                {
                    Console.WriteLine("nothing took the click");
                }
                EngineLoop.RunSeconds(CommandSeconds);
                break;
            case "drag":
                InputSimulator.Drag(Find(Words[1]), new Vector2(float.Parse(Words[2], CultureInfo.InvariantCulture), float.Parse(Words[3], CultureInfo.InvariantCulture)));
                EngineLoop.RunSeconds(CommandSeconds);
                break;
            default:
                Console.WriteLine("commands: call <object>[#n] <method> [args], click <object>[#n], drag <object> dx dy, wait <seconds>, show, quit");
                break;
        }
        return true;
    }

    // An active object by its name (a window is named after its WindowName), "(Clone)" aside, or by
    // the end of its path ("Window_Start/Btn"); "BagItem#2" is the second of several such objects,
    // counted as show lists them.
    private static GameObject Find(string Name)
    {
        int Count = 1;
        int Mark = Name.LastIndexOf('#');
        if (Mark > 0)
        {
            Count = int.Parse(Name.Substring(Mark + 1), CultureInfo.InvariantCulture);
            Name = Name.Substring(0, Mark);
        }
        foreach (GameObject Obj in EngineLoop.AllObjects.Where(o => o.transform.parent == null).SelectMany(o => o.GetComponentsInChildren<Transform>()).Select(t => t.gameObject))
        {
            if (Obj.activeInHierarchy && (Obj.name == Name || Obj.name == Name + "(Clone)" || PathOf(Obj.transform).EndsWith("/" + Name)) && --Count == 0)
            {
                return Obj;
            }
        }
        throw new ArgumentException("no active object named " + Name);
    }

    private static string PathOf(Transform Trans)
    {
        return Trans.parent == null ? Trans.name : PathOf(Trans.parent) + "/" + Trans.name;
    }

    // As a button's OnClick: a public method of a component on the object, its arguments converted
    // to the parameter types.
    private static void Call(GameObject Obj, string Method, string[] Args)
    {
        foreach (Component Comp in Obj.GetComponents<Component>())
        {
            MethodInfo Info = Comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == Method && m.GetParameters().Length == Args.Length);
            if (Info != null)
            {
                ParameterInfo[] Params = Info.GetParameters();
                object[] Values = new object[Args.Length];
                for (int i = 0; i < Args.Length; i++)
                {
                    Type T = Params[i].ParameterType;
                    Values[i] = T.IsEnum ? Enum.Parse(T, Args[i]) : Convert.ChangeType(Args[i], T, CultureInfo.InvariantCulture);
                }
                Info.Invoke(Comp, Values);
                return;
            }
        }
        throw new ArgumentException(Obj.name + " has no public " + Method + " taking " + Args.Length + " arguments");
    }

    // The screen: active objects, their texts and sprites.
    private static void Show(Transform Trans, int Depth)
    {
        StringBuilder Row = new StringBuilder(new string(' ', Depth * 2)).Append(Trans.name);
        Text Label = Trans.GetComponent<Text>();
        if (Label != null && Label.enabled && !string.IsNullOrEmpty(Label.text))
        {
            Row.Append(" \"").Append(Label.text.Replace("\n", "\\n")).Append('"');
        }
        Image Picture = Trans.GetComponent<Image>();
        if (Picture != null && Picture.enabled && Picture.sprite != null)
        {
            Row.Append(" [").Append(Picture.sprite.name).Append(']');
        }
        Console.WriteLine(Row);
        for (int i = 0; i < Trans.childCount; i++)
        {
            if (Trans.GetChild(i).gameObject.activeSelf)
            {
                Show(Trans.GetChild(i), Depth + 1);
            }
        }
    }
}
