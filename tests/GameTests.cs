/*
 * Drives the game through Game.Step exactly as typed lines would and checks the scene name,
 * physics values, texts and objects that result. Go rebuilds the scene table and loads a fresh
 * scene, so no test sees another's objects. Single-frame steps pin down the frame in which a
 * change lands. Assert.False on an object uses the stub's implicit bool, which turns false only
 * once the object is destroyed, not when it is hidden.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in's state is shared, as the engine's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private static void Go(string scene)
    {
        // Begin itself loads FirstScene, which Load then replaces. quit is reset because an
        // earlier test may have set it, and Step runs no frames while it is set.
        Game.Begin();
        Engine.quit = false;
        Engine.Load(scene);
    }

    private static void Steps(string line, int count)
    {
        for (int i = 0; i < count; i++) Game.Step(line);
    }

    private static void PressEUntil(Func<bool> done)
    {
        // At most 20 single-frame E presses; it stops once done holds but does not fail if it
        // never does.
        for (int i = 0; i < 20 && !done(); i++) Game.Step("e", 1);
    }

    [Fact]
    public void LoadersMoveOnOnTheirSecondFrame()
    {
        Go("FirstScene");
        Game.Step("", 1);
        Assert.Equal("FirstScene", Engine.scene);
        Game.Step("", 1);
        Assert.Equal("MainMenu", Engine.scene);
        Go("IntroScene");
        Game.Step("", 1);
        Assert.Equal("IntroScene", Engine.scene);
        Game.Step("", 1);
        Assert.Equal("SampleScene", Engine.scene);
    }

    [Fact]
    public void MenuPlaysAndQuits()
    {
        Go("MainMenu");
        Game.Step("play", 1);
        Assert.Equal("IntroScene", Engine.scene);
        Go("MainMenu");
        Game.Step("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayerWalksAndJumpsOnlyJumpExtraTimesInTheAir()
    {
        Go("SampleScene");
        Game.Step("");
        var player = GameObject.Find("Player");
        var body = player.GetComponent<Rigidbody2D>();
        var values = player.GetComponent<Animator>().values;
        Game.Step("right");
        Assert.Equal(4f, body.velocity.x);
        Assert.Equal(1f, values["Speed"]);
        Game.Step("left");
        Assert.Equal(-4f, body.velocity.x);
        Game.Step("");
        Assert.Equal(0f, body.velocity.x);
        Assert.Equal(0f, values["Speed"]);

        Game.Step("w", 1);
        Assert.Equal(8f, body.velocity.y);
        Assert.Equal(true, values["Jump"]);
        Game.Step("", 2);
        Assert.Equal(false, values["Jump"]);
        Game.Step("w", 1);
        Game.Step("w", 1);
        Assert.Equal(8f, body.velocity.y);
        Game.Step("w", 1);
        Assert.True(body.velocity.y < 8f);
        Assert.Equal(false, values["Jump"]);
        Steps("", 8);
        Game.Step("w", 1);
        Assert.Equal(8f, body.velocity.y);
    }

    [Fact]
    public void PromptShowsOnlyWhileThePlayerIsInTheTrigger()
    {
        Go("SampleScene");
        var rock = new GameObject("Rock");
        // A solid collider with no script, placed on the Door's trigger; the Door prompt is still
        // expected to stay hidden.
        rock.transform.position = GameObject.Find("Door").transform.position;
        rock.AddComponent<Collider2D>();
        Steps("right", 2);
        Assert.Equal("Press E to read the map", GameObject.Find("Map prompt").GetComponent<TMP_Text>().text);
        // After four steps the player is near x 8, past the Map's trigger (x 3 to 7) and far from
        // the Door at 17.
        Steps("right", 2);
        Assert.Null(GameObject.Find("Map prompt"));
        Assert.Null(GameObject.Find("Door prompt"));
        Game.Step("");
        var before = Game.Report();
        Game.Step("e");
        Assert.Equal(before, Game.Report());
    }

    [Fact]
    public void DialogueTypesCompletesAndMovesOn()
    {
        Go("SampleScene");
        Steps("right", 2);
        var dialogue = GameObject.Find("Map").GetComponent<MapInteract>().Dialogue;
        var script = dialogue.GetComponent<DialogueScript>();
        var lines = script.textLines;
        Game.Step("e", 1);
        Game.Step("", 1);
        Assert.Equal(lines[0][..1], script.textComponent.text);
        Game.Step("", 3);
        Assert.Equal(lines[0][..2], script.textComponent.text);
        // Without the click, the 11 frames (0.22 s) at 0.05 s a letter would type only four or
        // five of the line's 19 letters. So a full line means the click finished it.
        Game.Step("click", 1);
        Game.Step("", 10);
        Assert.Equal(lines[0], script.textComponent.text);
        Game.Step("e", 1);
        Assert.Equal(lines[1][..1], script.textComponent.text);
        // The second line is the last: one press here keeps the dialogue, and the next one
        // destroys it.
        Game.Step("e", 1);
        Assert.True(dialogue);
        Game.Step("e", 1);
        Assert.False(dialogue);
    }

    [Fact]
    public void MapOpensItsDialogueThenLogs()
    {
        Go("SampleScene");
        Steps("right", 2);
        var map = GameObject.Find("Map").GetComponent<MapInteract>();
        Game.Step("e");
        Assert.False(map.MessagePopUp.activeSelf);
        Assert.True(map.Dialogue.activeSelf);
        PressEUntil(() => !map.Dialogue);
        Steps("left", 2);
        Steps("right", 2);
        // The stub's Debug.Log writes to Console, so swapping Console.Out captures it; the old
        // writer is put back before the assert.
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Game.Step("e");
        Console.SetOut(stdout);
        Assert.Equal("Test", log.ToString().Trim());
    }

    [Fact]
    public void VillagerTalksThenSendsThePlayerOn()
    {
        Go("SampleScene");
        // Five steps bring the player near x 10, inside the Villager's trigger (x 9 to 13).
        Steps("right", 5);
        var villager = GameObject.Find("Villager").GetComponent<ItemInteractPlus>();
        Game.Step("e");
        Assert.True(villager.Dialogue.activeSelf);
        PressEUntil(() => !villager.Dialogue);
        Assert.Equal("SampleScene", Engine.scene);
        Steps("left", 2);
        Steps("right", 2);
        Game.Step("e", 1);
        Assert.Equal("SampleScene 1", Engine.scene);
    }

    [Fact]
    public void DoorLeadsToTheFields()
    {
        Go("SampleScene");
        // Eight steps reach about x 16, inside the Door's trigger (x 15 to 19).
        Steps("right", 8);
        Game.Step("e", 1);
        Assert.Equal("SampleScene 1", Engine.scene);
    }

    [Fact]
    public void PlantingPlacesOneTreeAndCountsIt()
    {
        Go("SampleScene 1");
        Steps("right", 2);
        var counter = GameObject.Find("TreeCounter").GetComponent<TMP_Text>();
        Assert.Equal("0/10 Tree Planted", counter.text);
        var area = GameObject.Find("PlantArea 1");
        // E is pressed in each step's first frame; Assert.Single expects the second press to plant
        // nothing more.
        Steps("e", 2);
        Assert.Equal(area.transform.position, Assert.Single(Engine.objects, o => o.name == "Tree(Clone)").transform.position);
        Assert.Equal("1/10 Tree Planted", counter.text);
        // The area is destroyed, and the stub's Destroy takes its child prompt with it.
        Assert.False(area);
        Assert.Null(GameObject.Find("PlantArea 1 prompt"));
    }

    [Fact]
    public void TheTenthTreeEndsTheGame()
    {
        Go("SampleScene 1");
        for (int i = 0; i < 9; i++)
        {
            // Each round walks four units to the area at x 4i + 1 and plants there.
            Steps("right", 2);
            Game.Step("e");
        }
        Assert.Equal("SampleScene 1", Engine.scene);
        Steps("right", 2);
        Game.Step("e");
        Assert.Equal("OutroScene", Engine.scene);
    }

    [Fact]
    public void OutroLoadsTheFieldsAfterItsLastLine()
    {
        Go("OutroScene");
        var outro = GameObject.Find("Outro").GetComponent<DialogueScript1>();
        Game.Step("", 1);
        // After one starting frame, 2n - 1 presses (five for three lines) leave the scene in
        // place, and the next press loads the fields.
        for (int i = 1; i < 2 * outro.textLines.Length; i++) Game.Step("e", 1);
        Assert.Equal("OutroScene", Engine.scene);
        Game.Step("e", 1);
        Assert.Equal("SampleScene 1", Engine.scene);
    }
}
