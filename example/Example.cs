// The start: builds in code what the editor's scene held and plays it from typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's scene in code and then plays it from commands on standard input, each command
/// running one or more engine frames. BuildScene first resets the stub Engine. It then creates the
/// camera, status, spawner, upgrade and info objects and fills their private fields through
/// Engine.Set. The Being and Deployer objects are set aside as prefabs to be copied. NewText and
/// NewButton give every label or button its own object named after it, which is how Press, Show and
/// the tests reach them. Main must build the scene before reading commands, because Wait, Mouse,
/// Press and Key only set Engine's mouse and key state and step frames; the tests call those same
/// steps.
/// </summary>
public static class Example
{
    public static void BuildScene()
    {
        // Reset empties the scene and reseeds Random with 1, so every build, including each
        // test's, starts from the same objects and the same random draws.
        Engine.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        ChangeArea changeArea = camera.AddComponent<ChangeArea>();
        // Both buttons are top-level objects, so their activeness does not depend on the camera's
        // object.
        Engine.Set(changeArea, "nextButton", NewButton("Next", null, changeArea.NextPage));
        Engine.Set(changeArea, "prevButton", NewButton("Previous", null, changeArea.PreviousPage));
        camera.AddComponent<SceneLoader>();

        GameStatus gameStatus = new GameObject("GameStatus").AddComponent<GameStatus>();
        Engine.Set(gameStatus, "currencyText", NewText("Currency", null));
        // Every slot of generationStats gets its own new GameStatus.array before any frame runs,
        // so none is left at its default.
        for (int i = 0; i < gameStatus.generationStats.Length; i++)
        {
            gameStatus.generationStats[i] = new GameStatus.array();
        }

        // prefabs: blank sprites named for their generation and variant
        GameObject being = Engine.Prefab(new GameObject("Being"));
        Evolver evolver = being.AddComponent<Evolver>();
        for (int g = 0; g < evolver.generationSpritesArray.Length; g++)
        {
            evolver.generationSpritesArray[g] = new Evolver.array();
            for (int v = 0; v < evolver.generationSpritesArray[g].sprites.Length; v++)
            {
                // Each name records generation and variant: g = 1, v = 1 gives gen1-1, the name
                // the tests read from a being's SpriteRenderer.
                evolver.generationSpritesArray[g].sprites[v] = new Sprite { name = "gen" + g + "-" + v };
            }
        }
        being.AddComponent<SpriteRenderer>().sprite = evolver.generationSpritesArray[0].sprites[0];
        being.AddComponent<Animator>();
        being.AddComponent<Collider2D>();
        // Kept out of the scene, the prefab is seen by neither Find nor Live and gets no Awake,
        // Start or Update; only its copies take part.
        GameObject deployer = Engine.Prefab(new GameObject("Deployer"));
        Engine.Set(deployer.AddComponent<BeingDeployment>(), "being", evolver);
        deployer.AddComponent<Collider2D>();

        BeingSpawner spawner = new GameObject("BeingSpawner").AddComponent<BeingSpawner>();
        Engine.Set(spawner, "spawnDeployer", deployer.GetComponent<BeingDeployment>());
        Engine.Set(spawner, "spawnDetailText", NewText("SpawnDetail", null));
        Engine.Set(spawner, "spawnUpgradeText", NewText("SpawnUpgrade", null));

        Upgrade upgrade = new GameObject("Upgrade").AddComponent<Upgrade>();
        GameObject statMenu = new GameObject("StatMenu");
        // StatMenu, and the Strength, Speed and Luck buttons under it, count as active only while
        // both it and Upgrade are, so Find and Press reach them only then.
        statMenu.transform.parent = upgrade.transform;
        Engine.Set(upgrade, "canvas", statMenu.AddComponent<Canvas>());
        NewButton("Strength", statMenu, upgrade.UpgradeStrength);
        NewButton("Speed", statMenu, upgrade.UpgradeSpeed);
        NewButton("Luck", statMenu, upgrade.UpgradeLuck);

        UpgradesUI upgradesUI = new GameObject("UpgradesUI").AddComponent<UpgradesUI>();
        NewButton("Upgrades", null, upgradesUI.ToggleUpgrades);
        // Under UpgradesUI, this button can be pressed only while that object is active.
        NewButton("SpawnSpeed", upgradesUI.gameObject, spawner.UpgradeSpawnSpeed);

        GenInfoUI genInfoUI = new GameObject("GenInfoUI").AddComponent<GenInfoUI>();
        // The panels are GenInfoPanel0 to GenInfoPanel10, and each starts inactive. Their texts,
        // such as strengthValue1 on panel 1, cannot be found until the panel is switched on.
        GenInfoPanel[] panels = new GenInfoPanel[11];
        for (int i = 0; i < panels.Length; i++)
        {
            GameObject panel = new GameObject("GenInfoPanel" + i);
            panel.SetActive(false);
            panel.transform.parent = genInfoUI.transform;
            panels[i] = panel.AddComponent<GenInfoPanel>();
            foreach (string field in new[] { "GenNumber", "strengthValue", "speedValue", "luckValue" })
            {
                Engine.Set(panels[i], field, NewText(field + i, panel));
            }
        }
        Engine.Set(genInfoUI, "genInfoPanel", panels);
        NewButton("GenInfo", null, genInfoUI.ToggleGenInfo);
    }

