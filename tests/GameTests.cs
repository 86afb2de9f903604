/*
 * Xunit tests that drive the game through the stub engine with the player's own inputs. Each test
 * gets a new instance, whose constructor rebuilds the scene, runs five frames so the scene's
 * behaviours have had Awake and Start, and keeps the GameStatus. Helpers turn an object's world
 * position into screen pixels through the camera and press, move and release the mouse there, one
 * frame per step. Hatch waits for deployers and clicks them into beings. Results are read from the
 * status, from texts found by object name and from sprite names like gen1-1. Engine.Set writes
 * private fields such as a being's generation to reach states that would otherwise take long play.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test for each thing the player can do, then the rules they rest on. The scene is shared: one class, run in turn.
public class GameTests
{
    GameStatus status;

    public GameTests()
    {
        Example.BuildScene();
        Example.Wait(0.1f);
        status = Object.FindObjectOfType<GameStatus>();
    }

    /// <summary>
    /// Find sees only active objects, so this throws for a text whose object or any parent is
    /// hidden.
    /// </summary>
    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static string Sprite(Evolver being)
    {
        return being.GetComponent<SpriteRenderer>().sprite.name;
    }

    static Vector3 Screen(Component c)
    {
        return Object.FindObjectOfType<Camera>().WorldToScreenPoint(c.transform.position);
    }

    /// <summary>
    /// Runs three frames: a press on the object's own screen point so the hit lands on it, a move
    /// to the target, and a release there. A target equal to the start makes a plain click.
    /// </summary>
    static void Drag(Component from, Vector3 to)
    {
        Vector3 start = Screen(from);
        Example.Mouse(true, start.x, start.y);
        Example.Mouse(true, to.x, to.y);
        Example.Mouse(false, to.x, to.y);
    }

    // waits for that many deployers and clicks each
    static List<Evolver> Hatch(int count)
    {
        // At the starting interval of 5 s, count 2 waits 10 s, which is 500 frames. Each deployer
        // is clicked by dragging it onto its own point.
        Example.Wait(5 * count);
        foreach (BeingDeployment deployer in Engine.Live<BeingDeployment>())
        {
            Drag(deployer, Screen(deployer));
        }
        return Engine.Live<Evolver>();
    }

    [Fact]
    public void DeployersAppearEveryFiveSecondsUpToFour()
    {
        // 4.8 s is 240 frames, with no deployer yet; 0.2 s more reaches 5 s and brings the first.
        Example.Wait(4.8f);
        Assert.Empty(Engine.Live<BeingDeployment>());
        Example.Wait(0.2f);
        Assert.Single(Engine.Live<BeingDeployment>());
        Assert.Equal("5s > 4.5s", Text("SpawnDetail"));
        Assert.Equal("100", Text("SpawnUpgrade"));
        Example.Wait(30);
        Assert.Equal(4, Engine.Live<BeingDeployment>().Count);
        Assert.All(Engine.Live<BeingDeployment>(), d => Assert.True(d.transform.position.x is >= -2 and <= 2 && d.transform.position.y is >= -3 and <= 3));
    }

    [Fact]
    public void ClickingADeployerHatchesABeingWhereItStoodAndFreesItsSlot()
    {
        Example.Wait(25);
        BeingDeployment deployer = Engine.Live<BeingDeployment>()[0];
        Vector3 spot = deployer.transform.position;
        // Depth follows height: a deployer at y = 1 gets z = -0.4 and one at y = -3 gets -0.8. The
        // lower one is therefore nearer and wins Hit where the two overlap.
        Assert.Equal((spot.y - 5) / 10, spot.z);
        // Only the press is sent, and the being hatches within that one frame at the deployer's
        // exact position.
        Example.Mouse(true, Screen(deployer).x, Screen(deployer).y);
        Assert.True(Assert.Single(Engine.Live<Evolver>()).transform.position == spot);
        // Assert.False goes through the implicit bool conversion, which turns false once the
        // object is destroyed.
        Assert.False(deployer);
        Assert.Equal(3, Engine.Live<BeingDeployment>().Count);
        Example.Wait(5);
        Assert.Equal(4, Engine.Live<BeingDeployment>().Count);
    }

    [Fact]
    public void BeingsEarnOnTheirTimerWithNowAndThenAYellowBonus()
    {
        Evolver being = Hatch(1)[0];
        double before = status.GetCurrency();
        bool yellow = false;
        double bonus = 0;
        // The loop covers 3000 frames, which is 60 s. It records whether the sprite ever turns
        // yellow (white has blue 1, yellow 0.016) and the largest gain in any single frame.
        for (int frame = 0; frame < 3000; frame++)
        {
            double last = status.GetCurrency();
            Engine.Frame();
            yellow |= being.GetComponent<SpriteRenderer>().color.b < 1;
            bonus = System.Math.Max(bonus, status.GetCurrency() - last);
        }
        Assert.InRange(status.GetCurrency() - before, 28, 60);
        Assert.Equal(status.GetCurrency().ToString(), Text("Currency"));
        Assert.True(yellow);
        Assert.Equal(2, bonus);
    }

    [Fact]
    public void AClickPaysOnceADragKeepsItsGrabAndLeavingTheAreaSendsTheBeingBack()
    {
        Evolver being = Hatch(1)[0];
        Example.Wait(0.5f);
        double before = status.GetCurrency();
        Vector3 grab = Screen(being);
        Vector2 start = being.transform.position;
        // 20 px off centre is 0.2 units, inside the default 0.5 radius, so the press hits the
        // being.
        Example.Mouse(true, grab.x + 20, grab.y + 20);
        Assert.Equal(before + 1, status.GetCurrency());
        // Moving 50 px left moves the being 0.5 units left, so the point where it was grabbed
        // stays under the pointer.
        Example.Mouse(true, grab.x - 30, grab.y + 20);
        Assert.True(new Vector2(start.x - 0.5f, start.y) == (Vector2)being.transform.position);
        // Screen x 0 is world x -3, outside the -2.25 to 2.25 band the being is expected back in.
        Example.Mouse(true, 0, grab.y);
        Example.Wait(2);
        Assert.InRange(being.transform.position.x, -2.25f, 2.25f);
    }

    [Fact]
    public void TwoBeingsOfAGenerationMergeAndAKnownGenerationTakesItsStoredStats()
    {
        // Dragging one being onto another keeps the dragged one, removes the other and shows
        // StatMenu.
        List<Evolver> beings = Hatch(4);
        Drag(beings[0], Screen(beings[1]));
        Assert.True(beings[0]);
        Assert.Equal(3, Engine.Live<Evolver>().Count);
        Assert.NotNull(GameObject.Find("StatMenu"));
        Example.Press("Strength");
        // Screen (500, 100) is world (2, -4).
        Drag(beings[0], new Vector3(500, 100, 0));
        beings = Engine.Live<Evolver>().Where(b => Sprite(b) == "gen0-0").ToList();
        Drag(beings[0], Screen(beings[1]));
        Assert.Equal(2, Engine.Live<Evolver>().Count);
        Assert.Null(GameObject.Find("StatMenu"));
        // Generation 1 already has stats from the first choice, so no menu opens and the same
        // gen1-1 sprite appears at once.
        Assert.Equal("gen1-1", Sprite(beings[0]));
        double before = status.GetCurrency();
        Drag(beings[0], Screen(beings[0]));
        Assert.Equal(before + 2, status.GetCurrency());
    }

    [Fact]
    public void ChoosingStrengthStoresTheGenerationShowsItsPanelAndRaisesThePay()
    {
        List<Evolver> beings = Hatch(2);
        Drag(beings[0], Screen(beings[1]));
        Example.Press("Strength");
        // Stat indices 0, 1 and 2 line up with the strength, speed and luck texts checked below.
        Assert.Equal(new float[] { 1, 0, 0 }, Enumerable.Range(0, 3).Select(i => status.GetGenStat(1, i)));
        Assert.Equal("gen1-1", Sprite(beings[0]));
        Assert.Equal(new[] { "Generation #1", "1", "0", "0" }, new[] { "GenNumber1", "strengthValue1", "speedValue1", "luckValue1" }.Select(Text));
        Assert.Null(GameObject.Find("StatMenu"));
        double before = status.GetCurrency();
        Drag(beings[0], Screen(beings[0]));
        Assert.Equal(before + 2, status.GetCurrency());
    }

    [Fact]
    public void AGenerationFiveRecordMovesTheBeingAndTheCameraToAreaOne()
    {
        Button next = GameObject.Find("Next").GetComponent<Button>();
        Button previous = GameObject.Find("Previous").GetComponent<Button>();
        Transform camera = Object.FindObjectOfType<Camera>().transform;
        List<Evolver> beings = Hatch(2);
        Assert.False(next.interactable || previous.interactable);
        // With both beings at generation 4 and a recorded highest of 4, the merge makes a
        // generation-5 record.
        beings.ForEach(b => Engine.Set(b, "generation", 4));
        Engine.Set(status, "highestGeneration", 4f);
        Drag(beings[0], Screen(beings[1]));
        Example.Press("Strength");
        Example.Wait(1);
        // One area is 6 units wide, the 600 px view at 100 px per unit, so area one puts the
        // camera at x = 6 with z unchanged.
        Assert.Equal((6, -10), (camera.position.x, camera.position.z));
        Assert.Equal("gen5-1", Sprite(beings[0]));
        // The band is 6 ± 2.25, the same as area zero's band shifted by one area.
        Assert.InRange(beings[0].transform.position.x, 3.75f, 8.25f);
        Assert.True(previous.interactable && !next.interactable);
        Example.Press("Previous");
        Example.Wait(1);
        Assert.Equal(0, camera.position.x);
        Assert.True(next.interactable && !previous.interactable);
        // a click before the slide ends turns the camera back
        Example.Press("Next");
        Example.Press("Previous");
        Example.Wait(2);
        Assert.Equal(0, camera.position.x);
    }

    [Fact]
    public void OnlyANewRecordMovesTheCamera()
    {
        List<Evolver> beings = Hatch(3);
        Drag(beings[0], Screen(beings[1]));
        Example.Press("Luck");
        // Merging two generation-3 beings stays below the recorded 7, so there is no record.
        // IncreaseMaxPage(2) still allows paging to area two, at x = 12.
        Engine.Set(beings[0], "generation", 3);
        Engine.Set(beings[2], "generation", 3);
        Engine.Set(status, "highestGeneration", 7f);
        Object.FindObjectOfType<ChangeArea>().IncreaseMaxPage(2);
        Drag(beings[0], Screen(beings[2]));
        Example.Wait(1);
        Assert.InRange(beings[0].transform.position.x, 3.75f, 8.25f);
        Assert.Equal(0, Object.FindObjectOfType<Camera>().transform.position.x);
        // a known generation keeps the higher maxPage
        Example.Press("Next");
        Example.Wait(1);
        Example.Press("Next");
        Example.Wait(1);
        Assert.Equal(12, Object.FindObjectOfType<Camera>().transform.position.x);
    }

    [Fact]
    public void FasterSpawningIsBoughtOnlyAboveItsCost()
    {
        // A balance of 100 does not buy at a cost of 100. One more unit lets the purchase through
        // and leaves 1.
        status.ChangeCurrency(1, 100);
        Example.Press("SpawnSpeed");
        Assert.Equal(100, status.GetCurrency());
        Assert.Equal("100", Text("SpawnUpgrade"));
        status.ChangeCurrency(1, 1);
        Example.Press("SpawnSpeed");
        Assert.Equal(1, status.GetCurrency());
        Assert.Equal("4.5s > 4s", Text("SpawnDetail"));
        Assert.Equal("200", Text("SpawnUpgrade"));
        Example.Wait(9.5f);
        Assert.Equal(2, Engine.Live<BeingDeployment>().Count);
    }

    [Fact]
    public void EachMenuButtonSlidesItsPanelInAndOut()
    {
        Transform upgrades = GameObject.Find("UpgradesUI").transform;
        Transform genInfo = GameObject.Find("GenInfoUI").transform;
        foreach (float hidden in new float[] { 1, 0, 1 })
        {
            // hidden = 1 puts UpgradesUI at y = -10 and GenInfoUI at y = 10, while 0 puts both at
            // 0, so the loop checks hidden, shown and hidden again.
            Assert.Equal((-10 * hidden, 10 * hidden), (upgrades.position.y, genInfo.position.y));
            Example.Press("Upgrades");
            Example.Press("GenInfo");
            Example.Wait(1);
        }
        // pressed again while sliding, the panel turns back
        Example.Press("Upgrades");
        Example.Press("Upgrades");
        Example.Wait(1);
        Assert.Equal(0, upgrades.position.y);
    }

    [Fact]
    public void EscapeEndsTheRun()
    {
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        // Escape ends the run before show is read, so nothing reaches the output.
        System.Console.SetIn(new StringReader("key Escape\nshow\n"));
        Example.Main();
        Assert.Equal("", output.ToString());
    }

    /// <summary>
    /// Each row gives generation 1's strength, speed and luck and the expected sprite index: 0, 1,
    /// 3 gives 5 and 1, 1, 1 gives 0. Raising luck to 9 afterwards must not change the answer,
    /// because the first index computed is kept.
    /// </summary>
    [Theory]
    [InlineData(3, 1, 0, 1)]
    [InlineData(1, 3, 0, 3)]
    [InlineData(0, 1, 3, 5)]
    [InlineData(2, 2, 0, 2)]
    [InlineData(0, 2, 2, 4)]
    [InlineData(2, 0, 2, 6)]
    [InlineData(1, 1, 1, 0)]
    public void TheSpriteFollowsTheLeadingStatsAndTheFirstAnswerIsKept(float strength, float speed, float luck, int index)
    {
        status.SetGenStat(1, 0, strength);
        status.SetGenStat(1, 1, speed);
        status.SetGenStat(1, 2, luck);
        Assert.Equal(index, status.getGenSpriteIndex(1));
        status.SetGenStat(1, 2, 9);
        Assert.Equal(index, status.getGenSpriteIndex(1));
    }
}
