// The start: does Unity's part for the menu scene. It builds the scene (MenuScene), runs frames and reads one
// typed command a line. The host URL (the cross-promotion server) comes from the first argument or DH_HOST_URL.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Printed once at start, and again whenever the first word of a line is not a known command.
    /// </summary>
    const string Help = @"Commands, one a line:
  key <KeyCode>                       press a key (A, I, LeftArrow, RightArrow) for the next frame
  click <object>                      click the named object's button
  drag <object> <dx> [dy]             drag across the named object
  call <object> <Component> <Method> [argument]   call a component's public method
  look <object>                       the object's active state, children and components' public fields
  frames <n>                          run n frames (1/60 s each)
  quit";

    public static void Main(string[] args)
    {
        // The first argument takes precedence, then DH_HOST_URL, then a local default on port
        // 5080, which is the port CrossPromotionServer.Main uses when it is given no argument.
        string sHostUrl = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DH_HOST_URL") ?? "http://127.0.0.1:5080/";
        // Set before the scene opens, like the bundle identifier and the installed packages below.
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "dh-example");
        Host.BundleIdentifier = "com.dh.ballblast";
        // Only this package counts as installed, so the Android stub returns a launch intent for
        // it and null for any other package.
        Host.InstalledPackages.Add("com.dh.fruitlink");
        Host.OpenScene("MenuScene", () => MenuScene.Build(sHostUrl));
        Console.WriteLine(Help);
        // One frame runs before the first command is read.
        RunFrames(1);

        string sLine;
        // The loop stops at the end of input or at a line that reads quit once trimmed.
        while ((sLine = Console.ReadLine()) != null && sLine.Trim() != "quit")
        {
            // Repeated spaces produce no empty words, so a line of only spaces is skipped.
            string[] arrWords = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (arrWords.Length == 0)
                continue;
            // Any failure, such as a missing word, a bad number or an unknown object, prints a
            // line starting with ? and the loop carries on.
            try
            {
                Run(arrWords);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    static void RunFrames(int nFrames)
    {
        for (int i = 0; i < nFrames; i++)
        {
            Host.RunFrame();
            // Each frame is followed by a 16 ms sleep, so frames 60 takes at least about a second
            // of real time.
            Thread.Sleep(16);
        }
    }

    static GameObject Find(string sName)
    {
        GameObject obj = Host.Find(sName);
        // This message, no object followed by the name, is what the loop prints.
        if (obj == null)
            throw new ArgumentException("no object " + sName);
        return obj;
    }

    static void Run(string[] arrWords)
    {
        switch (arrWords[0])
        {
            case "key":
                // Enum.Parse ignores case, so key leftarrow works; an unknown key name throws.
                Host.PressKey(Enum.Parse<KeyCode>(arrWords[1], true));
                RunFrames(1);
                break;
            case "click":
                // A failed click is reported, but the frame still runs.
                if (!Host.Click(Find(arrWords[1])))
                    Console.WriteLine("? " + arrWords[1] + " has no active button");
                RunFrames(1);
                break;
            case "drag":
                // dy is optional and defaults to 0, and both numbers use the invariant culture;
                // drag runs no frame afterwards, unlike key, click and call.
                float fDy = arrWords.Length > 3 ? float.Parse(arrWords[3], CultureInfo.InvariantCulture) : 0;
                Host.Drag(Find(arrWords[1]), Vector2.zero, new Vector2(float.Parse(arrWords[2], CultureInfo.InvariantCulture), fDy));
                break;
            case "call":
                // Only the fifth word is passed as the argument, and any later words are ignored.
                Call(Find(arrWords[1]), arrWords[2], arrWords[3], arrWords.Length > 4 ? arrWords[4] : null);
                RunFrames(1);
                break;
            case "look":
                Look(Find(arrWords[1]));
                break;
            case "frames":
                RunFrames(int.Parse(arrWords[1]));
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>
    /// As an Inspector-wired event: a public method with no parameter or one, the argument converted to its type.
    /// </summary>
    static void Call(GameObject obj, string sComponent, string sMethod, string sArgument)
    {
        // First throws when no component's type name equals sComponent exactly, or when no public
        // method, inherited ones included, has that name and the right parameter count: none
        // without an argument, one with it.
        Component pComponent = Host.Components(obj).First(c => c.GetType().Name == sComponent);
        MethodInfo pMethod = pComponent.GetType().GetMethods().First(m => m.Name == sMethod && m.GetParameters().Length == (sArgument == null ? 0 : 1));
        object[] arrArguments = null;
        if (sArgument != null)
        {
            Type pType = pMethod.GetParameters()[0].ParameterType;
            // Enums are parsed ignoring case; other types go through Convert.ChangeType with the
            // invariant culture, so 3 becomes the int 3 and 0.5 a float.
            arrArguments = new[] { pType.IsEnum ? Enum.Parse(pType, sArgument, true) : Convert.ChangeType(sArgument, pType, CultureInfo.InvariantCulture) };
        }
        // An exception thrown inside the method arrives wrapped in TargetInvocationException, so
        // the message printed is the wrapper's.
        object pResult = pMethod.Invoke(pComponent, arrArguments);
        if (pMethod.ReturnType != typeof(void))
            Console.WriteLine("= " + Format(pResult, true));
    }

    static void Look(GameObject obj)
    {
        // An object switched off itself shows inactive (self inactive); one that is on but has an
        // inactive ancestor, like Icon0 before Icons is shown, shows just inactive.
        Console.WriteLine(obj.name + ": " + (obj.activeInHierarchy ? "active" : "inactive") + (obj.activeSelf ? "" : " (self inactive)")
                          + ", children " + Format(obj.transform.Cast<Transform>().Select(t => t.gameObject).ToList(), false));
        foreach (Component pComponent in Host.Components(obj))
        {
            Type pType = pComponent.GetType();
            var fields = pType.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "name")
                .Select(f => f.Name + "=" + Format(f.GetValue(pComponent), true));
            // Only properties declared outside the engine's assembly and without index parameters
            // are listed, so the project's own properties appear and the engine's do not.
            var properties = pType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.DeclaringType.Assembly != typeof(GameObject).Assembly && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + Format(p.GetValue(pComponent), true));
            Console.WriteLine("  " + pType.Name + ": " + string.Join(", ", fields.Concat(properties)));
        }
    }

    /// <summary>
    /// Unity objects by name, lists by their items, the project's own classes by their public fields.
    /// </summary>
    static string Format(object pValue, bool bIsTop)
    {
        // Unity objects are checked first and use their bool conversion, so one that converts to
        // false prints null instead of its name.
        if (pValue is UnityEngine.Object pObject)
            return pObject ? pObject.name : "null";
        if (pValue == null)
            return "null";
        // List items keep the same bIsTop, so a top-level list of serializable items still expands
        // each item.
        if (pValue is IList pList)
            return "[" + string.Join(", ", pList.Cast<object>().Select(o => Format(o, bIsTop))) + "]";
        Type pType = pValue.GetType();
        // A serializable class from the assembly that holds DHApp expands its public fields only
        // at the top level; those fields are formatted with bIsTop false, so nesting stops after
        // one level.
        if (bIsTop && pType.IsClass && Attribute.IsDefined(pType, typeof(SerializableAttribute)) && pType.Assembly == typeof(DHApp).Assembly)
            return "{" + string.Join(", ", pType.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(pValue), false))) + "}";
        return pValue.ToString();
    }
}
