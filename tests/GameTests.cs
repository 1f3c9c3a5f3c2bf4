/*
 * Drives the game through Program.Play, one play-script line per call, and checks the resulting
 * scene state with xUnit asserts. xUnit builds a new instance for each Fact, so the constructor's
 * reset, seeding and MainScene load run before every test, and each test starts from a fresh match
 * with repeatable random draws. Helpers wrap common steps: Join seats all four controllers, P and
 * Players find players by PlayerController index, Until repeats empty lines up to a limit, and
 * Lasts times a curse. Most tests Join first, then put players onto objects with lines such as
 * P1@Floor and read back velocities, scores, objectives and UI.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays MainScene as the example builds it, a frame a play-script line.
/// </summary>
public class GameTests
{
    readonly GameController gameController;

    public GameTests()
    {
        // Time.timeScale is static, and the match-ending tests expect it at 0, so it is set back
        // to 1 before the scene loads.
        Time.timeScale = 1;
        // A fixed seed makes the random deals and curses the same on every run; assertions such as
        // a Doggo being dealt to someone rely on it.
        UnityEngine.Random.InitState(3);
        Scenes.Register();
        Host.Load("MainScene");
        gameController = GameObject.FindObjectOfType<GameController>();
    }

    static void Play(string line)
    {
        Program.Play(line);
    }

    /// <summary>
    /// Plays at most 400 empty lines and stops early once done holds; the final assert fails the
    /// test if the condition never came true within that limit.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++) Play("");
        Assert.True(done());
    }

    /// <summary>
    /// Controllers press in order 1 to 4. Because join order decides the player index (see
    /// FourJoinedControllersStartTheMatch), controller n ends up at index n-1, so P(0) answers to
    /// Jump1, Use1 and the other lines numbered 1.
    /// </summary>
    static void Join()
    {
        foreach (var jump in new[] { "Jump1", "Jump2", "Jump3", "Jump4", "x2" }) Play(jump);
    }

    static Player[] Players()
    {
        return Enumerable.Range(0, 4).Select(P).ToArray();
    }

    /// <summary>
    /// Single throws if no player, or more than one player, has the index, so a failed join shows
    /// up here.
    /// </summary>
    static Player P(int index)
    {
        return GameObject.FindObjectsOfType<Player>().Single(p => p.GetComponent<PlayerController>().index == index);
    }

    static Sprite Shown(Task slot)
    {
        return slot.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// A Doggo slot shows the text of the drop area drawn for that player; every other objective
    /// shows its own IObjective text.
    /// </summary>
    static Sprite Text(Player player, GameObject objective)
    {
        return objective.name == "Doggo" ? player.doggoDrop.text : objective.GetComponent<IObjective>().text;
    }

    static Task[] Slots(Player player)
    {
        return new[] { player.taskPlace1, player.taskPlace2, player.taskPlace3 };
    }

    [Fact]
    public void SkipLeavesTheTutorialForTheMainScene()
    {
        Host.Load("Tutorial");
        Play("");
        Assert.Null(GameObject.FindObjectOfType<GameController>());
        Play("Skip");
        Assert.NotNull(GameObject.FindObjectOfType<GameController>());
    }

    [Fact]
    public void EachControllerJoinsTheFirstFreePanelOnce()
    {
        var panels = gameController.panels;
        // Only controller 3 presses here, three times. The test expects the first panel to turn
        // clear and the second white, and the second must not yet count as assigned.
        Play("Jump3 x3");
        Assert.Equal(Color.clear, panels[0].GetComponent<Image>().color);
        Assert.Equal(Color.white, panels[1].GetComponent<Image>().color);
        Assert.False(panels[1].hasControlledAssigned);
        // Three controllers press on one line, yet only the second panel is expected to become
        // assigned; the third must stay free.
        Play("Jump3 Jump2 Jump1");
        Assert.True(panels[1].hasControlledAssigned);
        Assert.False(panels[2].hasControlledAssigned);
    }

    [Fact]
    public void FourJoinedControllersStartTheMatch()
    {
        // Joining in the order 2, 1, 4, 3 must give indexes 0 to 3 those controller numbers.
        // Sprites and start positions follow the index, not the controller.
        foreach (var jump in new[] { "Jump2", "Jump1", "Jump4", "Jump3", "x2" }) Play(jump);
        var players = Players();
        Assert.Equal(new[] { 2, 1, 4, 3 }, players.Select(p => p.GetComponent<PlayerController>().controllerNumber));
        Assert.Equal(new[] { "Happy", "Angry", "Sad", "Disgust" }, players.Select(p => p.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(new[] { 5.5f, 0.31f, 6.5f, 1.25f }, players.Select(p => p.transform.position.x));
        // Order is ignored by sorting both lists by name, so every player must hold exactly the
        // game's full objective set.
        Assert.All(players, p => Assert.Equal(gameController.objectives.OrderBy(o => o.name), p.objectives.OrderBy(o => o.name)));
        Assert.Null(gameController.canvas.GetComponent<Canvas>());
        Assert.True(gameController.source.activeSelf);
    }

    [Fact]
    public void TaskSlotsShowTheDealtObjectivesAndRefill()
    {
        Join();
        foreach (var player in Players())
        {
            for (int i = 0; i < 3; i++)
            {
                var objective = player.objectives[i];
                Assert.Same(Text(player, objective), Shown(Slots(player)[i]));
                Assert.Same(objective, Slots(player)[i].objective);
            }
        }
        // With seed 3, at least one player must have Doggo among the three dealt objectives.
        Assert.Contains(Players(), p => p.objectives.Take(3).Any(o => o.name == "Doggo"));

        var first = P(0);
        // Index 3 of the copy is the first objective that is not in a slot. Finishing it removes
        // it from the list, which leaves the slot contents unchanged.
        var offSlot = first.objectivesCopy[3];
        Play("P1@" + offSlot.name + " Use1");
        Until(() => !first.objectives.Contains(offSlot));
        var minigame = first.objectives.Take(3).Last(o => o.GetComponent<Usable>() != null);
        var slot = Slots(first).Single(s => s.objective == minigame);
        Play("P1@" + minigame.name + " Use1");
        Until(() => !first.objectives.Contains(minigame));
        Assert.Same(minigame.GetComponent<Usable>().deadText, Shown(slot));
        // After the finished minigame, the slot keeps its dead text through x70 and counts as
        // ended. After x10 more it refills with objectivesCopy[4], the next one in the copy,
        // because [3] was used above.
        Play("x70");
        Assert.Same(minigame.GetComponent<Usable>().deadText, Shown(slot));
        Assert.True(slot.isEnded);
        Play("x10");
        Assert.False(slot.isEnded);
        Assert.Same(first.objectivesCopy[4], slot.objective);
        Assert.Same(Text(first, first.objectivesCopy[4]), Shown(slot));
    }

    [Fact]
    public void TheAxisMovesAndJumpNeedsTheFloor()
    {
        Join();
        var body = P(0).GetComponent<Rigidbody2D>();
        // The walk speed is 5 (see the speed asserts in the curse test), so an axis of 0.5 gives 5
        // * 0.5 = 2.5.
        Play("Horizontal1=0.5");
        Assert.Equal(2.5f, body.velocity.x);
        // With no floor contact, the jump leaves the vertical velocity at 0.
        Play("Jump1 x2");
        Assert.Equal(0, body.velocity.y);
        Play("P1@Floor");
        Assert.Equal(0, body.gravityScale);
        // One floor line followed by an empty line is not enough; the press below still fails.
        Play("");
        Play("Jump1 x2");
        Assert.Equal(0, body.velocity.y);
        // The jump registers only when P1@Floor is on the lines before, during and after the
        // press. Gravity is back to 4 afterwards.
        Play("P1@Floor");
        Play("P1@Floor Jump1");
        Play("P1@Floor");
        Assert.Equal(4, body.gravityScale);
        Assert.True(body.velocity.y > 0);
        float rising = body.velocity.y;
        // After leaving the floor, another press must not change the rising speed, so there is no
        // double jump.
        Play("");
        Play("Jump1 x2");
        Assert.Equal(rising, body.velocity.y);
    }

    [Fact]
    public void StairsLetPlayersThroughThePreStair()
    {
        Join();
        Collider2D player = P(0).GetComponent<Collider2D>(), preStair = GameObject.Find("PreStair").GetComponent<Collider2D>();
        var body = P(0).GetComponent<Rigidbody2D>();
        // Touching a stair ignores the PreStair collision and zeroes gravity. One empty line
        // undoes both.
        Play("P1@Stair");
        Assert.True(Physics2D.GetIgnoreCollision(preStair, player));
        Assert.Equal(0, body.gravityScale);
        Play("");
        Assert.False(Physics2D.GetIgnoreCollision(preStair, player));
        Assert.Equal(4, body.gravityScale);
        Play("P1@PreStair");
        Assert.False(Physics2D.GetIgnoreCollision(preStair, player));
        // Standing on the PreStair, the player drops through only while Vertical1 is held at -1.
        Play("P1@PreStair Vertical1=-1");
        Assert.True(Physics2D.GetIgnoreCollision(preStair, player));
    }

    [Fact]
    public void UseRunsAMinigameOnTheList()
    {
        Join();
        var player = P(0);
        var controller = player.GetComponent<PlayerController>();
        var body = player.GetComponent<Rigidbody2D>();
        var minigameUI = player.transform.Find("UI/MiniGameUI").gameObject;
        // Cup cannot start a minigame, which leaves minigameOn false.
        Play("P1@Cup Use1");
        Assert.False(controller.minigameOn);
        Play("");
        // While the Lamp minigame runs, the held axis must not move the player (velocity.x stays
        // 0) and the slider shrinks below full scale.
        Play("P1@Lamp Use1 Horizontal1=1");
        Play("Horizontal1=1 x10");
        Assert.True(minigameUI.activeSelf);
        Assert.True(player.slider.transform.localScale.x < 1);
        Assert.Equal(0, body.velocity.x);
        Until(() => !controller.minigameOn);
        // A plain finish is worth 100 and takes Lamp off the list. Afterwards a full axis gives
        // speed 5 again.
        Assert.Equal(100, player.score);
        Assert.DoesNotContain(GameObject.Find("Lamp"), player.objectives);
        Assert.False(minigameUI.activeSelf);
        Play("Horizontal1=1");
        Assert.Equal(5, body.velocity.x);
        // Lamp is no longer on this player's list, so using it again starts nothing.
        Play("P1@Lamp Use1");
        Play("x5");
        Assert.False(controller.minigameOn);
        Assert.False(minigameUI.activeSelf);
    }

    [Fact]
    public void MashingEarnsABonusAndACurseAndEachRunCountsItsOwnPresses()
    {
        Join();
        var masher = P(0).GetComponent<PlayerController>();
        Play("P1@Lamp Use1");
        // Jump1 and an empty line alternate, so each press is a fresh press. At most 40 rounds are
        // played, stopping as soon as the minigame ends.
        for (int i = 0; i < 40 && masher.minigameOn; i++)
        {
            Play("Jump1");
            Play("");
        }
        Assert.False(masher.minigameOn);
        // 150 is 50 above the plain finish of 100, and another player gets a curse.
        Assert.Equal(150, P(0).score);
        Assert.Contains(Players().Skip(1), p => Cursed(p));
        // Player 2 plays the same minigame without mashing and must score the plain 100, so player
        // 1's presses do not carry over into this run.
        Play("P2@Lamp Use2");
        Until(() => !P(1).GetComponent<PlayerController>().minigameOn);
        Assert.Equal(100, P(1).score);
    }

    bool Cursed(Player player)
    {
        return Icons(player).Any(icon => icon.activeSelf);
    }

    static GameObject[] Icons(Player player)
    {
        return new[] { player.teleportMalus, player.smallMalus, player.slowMalus, player.revertMalus };
    }

    [Fact]
    public void EachCurseLandsOnAnotherPlayerOutOfMinigamesForItsTime()
    {
        Join();
        var earner = P(0).GetComponent<PlayerController>();
        // While all three other players are in minigames, a curse must land on nobody.
        Play("P2@Lamp P3@Piano P4@Radio Use2 Use3 Use4");
        gameController.RandomCurse(earner);
        Assert.DoesNotContain(Players(), p => Cursed(p));
        Until(() => Players().All(p => !p.GetComponent<PlayerController>().minigameOn));
        Play("P2@Floor P3@Floor P4@Floor");

        var seen = new System.Collections.Generic.HashSet<string>();
        // Each curse is played out through Lasts before the next draw, so exactly one player is
        // cursed at each Single. The loop stops once all four kinds are seen, or after 40 tries.
        for (int i = 0; i < 40 && seen.Count < 4; i++)
        {
            gameController.RandomCurse(earner);
            var cursed = Players().Single(p => Cursed(p));
            Assert.NotSame(P(0), cursed);
            var icon = Icons(cursed).Single(o => o.activeSelf);
            var body = cursed.GetComponent<Rigidbody2D>();
            var controller = cursed.GetComponent<PlayerController>();
            seen.Add(icon.name);
            if (icon == cursed.teleportMalus)
                Lasts(icon, 75, () => gameController.Rooms.Any(r => r.transform.position.Equals(cursed.transform.position)) && !controller.isGrounded, () => true);
            else if (icon == cursed.smallMalus)
                Lasts(icon, 100, () => body.isKinematic && body.constraints == (RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY),
                    () => !body.isKinematic && body.constraints == RigidbodyConstraints2D.FreezeRotation);
            else if (icon == cursed.slowMalus)
                Lasts(icon, 250, () => controller.speed == 2.5f, () => controller.speed == 5);
            else
                Lasts(icon, 250, () => controller.speed == -5, () => controller.speed == 5);
        }
        Assert.Equal(4, seen.Count);

        var free = P(1);
        // With players 3 and 4 in minigames and player 1 the earner, only player 2 can be cursed.
        // Draws repeat until player 2 has slow and revert at once; when both end, speed must be
        // back to 5.
        Play("P3@Lamp P4@Sink Use3 Use4");
        for (int i = 0; i < 40 && !(free.slowMalus.activeSelf && free.revertMalus.activeSelf); i++) gameController.RandomCurse(earner);
        Assert.True(free.slowMalus.activeSelf && free.revertMalus.activeSelf);
        Until(() => !Cursed(free));
        Assert.Equal(5, free.GetComponent<PlayerController>().speed);
    }

    /// <summary>
    /// Passes frames minus 5 to "x", then "x10". With 75, for example, the effect must still hold
    /// after the x70 line and must be gone, with the after condition true, once the following x10
    /// has played.
    /// </summary>
    static void Lasts(GameObject icon, int frames, Func<bool> during, Func<bool> after)
    {
        Assert.True(during());
        Play("x" + (frames - 5));
        Assert.True(icon.activeSelf && during());
        Play("x10");
        Assert.False(icon.activeSelf);
        Assert.True(after());
    }

    [Fact]
    public void PickCarriesOneItemThatScoresInItsArea()
    {
        Join();
        var player = P(0);
        GameObject cup = GameObject.Find("Cup"), book = GameObject.Find("Book");
        var start = cup.transform.position;
        // Without floor contact on the line before, Pick does not lift the cup.
        Play("P1@Cup Pick1");
        Assert.Null(cup.transform.parent);
        Play("P1@Floor");
        Play("P1@Floor P1@Cup Pick1");
        Assert.Same(player.transform, cup.transform.parent);
        Play("P1@Floor");
        // While the cup is carried, picking the book is refused, so only one item is held at a
        // time.
        Play("P1@Floor P1@Book Pick1");
        Assert.Null(book.transform.parent);
        Assert.Same(player.transform, cup.transform.parent);
        Play("P1@Floor x30");
        // A drop outside the cup's area scores nothing and keeps Cup as an objective.
        Play("P1@Floor Pick1");
        Assert.Null(cup.transform.parent);
        Assert.Equal(0, player.score);
        Assert.Contains(cup, player.objectives);

        Play("P1@Floor");
        Play("P1@Floor P1@Cup Pick1");
        Assert.Same(player.transform, cup.transform.parent);
        player.transform.position = GameObject.Find("CupArea").transform.position;
        Play("P1@Floor Cup@CupArea x30");
        Play("P1@Floor Cup@CupArea Pick1");
        // Dropping the cup in CupArea gives 120 and takes it off the list. Its collider stays off
        // through x140, is back after x20 more, and the cup returns to its start position.
        Assert.Equal(120, player.score);
        Assert.DoesNotContain(cup, player.objectives);
        Assert.False(cup.GetComponent<Collider2D>().enabled);
        Play("x140");
        Assert.False(cup.GetComponent<Collider2D>().enabled);
        Play("x20");
        Assert.True(cup.GetComponent<Collider2D>().enabled);
        Assert.Equal(start, cup.transform.position);
    }

    [Fact]
    public void AreasMarkTheirItemAndDoggoOnlyInTheDrawnArea()
    {
        Join();
        var cup = GameObject.Find("Cup").GetComponent<Pickable>();
        // RightPlace holds only on a line that keeps the cup in its own area; an empty line or
        // BookArea clears it.
        Play("Cup@CupArea");
        Assert.True(cup.RightPlace);
        Play("");
        Assert.False(cup.RightPlace);
        Play("Cup@BookArea");
        Assert.False(cup.RightPlace);

        var doggo = GameObject.Find("Doggo").GetComponent<Pickable>();
        var drawn = P(0).doggoDrop;
        // Whichever of house or poop was not drawn for player 1 must not count for Doggo.
        var other = drawn == gameController.doggoHouse ? gameController.doggoPoop : gameController.doggoHouse;
        Play("P1@Floor");
        Play("P1@Floor P1@Doggo Pick1");
        Play("P1@Floor Doggo@" + other.name);
        Assert.False(doggo.RightPlace);
        Play("P1@Floor Doggo@" + drawn.name);
        Assert.True(doggo.RightPlace);
    }

    [Fact]
    public void TheDoorLetsThroughOnlyPlayersWithNothingLeft()
    {
        Join();
        var door = GameObject.Find("Door").GetComponent<Collider2D>();
        // Only player 2 has an empty list, so only player 2 passes the door.
        P(1).objectives.Clear();
        Play("P1@Door P2@Door");
        Assert.False(Physics2D.GetIgnoreCollision(door, P(0).GetComponent<Collider2D>()));
        Assert.True(Physics2D.GetIgnoreCollision(door, P(1).GetComponent<Collider2D>()));
    }

    [Fact]
    public void EscapingEndsTheMatchWithTheEscapeeFirst()
    {
        Join();
        P(3).score = 500;
        P(2).score = 300;
        // Both players reach WinArea on the same line, but only player 1 is expected to escape,
        // scoring 1000. The podium puts the escapee first, then the rest by score: P4 (Disgust)
        // 500, P3 (Sad) 300, P2 (Angry) 0.
        Play("P1@WinArea P2@WinArea");
        Assert.Equal(1000, P(0).score);
        Assert.True(gameController.imageGotOut.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "Happy", "Disgust", "Sad", "Angry" }, Podium().Select(i => i.sprite.name));
        Assert.Equal(new[] { "Escaped", "500", "300", "0" }, Scores());
        Assert.Equal(0, Time.timeScale);
    }

    Image[] Podium()
    {
        return new[] { gameController.P1, gameController.P2, gameController.P3, gameController.P4 };
    }

    string[] Scores()
    {
        return new[] { gameController.P1score, gameController.P2score, gameController.P3score, gameController.P4score }.Select(t => t.text).ToArray();
    }

    [Fact]
    public void TheClockDrainsAndEndsTheMatchWithTheLeaderFirst()
    {
        Join();
        var bar = GameObject.Find("Bar").transform;
        float before = gameController.tMultiplier;
        Play("x50");
        // Fifty lines are expected to take 50 * 0.02 / 200 = 0.005 off tMultiplier, and the bar's
        // x scale follows it.
        Assert.Equal(before - 50 * 0.02 / 200, gameController.tMultiplier, 5);
        Assert.Equal(gameController.tMultiplier, bar.localScale.x);
        // At that rate of 0.0001 per line, 0.01 lasts about 100 lines, so time has not expired
        // after x95 but runs out soon after. P4 at 700 and P2 at 300 then fill the first two
        // podium places.
        gameController.tMultiplier = 0.01f;
        P(3).score = 700;
        P(1).score = 300;
        Play("x95");
        Assert.False(gameController.expiredTime.gameObject.activeInHierarchy);
        Until(() => gameController.expiredTime.gameObject.activeInHierarchy);
        Assert.Equal(0, bar.localScale.x);
        Assert.Equal(new[] { "Disgust", "Angry" }, Podium().Take(2).Select(i => i.sprite.name));
        Assert.Equal(new[] { "700", "300" }, Scores().Take(2));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GetObjectiveFindsADealtObjectiveByName()
    {
        Join();
        Assert.Same(GameObject.Find("Cup"), P(0).GetObjective("Cup"));
        // A name that matches no dealt objective gives null.
        Assert.Null(P(0).GetObjective("Nothing"));
    }
}
