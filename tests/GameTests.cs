using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void J1_TitleLauncherAndWelcomeBringTheFirstClient()
    {
        Commands c = Scene("game");
        c.Run("frames 40");
        Assert.Equal(GameState.Menu, Hc.gameState);
        c.Run("aim Title", "click", "frames 10");
        Assert.Equal(GameState.Menu, Hc.gameState);
        c.Run("frames 30");
        Assert.Equal(GameState.Launcher, Hc.gameState);
        c.Run("aim TutoActivate", "click");
        Assert.False(Hc.ShowTutorial);
        Assert.Equal("skip tutorial: yes", Get<GUIText>("TutoActivate").text);
        c.Run("aim StartGameButton", "click", "frames 10");
        Assert.Equal(GameState.Game, Hc.gameState);
        Assert.True(Get<InterfaceScript>("TextBox").ShowTextBox);
        Assert.StartsWith("hey there !", Hc.textbox.GetChild(0).GetComponent<GUIText>().text);
        Assert.False(Hc.Playing);
        c.Run("frames 30", "aim TextBox", "click", "frames 60");
        Assert.False(Get<InterfaceScript>("TextBox").ShowTextBox);
        Assert.True(Hc.Playing);
        Assert.True(Script_Photo.Instance.Show);
        Assert.Equal(1, Hc.Round);
        Assert.Equal(0, Hc.Head.position.x, 3);
        Assert.True(Played(Sound.Manager.GameBegin));
    }
}
