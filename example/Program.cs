// Plays the Unity player's part: builds the game's scenes in code, loads "MainMenu" and runs frames on typed commands.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prints the first scene's status once, then one reply per input line; the loop stops when
    /// standard input ends or a frame has set Engine.quit.
    /// </summary>
    public static void Main()
    {
        Start();
        System.Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
        {
            System.Console.WriteLine(Do(line));
        }
    }

    public static void Start()
    {
        // Reset comes first so that calling Start again begins from an empty engine. The table
        // maps each scene name to the method that builds it; the levels chain Scene 1 to Scene 2
        // and Scene 2 back to LevelSelect.
        Engine.Reset();
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["LevelSelect"] = LevelSelect;
        // Rows run from the far edge (+z) down to z = 0, so this gives a wall at (0, 0, 1), happy
        // piece A at (0, 0, 0), sad piece B at (1, 0, 0) and a light tile at (2, 0, 0).
        Engine.scenes["Scene 1"] = () => Level("Scene 2", "#  ", "Hs+");
        Engine.scenes["Scene 2"] = () => Level("LevelSelect", "-+  ", "Hss+");
        Engine.LoadScene("MainMenu");
    }

    public static string Do(string command)
    {
        // At most four parts: the command, two single words, then the rest of the line with its
        // spaces kept. So call passes at most one string argument, and that argument may contain
        // spaces.
        string[] words = command.Trim().Split(' ', 4);
        switch (words[0])
        {
            case "press":
                Press(words[1]);
                break;
            case "touch":
                // Matches the component's own name, which Level sets to up, down, left or right.
                // With no EventSystem or no match, nothing happens and the status is still
                // returned.
                TouchButton button = Object.FindObjectsOfType<TouchButton>().FirstOrDefault(b => b.name == words[1]);
                if (EventSystem.current && button)
                {
                    // The button is held down across exactly one frame before it is released.
                    button.OnPointerDown(new PointerEventData());
                    Engine.Frame();
                    button.OnPointerUp(new PointerEventData());
                }
                break;
            case "click":
                // The coordinates are screen pixels as Camera.ScreenPointToRay reads them, and the
                // click is Fire1 held for one frame.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Press("Fire1");
                break;
            case "call":
                MethodInfo method = null;
                // Every word after the method name becomes a string argument, and GetMethod is
                // asked for a public method whose parameters are that many strings.
                object[] args = words.Skip(3).ToArray<object>();
                // method is set inside the search. FirstOrDefault stops at the first object whose
                // name and method both match, so whenever target is found, method belongs to it.
                MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.gameObject.name == words[1]
                    && (method = b.GetType().GetMethod(words[2], args.Select(a => typeof(string)).ToArray())) != null);
                if (!target)
                {
                    return $"no {words[2]} on {words[1]}";
                }
                method.Invoke(target, args);
                Engine.Frame();
                break;
            case "wait":
                // Runs enough frames to cover the given seconds, rounding up. With a deltaTime of
                // 0.1, wait 0.25 runs frames 0, 1 and 2, because 3 is not below 2.5. It stops
                // early once Engine.quit is set.
                for (int frame = 0; frame < float.Parse(words[1]) / Time.deltaTime && !Engine.quit; frame++)
                {
                    Engine.Frame();
                }
                break;
            case "render":
                // Prints every property set on the PostOutline sheet as name = value, then the
                // recorded commands in the order the renderer issued them.
                PostProcessRenderContext context = Render(false);
                return string.Join("\n", context.propertySheets.Get(Shader.Find("Hidden/Custom/PostOutline")).properties.values
                    .Select(p => $"{p.Key} = {p.Value}").Concat(context.command.commands));
            case "gizmos":
                // Cleared first so that the reply holds only the shapes drawn during this pass
                // over the active behaviours.
                Gizmos.drawn.Clear();
                foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>())
                {
                    Engine.Send(behaviour, "OnDrawGizmos");
                }
                return string.Join("\n", Gizmos.drawn);
            default:
                return $"unknown command: {command}";
        }
        return Status();
    }

    public static PostProcessRenderContext Render(bool isSceneView)
    {
        // The renderer type comes from PostOutline's PostProcess attribute, so this exercises
        // whichever renderer that attribute names. It is built with its parameterless constructor
        // and given settings in which only resWidth is set, to 400.
        PostProcessEffectRenderer renderer = (PostProcessEffectRenderer)System.Activator.CreateInstance(typeof(PostOutline).GetCustomAttribute<PostProcessAttribute>().renderer);
        renderer.SetSettings(new PostOutline { resWidth = new IntParameter { value = 400 } });
        // A fresh context on each call, so property sheets and commands from earlier renders never
        // carry over. The screen size comes from the main camera.
        PostProcessRenderContext context = new PostProcessRenderContext
        {
            screenWidth = Camera.main.pixelWidth,
            screenHeight = Camera.main.pixelHeight,
            isSceneView = isSceneView,
        };
        renderer.Render(context);
        return context;
    }

    public static string Status()
    {
        // Needs a FadeEffect with an Image and a main camera, which Common gives every scene.
        // Alpha and size print with up to two decimals, for example 0.5 or 7.
        string status = $"{SceneManager.GetActiveScene().name}: fade {Object.FindObjectOfType<FadeEffect>().GetComponent<Image>().color.a:0.##}, camera {Camera.main.orthographicSize:0.##}";
        foreach (PlayerMovement piece in Object.FindObjectsOfType<PlayerMovement>())
        {
            // isActive is the flag that Piece sets from an H (happy) or an s (sad) in the level
            // rows.
            status += $"\n  piece {piece.gameObject.name} at {piece.transform.position}, {(piece.isActive ? "happy" : "sad")}";
        }
        // Only level scenes have a Manager, and each scene built by Level also has a Whale, so
        // FindObjectOfType<Whale> finds one there.
        if (Manager.GetManager())
        {
            Animator whale = Object.FindObjectOfType<Whale>().whaleAnimator;
            status += $"\n  won {Manager.GetManager().win}; whale Talk {whale.GetBool("Talk")}, Laugh {whale.GetBool("Laugh")}";
        }
        NavMeshAgent ship = Object.FindObjectOfType<NavMeshAgent>();
        if (ship)
        {
            // Lists the levelName of each island whose flag is active. The flags start hidden in
            // LevelSelect.
            status += $"\n  ship at {ship.transform.position}; flags: "
                + string.Join(", ", Object.FindObjectsOfType<Level>().Where(l => l.flag.activeSelf).Select(l => l.levelName));
        }
        if (Object.FindObjectOfType<SeagullGenerator>())
        {
            // Shown only in MainMenu, the only builder that adds a SeagullGenerator.
            status += $"\n  seagulls {Object.FindObjectsOfType<Seagull>().Length}; music players {Object.FindObjectsOfType<MusicManager>().Length}";
        }
        return status;
    }

    private static void Press(string button)
    {
        // The button is released only after the frame, so scripts see it down for that one frame
        // and up from then on.
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        // The position is set before the parent and is a world position; parent stays null for a
        // root object.
        gameObject.transform.position = position;
        gameObject.transform.parent = parent;
        return gameObject;
    }

    private static void Common(float cameraSize)
    {
        // Every scene gets the same base: a SceneTransfer with a Fade child, whose Image and
        // FadeEffect (0.5) Status reads, and a camera 20 units above the origin. The camera is
        // turned 90 degrees about x to look straight down, and only its orthographic size differs:
        // 5, 10 or 7.
        GameObject transfer = new GameObject("SceneTransfer");
        transfer.AddComponent<SceneTransfer>();
        GameObject fade = Make("Fade", Vector3.zero, transfer.transform);
        fade.AddComponent<Image>();
        fade.AddComponent<FadeEffect>().fadeTime = 0.5f;
        GameObject camera = Make("Camera", new Vector3(0, 20, 0));
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>().orthographicSize = cameraSize;
    }

    private static void MainMenu()
    {
        Common(5);
        new GameObject("MenuFunction").AddComponent<MenuFunction>();
        GameObject music = new GameObject("Music");
        music.AddComponent<MusicManager>();
        music.AddComponent<AudioSource>().Play();
        GameObject seagull = Engine.Prefab("Seagull");
        seagull.AddComponent<Seagull>().disppearDistance = 40;
        SeagullGenerator generator = new GameObject("SeagullGenerator").AddComponent<SeagullGenerator>();
        generator.positions = new[] { new Vector3(30, 5, 0), new Vector3(-20, 5, 20), new Vector3(0, 5, -30) };
        generator.generateGap = new Vector2(0.5f, 1.5f);
        generator.seaGull = seagull;
    }

    private static void LevelSelect()
    {
        Common(10);
        // The ship starts 6 units south of the islands, which sit at x = -5 (Scene 1) and x = 5
        // (Scene 2), each with a 2-unit box collider.
        NavMeshAgent ship = Make("Ship", new Vector3(0, 0, -6)).AddComponent<NavMeshAgent>();
        ship.speed = 5;
        new GameObject("LevelSelector").AddComponent<LevelSelector>().ship = ship;
        foreach (string levelName in new[] { "Scene 1", "Scene 2" })
        {
            GameObject island = Make(levelName, new Vector3(levelName == "Scene 1" ? -5 : 5, 0, 0));
            island.AddComponent<Collider>().size = new Vector3(2, 2, 2);
            Level level = island.AddComponent<Level>();
            level.levelName = levelName;
            level.flag = Make("Flag", island.transform.position, island.transform);
            // Flags start hidden; Status lists the islands whose flag is shown later.
            level.flag.SetActive(false);
        }
    }

    private static void Level(string nextSceneName, params string[] rows)
    {
        Common(7);
        // nextSceneName is the scene that Manager moves on to. The EventSystem created below is
        // what lets the touch command act.
        new GameObject("Manager").AddComponent<Manager>().nextSceneName = nextSceneName;
        new GameObject("PlayerInput").AddComponent<PlayerInput>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        foreach (string name in new[] { "up", "down", "left", "right" })
        {
            // Sets the TouchButton component's own name, which is separate from the GameObject's,
            // because the touch command searches components by that name.
            new GameObject(name).AddComponent<TouchButton>().name = name;
        }
        char pieceName = 'A';
        for (int row = 0; row < rows.Length; row++)
        {
            for (int x = 0; x < rows[row].Length; x++)
            {
                // Row r lands at z = rows.Length - 1 - r, so the last string lies on z = 0, and
                // column x becomes x. In Scene 2 ("-+  ", "Hss+") this puts a dark tile at (0, 0,
                // 1) and a light one at (1, 0, 1). A sits at (0, 0, 0), B and C at x = 1 and 2,
                // and a light tile at (3, 0, 0).
                Vector3 cell = new Vector3(x, 0, rows.Length - 1 - row);
                char mark = rows[row][x];
                // '#' is a wall on the Obstacle layer, '+' and '-' are light and dark trigger
                // tiles, and 'H' and 's' are happy and sad pieces. Any other character, such as a
                // space, leaves the cell empty.
                if (mark == '#')
                {
                    GameObject wall = Make("Wall", cell);
                    wall.layer = LayerMask.NameToLayer("Obstacle");
                    wall.AddComponent<Collider>();
                }
                else if (mark == '+' || mark == '-')
                {
                    GameObject tile = Make(mark == '+' ? "Light" : "Dark", cell);
                    tile.AddComponent<Collider>().isTrigger = true;
                    tile.AddComponent<BoxGrid>().type = mark == '+' ? BoxGrid.GridType.light : BoxGrid.GridType.dark;
                }
                else if (mark == 'H' || mark == 's')
                {
                    // Pieces are named A, B, C and so on in reading order across all rows.
                    Piece((pieceName++).ToString(), cell, mark == 'H');
                }
            }
        }
        // Status reads Talk and Laugh from the Body's Animator, which is assigned as
        // whaleAnimator.
        GameObject whale = Make("Whale", new Vector3(-3, 0, 0));
        Whale talker = whale.AddComponent<Whale>();
        talker.activeCanvas = Make("Canvas", Vector3.zero, whale.transform).AddComponent<Canvas>();
        talker.buttonAnimator = Make("TalkButton", Vector3.zero, talker.activeCanvas.transform).AddComponent<Animator>();
        GameObject body = Make("Body", whale.transform.position, whale.transform);
        talker.whaleAnimator = body.AddComponent<Animator>();
        talker.whaleRenderers = new[] { body.AddComponent<SkinnedMeshRenderer>() };
    }

    private static void Piece(string name, Vector3 cell, bool happy)
    {
        GameObject piece = Make(name, cell);
        piece.layer = LayerMask.NameToLayer("Box");
        piece.AddComponent<Collider>();
        Make("Shape", cell, piece.transform).AddComponent<Animator>();
        // One HappyEffect, starting at zero scale, is shared by BoxPlayer and PlayerAnimation. All
        // of the piece's children start on its cell.
        ParticleSystem happyEffect = Make("HappyEffect", cell, piece.transform).AddComponent<ParticleSystem>();
        happyEffect.transform.localScale = Vector3.zero;
        piece.AddComponent<PlayerMovement>().isActive = happy;
        BoxPlayer player = piece.AddComponent<BoxPlayer>();
        player.happyEffect = happyEffect;
        player.sadEffect = Make("SadEffect", cell, piece.transform).AddComponent<ParticleSystem>();
        player.happySound = piece.AddComponent<AudioSource>();
        piece.AddComponent<PlayerAnimation>().happyEffect = happyEffect;
    }
}
