// The start: plays Unity's part for the game's scripts. It builds the scene they look for, sends
// OnApplicationFocus(true) as Unity does at start, runs the first frame, then reads one command a
// line from standard input and runs a frame after each (README.md lists the commands).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    // Arguments: screen width, screen height, then the height of each RawImage of the scroll content.
    public static void Main(string[] args)
    {
        // A non-integer argument makes int.Parse throw before the scene is built. Missing
        // arguments give 720 by 1280 and no images, so "720 1280 500 600" builds two images, 500
        // and 600 high.
        int[] numbers = args.Select(int.Parse).ToArray();
        Start(numbers.Length > 0 ? numbers[0] : 720, numbers.Length > 1 ? numbers[1] : 1280, numbers.Skip(2).ToArray());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most three words are kept and the third keeps its spaces, so "Game SaveGameData
            // hello world" passes "hello world". A blank line gives no words, so FirstOrDefault is
            // null and the loop continues without running a frame.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            switch (words.FirstOrDefault())
            {
                case null:
                    continue;
                case "remote":
                    RemoteSettings.ForceUpdate(words[1]);
                    break;
                case "key":
                    // The name must be a KeyCode member or Enum.Parse throws. The press lasts only
                    // through the frame run below.
                    EngineLoop.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "drag":
                    // Moves the named object by the given amount on y only. Find gives null for an
                    // unknown name, and reading transform from it then throws.
                    GameObject.Find(words[1]).transform.position += new Vector3(0, float.Parse(words[2]), 0);
                    break;
                case "frames":
                    // "frames 0" runs no frame, and "frames 5" runs five instead of the usual one.
                    frames = int.Parse(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    // Any other first word names an object and the second word names a method on
                    // its scripts. The optional third word goes in as a string, or as null when
                    // absent.
                    GameObject.Find(words[0]).SendMessage(words[1], words.ElementAtOrDefault(2));
                    break;
            }
            Frames(frames);
        }
    }

    // Unity's start: the scene, the app's focus, then the first frame.
    public static void Start(int width, int height, int[] imageHeights)
    {
        Build(width, height, imageHeights);
        // Every Awake has already run while Build added components, so focus reaches each script
        // after its Awake and before its Start, which waits for the first Frame.
        EngineLoop.Broadcast("OnApplicationFocus", true);
        EngineLoop.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each frame advances time by 1/60 s, so 60 frames make one second for Invoke delays.
            EngineLoop.Frame();
        }
    }

    // The scene, as Unity's editor would hold it.
    private static void Build(int width, int height, int[] imageHeights)
    {
        Application.productName = "ExampleGame";
        Application.identifier = "com.example.game";
        Screen.width = width;
        Screen.height = height;
        // Only this camera is tagged, so FindGameObjectWithTag("MainCamera") returns it and the
        // other two stay "Untagged".
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("UICamera", typeof(Camera));
        new GameObject("OnTopUICamera", typeof(Camera));
        new GameObject("Canvas", typeof(CanvasScaler));
        new GameObject("TargetPointer").transform.position = new Vector3(7, 300, 0);
        // The constructor adds the components in this order and runs each Awake as it is added.
        // CoreData has therefore read openedLevel from PlayerPrefs before any later script's
        // Awake.
        GameObject game = new GameObject("Game", typeof(CoreData), typeof(AdManagerCombine), typeof(Purchaser), typeof(UnityAds),
            typeof(ScreenSize), typeof(Test), typeof(Text), typeof(UnityRemoteSetting));
        // These are set after every Awake has run but before any Start, which only the first Frame
        // calls.
        game.GetComponent<UnityAds>().PhotoOn = true;
        game.GetComponent<UnityRemoteSetting>().text = game.GetComponent<Text>();
        new GameObject("Menu", typeof(MenuScene), typeof(SceneTransition));
        UIScrollContent content = new GameObject("Content", typeof(RectTransform), typeof(UIScrollContent)).GetComponent<UIScrollContent>();
        foreach (int imageHeight in imageHeights)
        {
            // The count is taken before the add, so images are named Image1, Image2 and so on, in
            // argument order.
            GameObject image = new GameObject("Image" + (content.images.Count + 1), typeof(RectTransform), typeof(RawImage));
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(720, imageHeight);
            content.images.Add(image.GetComponent<RawImage>());
        }
    }

    private static void Show()
    {
        foreach (GameObject o in EngineLoop.Objects)
        {
            string line = o.name + " at " + o.transform.position;
            if (o.GetComponent<Camera>() is Camera camera)
            {
                line += ", size " + camera.orthographicSize;
            }
            if (o.GetComponent<CanvasScaler>() is CanvasScaler scaler)
            {
                line += ", match " + scaler.matchWidthOrHeight;
            }
            if (o.GetComponent<UIScrollContent>() != null)
            {
                // The cast holds because Content was built with a RectTransform, which takes the
                // Transform's place.
                line += ", size " + ((RectTransform)o.transform).sizeDelta;
            }
            if (o.GetComponent<Text>() is Text text)
            {
                line += "\n" + text.text;
            }
            Console.WriteLine(line);
        }
    }
}
