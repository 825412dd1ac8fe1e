/*
 * Plays the round scene by command. Round starts it with seeded saves, picks a card by reading the
 * card script's mysort (that card to win, the next one to lose) and waits 150 frames for play to
 * begin. Bring spawns a prefab until a copy draws the wanted tag, removes every other collider
 * except the player's and sets the copy in front of the ship, so each hit can be checked alone.
 * The cardPowers field keeps the last round's card power prefabs for later lookups.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PlayTests
{
    static scriptRun SR => scriptRun.SR;
    static scriptCaracter Ship => scriptCaracter.SC;
    static GameObject[] cardPowers;

    /// <summary>Starts a round and picks a card (the winning one unless told), then waits for play.</summary>
    static void Round(bool win = true, params (string, object)[] prefs)
    {
        Start("scenePlay", prefs);
        var cards = Engine.FindAll<scriptCards>().First();
        cardPowers = cards.power;
        // (mysort + 1) % 3 picks another card of the three: for example, a winner of 2 gives 0 and
        // a winner of 0 gives 1.
        Do($"scriptCards.choiseCard {(win ? cards.mysort : (cards.mysort + 1) % 3)}");
        Wait(150);
    }

    /// <summary>Brings a copy of the prefab with that tag (its tag drawn at Start) in front of the ship, on a clear field.</summary>
    static GameObject Bring(GameObject prefab, string tag)
    {
        GameObject g;
        do
        {
            // Each copy is made far off at (20, 40, 0) and stepped once so its Start draws a tag.
            // A copy with the wrong tag is destroyed and another one is made.
            g = Object.Instantiate(prefab, new Vector3(20, 40, 0), Quaternion.identity);
            Engine.Step();
            if (g.tag != tag) Object.Destroy(g);
        } while (g.tag != tag);
        foreach (var c in Engine.Live().Where(o => o != g && o.GetComponent<Collider>() != null && o.tag != "PLAYER")) Object.Destroy(c);
        // The copy goes to x = -14 at the ship's height, and the 6 frames below let it meet the
        // ship before the caller checks the counters.
        g.transform.localPosition = new Vector3(-14, Ship.transform.position.y, 0);
        Wait(6);
        return g;
    }

    [Fact]
    public void TimeStandsStillUntilACardIsPickedAndTheWinningCardGivesItsPower()
    {
        Start("scenePlay");
        Wait(200);
        // Before a card is picked, the time scale is still 0 even after 200 frames.
        Assert.Equal(0, Time.timeScale);
        Assert.True(SR.pauseAllSystemNow && Shows("card canvas"));
        var cards = Engine.FindAll<scriptCards>().First();
        Do($"scriptCards.choiseCard {cards.mysort}");
        var sprite = Get<Image>($"card{cards.mysort} image").sprite.name;
        Assert.StartsWith("card power", sprite);
        Wait(40);
        Assert.Equal(1, Time.timeScale);
        Assert.False(SR.pauseAllSystemNow || Shows("card canvas"));
        // The winning sprite's name ends in the power's number. For example, card power 4 gives
        // the live object power 4.
        Assert.Contains(Engine.Live(), g => g.name == "power " + sprite.Last());
        Start("scenePlay");
        int lose = (Engine.FindAll<scriptCards>().First().mysort + 1) % 3;
        Do($"scriptCards.choiseCard {lose}");
        Assert.Equal("blank card", Get<Image>($"card{lose} image").sprite.name);
        Wait(150);
        Assert.DoesNotContain(Engine.Live(), g => g.name.StartsWith("power"));
    }

    [Fact]
    public void TheRoundScoresAndSendsInCrystalsMeteorsAndEveryThirtiethTheNewObstacle()
    {
        Round(true, ("DefenceLevel", 1000));
        Do("slide slpos 6.5");
        float score = SR.score;
        Wait(30);
        // The score grows by dt * 10 each frame, so 30 frames add 30 * dt * 10. It is compared
        // after rounding to 2 decimals.
        Assert.Equal(score + 30 * SR.dt * 10, SR.score, 2);
        Assert.Equal(SR.score.ToString(), Text("score"));
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        // Spawned crystals and meteors are gathered frame by frame until the first nuclear merger
        // appears or 200 have been seen. At every frame, no crystal may be left past x = -30.5.
        while (!seen.Any(g => g.name == "nuclear merger") && seen.Count < 200)
        {
            Wait(1);
            foreach (var g in Engine.Live().Where(g => g.GetComponent<scriptCrystals>() != null || g.GetComponent<scriptMeteor>() != null)) seen.Add(g);
            Assert.DoesNotContain(Engine.FindAll<scriptCrystals>(), c => c.transform.localPosition.x < -30.5f);
        }
        Assert.True(seen.Count(g => g.name == "meteor") > 5 && seen.Count(g => g.name == "crystal") > 5);
        // More than 29 objects seen with exactly one merger among them checks that the merger
        // comes only around the thirtieth spawn.
        Assert.True(seen.Count > 29 && seen.Count(g => g.name == "nuclear merger") == 1);
        foreach (var c in seen.Where(g => g.name == "crystal"))
            Assert.Equal(c.tag switch { "BLUE" => "blue crystal", "RED" => "red crystal", _ => "yellow crystal" }, c.GetComponent<Renderer>().material.name);
        // At a score of 3000, a new crystal must move more than 1.2 units in a single frame.
        SR.score = 3000;
        var fast = Object.Instantiate(SR.crystal, new Vector3(20, 40, 0), Quaternion.identity);
        Wait(1);
        float x = fast.transform.position.x;
        Wait(1);
        Assert.True(x - fast.transform.position.x > 1.2f);
    }

    [Fact]
    public void TheShipFollowsTheSliderAndTakesCrystalsOfItsShieldColour()
    {
        // A losing card adds no power, and DefenceLevel 1000 keeps the ship alive. A blue shield
        // takes a blue and a neutral crystal, one each.
        Round(false, ("DefenceLevel", 1000));
        Bring(SR.crystal, "BLUE");
        Bring(SR.crystal, "NEUTRAL");
        Assert.Equal(("1", "1", "1000"), (Text("blue count"), Text("neutral count"), Text("txtShield")));
        Do("scriptRun.btnChangeColorNow");
        Wait(1);
        Assert.Equal("red shield", Ship.shield.GetComponent<Renderer>().material.name);
        Bring(SR.crystal, "RED");
        Bring(SR.crystal, "BLUE");
        // After the switch to red, a red crystal counts, but a blue one costs a shield, 1000 to
        // 999, and adds nothing to blue.
        Assert.Equal(("1", "1", "999"), (Text("blue count"), Text("red count"), Text("txtShield")));
        Do("slide slpos 3");
        Wait(120);
        // At one decimal place, 3.06 rounds to 3.1, so any position from about 3.05 to 3.15
        // passes.
        Assert.Equal(3.06f, Ship.transform.position.y, 1);
    }

    [Fact]
    public void HitsTakeTheShieldsThenEndTheRoundAndTheMenuShowsTheNewTotals()
    {
        Round(true, ("DefenceLevel", 1), ("ContBlue", 10), ("NumPlay", 9), ("Challenge4", 1));
        Bring(SR.crystal, "BLUE");
        Bring(SR.meteor, "WHITE");
        // With DefenceLevel 1, the blue crystal raises ContBlue from 10 to 11. The meteor then
        // takes the only shield and turns its image red, but the round goes on.
        Assert.Equal("0", Text("txtShield"));
        Assert.Equal(Color.red, Get<Image>("imgShield").color);
        Assert.False(Shows("canvasGameOver"));
        Bring(SR.theNewObs, "WHITE");
        // The new obstacle hits with no shield left and ends the round. NumPlay goes from 9 to 10
        // and the score is saved as CurrentScore.
        Assert.True(Shows("canvasGameOver") && SR.finalGame);
        Assert.Equal((11, 10), (PlayerPrefs.GetInt("ContBlue"), PlayerPrefs.GetInt("NumPlay")));
        Assert.Equal(SR.score, PlayerPrefs.GetFloat("CurrentScore"));
        // Challenge4 was already 1, so only Challenge5 is newly set, which the info text counts as
        // one unlocked challenge.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { "Challenge0", "Challenge4", "Challenge5" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("->  1 Challenge(s) unlocked  <-", Text("btnInfo"));
        Do("scriptRun.ContinueQuit false");
        Wait(1);
        // The best score is shown with the format ##.00, so a score of 123.4 reads 123.40.
        Assert.Equal(("11", "The Best: " + SR.score.ToString("##.00")), (Text("btnBlue"), Text("btnBest")));
    }

    [Fact]
    public void PowersGiveShieldsCrystalsAndTheIndestructibleMode()
    {
        Round(true, ("DefenceLevel", 3));
        // Only the first prefab of each tag is kept, because ToDictionary would throw on a tag
        // found in both lists.
        var power = cardPowers.Concat(SR.Boss.GetComponent<scriptBoss>().powers).DistinctBy(p => p.tag).ToDictionary(p => p.tag);
        Bring(power["POWER1"], "POWER1");
        Bring(power["POWER2"], "POWER2");
        Bring(power["POWER4"], "POWER4");
        // After these three powers, the shield goes from 3 to 4 and each crystal counter reads 3.
        Assert.Equal(("4", "3", "3", "3"), (Text("txtShield"), Text("neutral count"), Text("blue count"), Text("red count")));
        // Pushing the boss threshold to 1000 keeps the boss away while the score is moved up to
        // 851 below.
        SR.time2BOSS = 1000;
        Bring(power["POWER3"], "POWER3");
        Assert.True(Ship.playerIndestruct && Shows("slIndestruct"));
        Bring(SR.meteor, "WHITE");
        // While indestructible, the meteor hit is counted but the shield stays at 4.
        Assert.Equal((1, "4"), (Ship.countMeteor, Text("txtShield")));
        // The slider reads 130 minus the score gained since the mode began, so this gives the
        // score at its start. For example, a slider of 125 at a score of 600 gives 595.
        float start = SR.score - (130 - Get<Slider>("slIndestruct").value);
        // Once 109.9 has been gained the fill turns red, and by a score of 851 the mode has ended.
        SR.score = start + 109.9f;
        Wait(2);
        Assert.Equal(Color.red, Get<Image>("slIndestruct fill").color);
        SR.score = 851;
        Wait(2);
        Assert.False(Ship.playerIndestruct || Shows("slIndestruct"));
    }

    [Fact]
    public void TheBossFightsUntilItsLifeIsGoneOrItLeaves()
    {
        Round(false, ("DefenceLevel", 1000));
        // The score is set just under 200, so two frames of scoring cross it and bring the boss.
        SR.score = 199.9f;
        Wait(2);
        var boss = Engine.FindAll<scriptBoss>().First();
        Assert.True(SR.theBoss && Shows("slboss"));
        // The test waits up to 120 frames for the boss's first shot.
        for (int i = 0; i < 120 && !Shows("boss fire"); i++) Wait(1);
        Wait(1);
        Assert.Contains(Engine.Live(), g => g.name == "boss fire" && g.tag == "BOSSFIRE");
        Do("scriptRun.btnChangeColorNow");
        Wait(2);
        Assert.Contains(Engine.Live(), g => g.name == "player shot" && g.tag == "PLAYERFIRE");
        // Each player shot placed 1.5 units left of the boss takes a fifth of its life: 0.8, 0.6,
        // 0.4, 0.2, and the fifth shot ends it.
        for (int hit = 1; hit <= 5; hit++)
        {
            Object.Instantiate(Ship.firePlayer, boss.transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
            Wait(2);
            if (hit < 5) Assert.Equal(1 - hit * 0.2f, Get<Slider>("slboss").value, 3);
        }
        Assert.False(SR.theBoss || Shows("slboss") || Shows("boss"));
        // Beating the boss counts one win, sets the next threshold to 500 and leaves a power
        // behind.
        Assert.Equal((1, 500), (Ship.countBoss, SR.time2BOSS));
        Assert.Contains(Engine.Live(), g => g.name.StartsWith("power"));
        SR.score = 500.1f;
        Wait(2);
        Assert.True(SR.theBoss);
        // The next boss, left alone for 550 frames, leaves unbeaten. The count stays at 1 and the
        // threshold moves to 800.
        Wait(550);
        Assert.False(SR.theBoss || Shows("boss"));
        Assert.Equal((1, 800), (Ship.countBoss, SR.time2BOSS));
    }

    [Fact]
    public void PauseStopsPlayAndContinuesOrQuits()
    {
        Round();
        Do("scriptRun.Return2Menu");
        Assert.True(Shows("canvasMenuPause") && SR.pauseAllSystemNow && Time.timeScale == 0);
        Assert.Equal("If choose QUIT... you will lose this round!", Text("btnInfo"));
        float score = SR.score;
        Wait(10);
        // While paused, the score does not change over 10 frames.
        Assert.Equal(score, SR.score);
        Do("scriptRun.ContinueQuit true");
        Assert.False(Shows("canvasMenuPause") || SR.pauseAllSystemNow);
        Do("scriptRun.Return2Menu", "scriptRun.ContinueQuit false");
        Assert.Equal("sceneMenu", Engine.sceneName);
    }

    [Fact]
    public void AnEffectDriftsFiveUnitsAndIsGone()
    {
        Start("scenePlay");
        Do($"scriptCards.choiseCard {Engine.FindAll<scriptCards>().First().mysort}");
        for (int i = 0; i < 200 && !Shows("flash"); i++) Wait(1);
        // The flash starts at the origin and is 5 units to the left after 25 frames. One frame
        // later it is gone.
        Assert.Contains("flash: effect at (0.00, 0.00, 0.00)", Program.Show());
        Assert.Contains("shield: at (-17.00, 0.00, 0.00) material blue shield", Program.Show());
        Wait(25);
        Assert.Contains("flash: effect at (-5.00, 0.00, 0.00)", Program.Show());
        Wait(1);
        Assert.False(Shows("flash"));
    }

    [Fact]
    public void EachShipChangesTheRoundAsItsPerkSays()
    {
        Round(true, ("TheCurrentNave", 1));
        // Ship 1 sets nave1_sortNeutral to 1, and ship 2 sets nave2_StopMeteor to 0.018.
        Assert.Equal(1, SR.nave1_sortNeutral);
        Round(true, ("TheCurrentNave", 2));
        Assert.Equal(0.018f, SR.nave2_StopMeteor);
        Round(true, ("TheCurrentNave", 4), ("DefenceLevel", 1));
        // Ship 4 with DefenceLevel 1 starts with 2 shields and shows its own model instead of
        // model 0.
        Assert.Equal("2", Text("txtShield"));
        Assert.True(Shows("ship model 4") && !Shows("ship model 0"));
        Round(true, ("TheCurrentNave", 5));
        // Ship 5 starts with 2 shields from no saved level and shows no BockBtn. Its yellow shield
        // takes a red and a blue crystal with no shield lost.
        Assert.Equal("2", Text("txtShield"));
        Assert.False(Shows("BockBtn"));
        Assert.Equal("yellow shield", Ship.shield.GetComponent<Renderer>().material.name);
        Bring(SR.crystal, "RED");
        Bring(SR.crystal, "BLUE");
        Assert.Equal(("1", "1", "2"), (Text("blue count"), Text("red count"), Text("txtShield")));
    }
}
