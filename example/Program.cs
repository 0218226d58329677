// The start: plays the engine's part for the scripts in src/. It builds the scenes that they name, runs
// each typed line as one step of 0.5 s (25 frames of 0.02 s) and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Prints the first scene at once after Begin, then one report after every typed line.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Begin();
        Console.WriteLine(Report());
        // Ends when Application.Quit has set Engine.quit or when standard input runs out, since
        // ReadLine then gives null.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Step(line);
            Console.WriteLine(Report());
        }
    }

    /// <summary>
    /// Each entry in Engine.scenes builds one scene from nothing, because Engine.Load clears every
    /// object before calling it. Registering again overwrites the same keys, so Begin can run
    /// before every test. It ends by loading FirstScene.
    /// </summary>
    public static void Begin()
    {
        Engine.scenes["FirstScene"] = () => Make("Loader", 0, 0).AddComponent<MainMenuLoader>();
        Engine.scenes["MainMenu"] = () =>
        {
            Make("Menu", 0, 0).AddComponent<MainMenu>();
            Text("Buttons", "[Play]  [Quit]", null);
        };
        Engine.scenes["IntroScene"] = () => Make("Intro", 0, 0).AddComponent<SceneLoader>();
        Engine.scenes["SampleScene"] = () =>
        {
            GroundAndPlayer();
            var map = Item("Map", 5, "Press E to read the map").AddComponent<MapInteract>();
            // Find returns only active objects, so the prompt is looked up here, just after Item
            // made it and before any script can hide it.
            map.MessagePopUp = GameObject.Find("Map prompt");
            map.Dialogue = Dialogue("Map dialogue", "Here is the valley.", "The fields lie east.");
            var villager = Item("Villager", 11, "Press E to talk").AddComponent<ItemInteractPlus>();
            villager.MessagePopUp = GameObject.Find("Villager prompt");
            villager.Dialogue = Dialogue("Villager dialogue", "Hello there!", "Our land is bare.", "Plant ten trees.");
            var door = Item("Door", 17, "Press E to open").AddComponent<ItemInteract>();
            door.MessagePopUp = GameObject.Find("Door prompt");
        };
        Engine.scenes["SampleScene 1"] = () =>
        {
            GroundAndPlayer();
            var counter = Make("TreeCounter", 0, 0);
            var count = counter.AddComponent<TreeCounter>();
            count.NeedPlant = 10;
            count.treeCounterUI = counter.AddComponent<TextMeshProUGUI>();
            // An empty template at the origin. The stub's Instantiate copies only its name, so
            // each planted tree is a plain object named Tree(Clone).
            var tree = Make("Tree", 0, 0);
            for (int i = 1; i <= 10; i++)
            {
                // Areas stand at x = 5, 9, ..., 41, four units apart. At walk speed 4, a 0.5 s
                // step covers about 2 units, so two "right" steps carry the player from one area
                // to the next. For example, from x 0 to about 4, inside area 1's trigger, which
                // spans x 3 to 7 because |x - 5| must be below (1 + 3) / 2.
                var area = Item("PlantArea " + i, 4 * i + 1, "Press E to plant");
                var plant = area.AddComponent<ItemInteract1>();
                plant.MessagePopUp1 = GameObject.Find(area.name + " prompt");
                plant.PlantArea = area;
                plant.TreeToPlant = tree;
                plant.TreeCounter = counter;
            }
        };
        Engine.scenes["OutroScene"] = () =>
        {
            var outro = Make("Outro", 0, 0).AddComponent<DialogueScript1>();
            outro.textComponent = outro.gameObject.AddComponent<TextMeshProUGUI>();
            outro.textLines = new[] { "Ten trees stand.", "The valley is green.", "Thank you!" };
            outro.textSpeed = 0.05f;
        };
        Engine.Load("FirstScene");
    }

    public static void Step(string line, int frames = 25)
    {
        // Words can come in any order and combine, as in "right w"; unknown words are ignored.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The axis holds for every frame of the step; with both "left" and "right", left wins.
        Input.horizontal = words.Contains("left") ? -1 : words.Contains("right") ? 1 : 0;
        // Keys are added before the first frame, and Engine.Frame clears them at that frame's end,
        // so a key counts as pressed in one frame of the step only.
        if (words.Contains("e")) Input.down.Add(KeyCode.E);
        if (words.Contains("w")) Input.down.Add(KeyCode.W);
        if (words.Contains("click")) Input.down.Add(KeyCode.Mouse0);
        // "play" and "quit" call the MainMenu methods directly rather than simulating a click, and
        // do nothing in a scene without an active Menu.
        var menu = GameObject.Find("Menu")?.GetComponent<MainMenu>();
        if (words.Contains("play")) menu?.Play();
        if (words.Contains("quit")) menu?.Quit();
        // Stops early once quit is set, so no frame runs after a quit.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    }

    public static string Report()
    {
        var lines = new List<string> { "Scene: " + Engine.scene };
        var player = GameObject.Find("Player");
        if (player)
        {
            // Shows every parameter set on the player's Animator so far, as name=value.
            var moves = player.GetComponent<Animator>().values.Select(v => $"{v.Key}={v.Value}");
            lines.Add($"Player at {player.transform.position}, velocity {player.GetComponent<Rigidbody2D>().velocity} {string.Join(" ", moves)}");
        }
        // Inactive objects, such as hidden prompts and dialogues, are left out.
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<TMP_Text>();
            if (text) lines.Add($"{o.name}: {text.text}");
            // Only Instantiate gives this suffix, and in these scenes only trees are instantiated.
            if (o.name.EndsWith("(Clone)")) lines.Add($"Tree planted at {o.transform.position}");
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static GameObject Make(string name, float x, float y)
    {
        // The new object adds itself to Engine.objects, so it lives until the next Engine.Load
        // clears the list.
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y);
        return o;
    }

    private static Collider2D Box(GameObject o, float width, float height)
    {
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    private static GameObject Text(string name, string text, GameObject parent)
    {
        var o = Make(name, 0, 0);
        // With a parent, the text shows and hides with it, since activeInHierarchy follows the
        // parent chain; null makes a root object.
        o.transform.parent = parent?.transform;
        o.AddComponent<TextMeshProUGUI>().text = text;
        return o;
    }

    // An item stands on the ground with a trigger wider than one step's walk, its prompt a child of it.
    private static GameObject Item(string name, float x, string prompt)
    {
        var item = Make(name, x, 1.5f);
        Box(item, 3, 2).isTrigger = true;
        Text(name + " prompt", prompt, item);
        return item;
    }

    private static GameObject Dialogue(string name, params string[] lines)
    {
        // Starts inactive, so Engine.Frame sends its DialogueScript no Start until something
        // activates it. textComponent is the TextMeshProUGUI that Text added to this same object.
        var dialogue = Text(name, "", null);
        dialogue.SetActive(false);
        var script = dialogue.AddComponent<DialogueScript>();
        script.textComponent = dialogue.GetComponent<TextMeshProUGUI>();
        script.textLines = lines;
        script.textSpeed = 0.05f;
        return dialogue;
    }

    private static void GroundAndPlayer()
    {
        // Centre at y -0.5 and height 1 put the ground's top at y 0; the player, 2 high and
        // centred at y 1, stands on it.
        var ground = Make("Ground", 0, -0.5f);
        ground.layer = 6;
        Box(ground, 400, 1);
        var player = Make("Player", 0, 1);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 2);
        var movement = player.AddComponent<playerMovement>();
        movement.animator = player.AddComponent<Animator>();
        movement.walk = 4;
        movement.jumpHigh = 8;
        movement.jumpExtra = 2;
        // The check circle sits at the player's centre. From (x, 1), the distance to the ground
        // box is |1 - (-0.5)| - 0.5 = 1, within the radius 1.05, so the player counts as grounded
        // only within 0.05 of the ground.
        movement.groundCheck = player.transform;
        movement.jumpRadiusCheck = 1.05f;
        // Layer 6 gives mask 64; the player stays on layer 0, so the check never finds the
        // player's own box.
        movement.groundMask = 1 << ground.layer;
    }
}