    /// <summary>
    /// A null parent leaves the object at the top of the hierarchy, since parent?.transform is then
    /// null.
    /// </summary>
    static Text NewText(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g.AddComponent<Text>();
    }

    /// <summary>
    /// Label and button share one object that carries the button's name, and the label shows that
    /// name.
    /// </summary>
    static Button NewButton(string name, GameObject parent, Action onClick)
    {
        Text label = NewText(name, parent);
        label.text = name;
        Button button = label.gameObject.AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    /// <summary>
    /// Runs round(seconds / deltaTime) frames. With the 0.02 s step, Wait(0.1f) runs 5 frames and
    /// Wait(4.8f) runs 240. Values below about 0.01 s run none, and a quit stops the loop early.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--)
        {
            Engine.Frame();
        }
    }

    // the mouse, in screen pixels: each call runs one frame
    public static void Mouse(bool held, float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // Frame compares this with the previous frame's state: a change to true is a press, a held
        // true is a drag and a change to false is a release.
        Engine.mouseHeld = held;
        Engine.Frame();
    }

    public static void Press(string name)
    {
        // Find matches only active objects, so a hidden or unknown name gives null and this line
        // throws, which Main reports as a bad command. A button that is not interactable ignores
        // the click, but the frame still runs.
        GameObject.Find(name).GetComponent<Button>().Click();
        Engine.Frame();
    }

    public static void Key(KeyCode key)
    {
        // Frame clears the key at its end, so GetKeyDown sees it for exactly one frame.
        Engine.key = key;
        Engine.Frame();
    }

    static void Show()
    {
        Camera camera = Object.FindObjectOfType<Camera>();
        Console.WriteLine("time " + Engine.time.ToString("0.00") + " s, camera at " + camera.transform.position);
        // Each active object prints its world position and its screen point through the camera.
        // Its Text, Button and SpriteRenderer components add text, interactable flag, sprite name
        // and colour.
        foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
        {
            Vector3 screen = camera.WorldToScreenPoint(g.transform.position);
            string line = g.name + " at " + g.transform.position + ", screen " + screen.x.ToString("0") + " " + screen.y.ToString("0");
            foreach (Component c in g.components)
            {
                line += c is Text t ? ", text \"" + t.text + "\"" : "";
                line += c is Button b ? ", interactable " + b.interactable : "";
                line += c is SpriteRenderer r ? ", sprite " + r.sprite.name + " " + r.color : "";
            }
            Console.WriteLine(line);
        }
    }

    public static void Main()
    {
        BuildScene();
        string line;
        // The loop stops once the run has quit, for example through Application.Quit, or when
        // input ends and ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Empty pieces are dropped, so "down  300 500" gives down, 300 and 500. An empty line
            // gives no words, w[0] throws, and the catch below reports it.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0])
                {
                    case "wait": Wait(float.Parse(w[1])); break;
                    case "down": Mouse(true, float.Parse(w[1]), float.Parse(w[2])); break;
                    // move keeps the current button state and up keeps the last pointer position,
                    // so down, move and up together make a drag.
                    case "move": Mouse(Engine.mouseHeld, float.Parse(w[1]), float.Parse(w[2])); break;
                    case "up": Mouse(false, Input.mousePosition.x, Input.mousePosition.y); break;
                    case "press": Press(w[1]); break;
                    case "key": Key(Enum.Parse<KeyCode>(w[1])); break;
                    case "show": Show(); break;
                    default: throw new FormatException();
                }
            }
            catch (Exception)
            {
                Console.WriteLine("can't do \"" + line + "\": commands are wait S, down X Y, move X Y, up, press NAME, key NAME, show");
            }
        }
    }
}
