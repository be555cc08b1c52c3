/*
 * Checks three behaviours: a drag that starts on the background turns the head, the background
 * colour in the launcher settles on the first menu colour, and after a client whose hairs were all
 * cut the next client's shown hairs have a scale of 0.5.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SlipTests
{
    [Fact]
    public void ADragThatStartsOnTheBackgroundTurnsTheHead()
    {
        Commands c = FirstClient();
        c.Do("mouse 100 500", "down", "frames 2", "mouse 300 500", "frames 2");
        Assert.True(Hc.grab);
        // A 200-pixel drag to the right ends at a head rotation of 140.
        Assert.Equal(140, Hc.headrotate, 3);
        c.Do("up", "frames 2");
        Assert.False(Hc.grab);
    }

    [Fact]
    public void InTheLauncherTheBackgroundSettlesOnTheMenuColours()
    {
        Commands c = Scene("game");
        // Clicking the title and waiting 600 frames reaches the launcher; red and blue are
        // compared to two decimal places.
        c.Do("frames 40", "aim Title", "click", "frames 600");
        Assert.Equal(GameState.Launcher, Hc.gameState);
        Color now = Hc.backmat.GetColor("_Color1");
        Assert.Equal(Hc.colmenu1.r, now.r, 2);
        Assert.Equal(Hc.colmenu1.b, now.b, 2);
    }

    [Fact]
    public void AfterAClientWhoseHairsWereAllCutTheNextClientHasFullSizeHairs()
    {
        Commands c = FirstClient();
        Cut(c, Hairs(Hc.Head));
        Assert.DoesNotContain(Hairs(Hc.Head), h => h.renderer.enabled);
        c.Do("aim PhotoFrame", "click", "frames 40", "aim ValidateButton", "click", "frames 300");
        // Cutting every hair counts as a poor result and costs one life, while play goes on.
        Assert.Equal(2, Hc.Life);
        Assert.True(Hc.Playing);
        var shown = Hairs(Hc.Head).Where(h => h.renderer.enabled).ToList();
        Assert.NotEmpty(shown);
        // Every shown hair on the new client has an x scale of 0.5.
        Assert.All(shown, h => Assert.Equal(0.5f, h.localScale.x, 3));
    }
}
