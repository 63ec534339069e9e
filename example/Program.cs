// The console start: does the engine's and the headset's part for the launcher's first scene (ManagerScene) and no
// more. On a fresh headset stand-in it builds ManagerScene's objects with their children and serialized fields,
// registers the "Prefabs/ReadyCanvas" prefab, sets the platform to Android with controller 1 available and gives the
// Android side the answers in the JSON file named on the command line (example/answers.json if none): a flat object of
// Java method -> value, with "method|firstArg" -> value for one first argument and "PlayerPrefs|key" -> an int the
// launcher saved earlier (the OOBE flags). Then it runs 30 frames a second and reads commands from standard input:
//   send <GameObject> <method> [text]   press <ButtonType> [seconds]   key <KeyCode>   wait <seconds>
//   pause   resume   quit (also at the end of input, after the waits before it)
// It prints the launcher's logcat lines, the scenes it loads and unloads, and its other calls to Android.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const double FRAME_SECONDS = 1.0 / 30.0;
    private static readonly string[] LOG_METHODS = { "logDebug", "logInfo", "logWarning", "logError", "splitLog" };

    private static readonly ConcurrentQueue<string> sCommands = new ConcurrentQueue<string>();
    private static readonly Stopwatch sClock = Stopwatch.StartNew();
    private static double sResumeAt;
    private static ButtonType? sHeld;
    private static bool sPaused;

    public static int Main(string[] args)
    {
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.Android;
        EngineHost.SceneLoaded += name => Console.WriteLine("== scene loaded: " + name);
        EngineHost.SceneUnloaded += name => Console.WriteLine("== scene unloaded: " + name);
        AndroidSide.OnCall = call => Console.Write(LOG_METHODS.Contains(call.Method) ? "" : "-> " + call + Environment.NewLine);
        Headset.Controller(1).Available = true;
        Headset.Controller(1).Present = true;
        Headset.Controller(1).Status = ControllerStatus.kControllerStatus3Dof;
        LoadAnswers(args.Length > 0 ? args[0] : "example/answers.json");
        BuildManagerScene();
        new Thread(ReadCommands) { IsBackground = true }.Start();

        for (double nextFrame = sClock.Elapsed.TotalSeconds; ; nextFrame += FRAME_SECONDS)
        {
            double now = sClock.Elapsed.TotalSeconds;
            if (now >= sResumeAt && sHeld != null)
            {
                Headset.Controller(1).Release(sHeld.Value);
                sHeld = null;
            }
            string command;
            while (now >= sResumeAt && sCommands.TryDequeue(out command))
            {
                if (!Run(command, now))
                {
                    return 0;
                }
            }
            if (!sPaused)
            {
                EngineHost.Frame();
            }
            Thread.Sleep(Math.Max(0, (int)((nextFrame + FRAME_SECONDS - sClock.Elapsed.TotalSeconds) * 1000)));
        }
    }

    private static void ReadCommands()
    {
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            sCommands.Enqueue(line.Trim());
        }
        sCommands.Enqueue("quit");
    }

    // Runs one command line; false on quit. A press holds the button and the commands after it for its time.
    private static bool Run(string line, double now)
    {
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        Console.WriteLine("[" + now.ToString("0.0", CultureInfo.InvariantCulture) + "s] " + line);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "send":
                    EngineHost.SendMessage(words[1], words[2], words.Length > 3 ? words[3] : "");
                    break;
                case "press":
                    sHeld = Enum.Parse<ButtonType>(words[1]);
                    Headset.Controller(1).Press(sHeld.Value);
                    sResumeAt = now + (words.Length > 2 ? double.Parse(words[2], CultureInfo.InvariantCulture) : 0.2);
                    break;
                case "key":
                    EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    sResumeAt = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                case "pause":
                case "resume":
                    sPaused = words[0] == "pause";
                    EngineHost.Pause(sPaused);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("?? unknown command " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
        {
            Console.WriteLine("?? " + e.Message);
        }
        return true;
    }

    // Every answer goes to the Android side as text, which it turns into the type the launcher asks for.
    private static void LoadAnswers(string path)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
        foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
        {
            string value = entry.Value.ValueKind == JsonValueKind.String ? entry.Value.GetString() : entry.Value.GetRawText();
            string[] key = entry.Name.Split('|', 2);
            if (key.Length == 1)
            {
                AndroidSide.Answer(key[0], value);
            }
            else if (key[0] == "PlayerPrefs")
            {
                PlayerPrefs.SetInt(key[1], int.Parse(value, CultureInfo.InvariantCulture));
            }
            else
            {
                AndroidSide.Answer(key[0], key[1], value);
            }
        }
    }

    // ManagerScene as its scene file holds it. The roots are made inactive so that their fields are set before Awake,
    // then turned on in the scene's order.
    private static void BuildManagerScene()
    {
        GameObject manager = Make(null, "WalleXSceneManager", typeof(WalleXSceneManager));
        GameObject fading = Make(manager, "Fading", typeof(Image), typeof(FadingController));
        fading.GetComponent<Image>().color = Color.black;
        fading.SetActive(false);

        // The logo: 168 frames at one a frame, the 5.6 s WalleXSceneManager waits for it.
        GameObject startCut = Make(null, "StartCut", typeof(StartCutController), typeof(SpriteRenderer), typeof(AudioSource));
        Sprite frame = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f);
        Set(startCut.GetComponent<StartCutController>(), "mSprites", Enumerable.Repeat(frame, 168).ToArray());
        Set(startCut.GetComponent<StartCutController>(), "mRender", startCut.GetComponent<SpriteRenderer>());
        Set(startCut.GetComponent<StartCutController>(), "mSpeedScale", 1f);
        Set(startCut.GetComponent<StartCutController>(), "mAudioSource", startCut.GetComponent<AudioSource>());

        GameObject controller = Make(null, "Controller3Dof", typeof(Controller3Dof), typeof(AudioSource));
        Set(controller.GetComponent<Controller3Dof>(), "audioSource", controller.GetComponent<AudioSource>());
        foreach (string hand in new[] { "rightHandler", "leftHandler" })
        {
            GameObject handler = Make(controller, hand, typeof(HVRController));
            Make(handler, "Model");
            Set(controller.GetComponent<Controller3Dof>(), hand, handler.transform);
        }

        GameObject toast = Make(null, "ConfirmableToast", typeof(ConfirmableToast));
        GameObject background = Make(toast, "Background", typeof(Image));
        Make(background, "Text", typeof(Text));
        GameObject button = Make(background, "Button", typeof(Image));
        Set(toast.GetComponent<ConfirmableToast>(), "buttonText", Make(button, "Text", typeof(Text)).GetComponent<Text>());
        Set(toast.GetComponent<ConfirmableToast>(), "buttonTransform", button.transform);

        // The prefab is the scene's ready canvas once more, kept inactive so that it is no live object.
        EngineHost.AddResource("Prefabs/ReadyCanvas", ReadyCanvas());
        GameObject[] roots =
        {
            manager, Make(null, "ButtonUtils", typeof(ButtonUtils)), startCut, ReadyCanvas(),
            Make(null, "AppLauncher", typeof(AppLauncher)), Make(null, "CacheSpritesScript", typeof(CacheSpritesScript)),
            Make(null, "EnviromentController", typeof(EnviromentController)), controller, toast
        };
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    // The ready canvas (it hides itself in Awake) with the panel children it finds and its recentring.
    private static GameObject ReadyCanvas()
    {
        GameObject canvas = Make(null, "ReadyCanvas", typeof(ReadyCanvasController), typeof(RecenterBase));
        GameObject panel = Make(canvas, "Panel", typeof(Image));
        Make(panel, "Text", typeof(Text));
        Make(panel, "Phone", typeof(Image));
        Make(panel, "Image", typeof(Image));
        Make(panel, "Nolo", typeof(Image));
        return canvas;
    }

    // A child of parent, or an inactive root when parent is null, with the given scripts.
    private static GameObject Make(GameObject parent, string name, params Type[] scripts)
    {
        GameObject go = new GameObject(name);
        go.SetActive(parent != null);
        go.transform.SetParent(parent?.transform);
        foreach (Type script in scripts)
        {
            go.AddComponent(script);
        }
        return go;
    }

    // Sets a serialized field, as the scene file does.
    private static void Set(Component target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
