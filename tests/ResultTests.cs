/*
 * Drives the game through the Play helpers and checks what follows once a client is judged: a good
 * match fills the gauge, pays coins and brings the next client; a poor one buzzes and costs a
 * life; the timer ends a client only with the tutorial off; coins can be clicked to bank them; and
 * lost lives lead to game over and the title. GoodCut is the shared setup for the good path,
 * returning its Commands in the results state so a test can keep advancing frames. Each test reads
 * state through Hc after running command strings such as "frames 40" or "click".
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class ResultTests
{
    // With seed 1 the first client starts with the full beard (pattern 0): cutting the hairs
    // outside the goal pattern that the camera sees matches it well.
    static Commands GoodCut()
    {
        Commands c = FirstClient(seed: 1);
        // Guards the seed assumption: hair k is tested against goal pattern entry k, so the cut is
        // only right if the client starts with the full beard.
        Assert.Equal(0, Hc.StartBeard);
        bool[] goal = Hc.Head.FindChild("BeardCaster").GetComponent<Script_BeardCaster>().beardPatterns[Hc.GoalBeard].Pattern;
        var hairs = Hairs(Hc.Head);
        Cut(c, hairs.Where((h, k) => !goal[k]));
        // Confirms that cutting the other hairs left every hair the goal keeps still shown.
        Assert.All(hairs.Where((h, k) => goal[k]), h => Assert.True(h.renderer.enabled));
        // The photo is taken before validating, with 40 frames between the two.
        c.Do("aim PhotoFrame", "click", "frames 40", "aim ValidateButton", "click");
        Assert.Equal(GameState.ShowResults, Hc.gameState);
        return c;
    }

    [Fact]
    public void AMatchingBeardFillsTheGaugePaysAndBringsTheNextClient()
    {
        Commands c = GoodCut();
        var face = Hc.Head.GetComponent<Script_HeadRandomizer>();
        c.Do("frames 35");
        // After 35 frames the gauge sits at its full position.
        Assert.Equal(1, InterfaceScript.satisfactiongauge.Position);
        Assert.True(face.Satisfaction > 60);
        float shown = Hc.SatisfactionShow;
        c.Do("frames 1");
        // The shown satisfaction climbs by 70/60 per frame, checked to two decimal places, rather
        // than jumping to the real value.
        Assert.Equal(shown + 70 / 60f, Hc.SatisfactionShow, 2);
        c.Do("frames 100");
        Assert.Equal(face.Satisfaction, Hc.SatisfactionShow);
        Assert.True(Hc.SparkleParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Played(Sound.Manager.GaugeFull));
        Assert.True(Hc.CoinTimer > 0);
        // The timer is reset from the time curve at 1.
        Assert.Equal(Hc.TimeCurve.Evaluate(1), Hc.Timer);
        Assert.Equal(3, Hc.Life);
        c.Do("frames 200");
        // 200 more frames move on to round 2, with the new head back at x 0 and not yet validated.
        Assert.Equal(GameState.Game, Hc.gameState);
        Assert.Equal(2, Hc.Round);
        Assert.False(Hc.Validated);
        Assert.Equal(0, Hc.Head.position.x, 3);
        Assert.True(Played(Sound.Manager.NextClient));
    }

    [Fact]
    public void APoorResultBuzzesAndCostsALifeInsteadOfCoins()
    {
        Commands c = FirstClient(seed: 2);
        c.Do("aim PhotoFrame", "click", "frames 40", "aim ValidateButton", "click", "frames 100");
        // Seed 2 with no cuts leaves satisfaction at or below 60, which takes the poor path.
        Assert.True(Hc.Head.GetComponent<Script_HeadRandomizer>().Satisfaction <= 60);
        Assert.True(Played(Sound.Manager.buzzer));
        Assert.True(Hc.ShowLifeDamage);
        // No coin timer runs and no coins are spawned; a life is lost instead.
        Assert.Equal(0, Hc.CoinTimer);
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Coin(Clone)");
        Assert.Equal(2, Hc.Life);
    }

    [Fact]
    public void TheTimerEndsTheClientOnlyOnceTheTutorialIsOff()
    {
        Commands c = FirstClient(tutorial: true);
        // With the tutorial on, the timer stays at 0.5 through 60 frames.
        c.Do("set Main Camera.headcontrol.Timer 0.5", "frames 60");
        Assert.Equal(0.5f, Hc.Timer);
        // Once the tutorial is off, the same 0.5 runs out within 60 frames and the client is
        // validated.
        Hc.ShowTutorial = false;
        c.Do("frames 60");
        Assert.True(Hc.Validated);
        Assert.Equal(GameState.ShowResults, Hc.gameState);
        Assert.True(Played(Sound.Manager.GameEnd));
    }

    [Fact]
    public void CoinsFlyUpAndAClickOnOneBanksIt()
    {
        Commands c = GoodCut();
        c.Do("frames 120");
        var coins = Engine.Objects.Where(g => g.name == "Coin(Clone)").ToList();
        Assert.NotEmpty(coins);
        Assert.True(coins[0].GetComponent<Rigidbody>().velocity.y > 0);
        Assert.True(Get<InterfaceScript>("GrabCoins").Position > 0);
        // The red channel of the label is sampled over ten frames; exactly two distinct values
        // show it blinking between two colours.
        var blink = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 10; i++)
        {
            c.Do("frames 1");
            blink.Add(Get<GUIText>("GrabCoins").color.r);
        }
        Assert.Equal(2, blink.Count);
        Aim(coins[0].transform);
        c.Do("click");
        Assert.Equal(1, Hc.MyScore);
        // A destroyed Unity object compares as false, so this checks the clicked coin is gone.
        Assert.False(coins[0]);
        Assert.True(Played(Sound.Manager.GetCoin));
        c.Do("frames 240");
        // 240 frames later any coins left unclicked have been removed.
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Coin(Clone)");
    }

    [Fact]
    public void LostLivesBringTheNextClientThenGameOverAndTheTitle()
    {
        Commands c = FirstClient();
        Transform skull = Hc.Head.FindChild("Head");
        // Three clicks on the skull, 40 frames apart, hurt the client and cost one life.
        for (int i = 0; i < 3; i++)
        {
            Aim(skull);
            c.Do("click", "frames 40");
        }
        Assert.True(Hc.ShowLifeDamage);
        Assert.Equal(2, Hc.Life);
        Assert.True(GameObject.Find("Warning").transform.localScale.x > 0.5f);
        // The next client gets a new time from the curve, not what the last one left, and 3 s more.
        c.Do("mouse 100 500", "click");
        // Clicking the background dismisses the damage screen and resets the hurt count.
        Assert.False(Hc.ShowLifeDamage);
        Assert.InRange(Hc.Timer, Hc.TimeCurve.Evaluate(Hc.Round) + 2.9f, Hc.TimeCurve.Evaluate(Hc.Round) + 3);
        Assert.Equal(0, Hc.ClientHurtTimes);

        // Dropping Life to 1 makes the next loss end the game.
        c.Do("frames 60", "set Main Camera.headcontrol.Life 1");
        skull = Hc.Head.FindChild("Head");
        for (int i = 0; i < 3; i++)
        {
            Aim(skull);
            c.Do("click", "frames 40");
        }
        Assert.Equal(0, Hc.Life);
        Assert.Equal(GameState.GameOver, Hc.gameState);
        float y = Hc.Head.position.y;
        c.Do("frames 90");
        // During game over the head falls more than one unit within 90 frames.
        Assert.True(Hc.Head.position.y < y - 1);
        Assert.True(Played(Sound.Manager.Explosions.mysound));
        Assert.Equal("Game Over !\nYou got 0 coins.\n\nHigh Score: 0", Hc.textbox.GetChild(0).GetComponent<GUIText>().text);
        // Clicking the text box goes back to the menu with lives at 3 and the InterPub panel up;
        // clicking that panel hides it and brings in the title.
        c.Do("frames 40", "aim TextBox", "click", "frames 60");
        Assert.Equal(GameState.Menu, Hc.gameState);
        Assert.Equal(3, Hc.Life);
        Assert.Equal(1, Get<InterfaceScript>("InterPub").Position);
        c.Do("aim InterPub", "click", "frames 60");
        Assert.False(Hc.ShowInterPub);
        Assert.Equal(0, Get<InterfaceScript>("InterPub").Position);
        Assert.Equal(1, Get<InterfaceScript>("Title").Position);
    }
}
