using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class HudTests
{
    [Fact]
    public void J12_SoundsPlayThroughAPoolThatReusesFreeSources()
    {
        Commands c = Scene("game");
        c.Do("frames 40", "aim Title", "click");
        var sources = Engine.Objects.Where(g => g.name == "SoundSource(Clone)").ToList();
        Assert.Single(sources);
        AudioSource first = sources[0].GetComponent<AudioSource>();
        Assert.Same(Sound.Manager.ButtonClick.mysound, first.clip);
        Assert.True(first.isPlaying);
        Assert.Empty(Sound.Manager.Soundprefabs);
        c.Do("frames 60");
        Assert.False(first.isPlaying);
        Assert.Equal(new[] { first.transform }, Sound.Manager.Soundprefabs);
        c.Do("aim TutoActivate", "click");
        Assert.Single(Engine.Objects, g => g.name == "SoundSource(Clone)");
        Assert.True(first.isPlaying);
        Assert.Empty(Sound.Manager.Soundprefabs);
        c.Do("aim TutoActivate", "click");
        Assert.Equal(2, Engine.Objects.Count(g => g.name == "SoundSource(Clone)"));
    }

    [Fact]
    public void J13_TheHudShowsTimeSatisfactionShadowsAndPhotoInfo()
    {
        Commands c = FirstClient();
        c.Do("frames 30");
        Assert.Equal(Mathf.Ceil(Hc.Timer).ToString(), Get<GUIText>("ValidateButton").text);
        Assert.Equal("Satisfaction:\n0", Get<GUIText>("Satisfaction").text);
        Assert.Equal(1, Get<InterfaceScript>("PhotoInfo").Position);
        Texture chrono = Get<GUITexture>("ValidateButton").texture;
        c.Do("set Main Camera.headcontrol.Timer 9.9");
        var seen = new HashSet<Texture>();
        for (int i = 0; i < 30; i++)
        {
            c.Do("frames 1");
            seen.Add(Get<GUITexture>("ValidateButton").texture);
            Assert.Same(Get<GUITexture>("ValidateButton").texture, Get<GUITexture>("ValidateShadow").texture);
        }
        Assert.DoesNotContain(chrono, seen);
        Assert.Equal(2, seen.Count);
        Assert.Equal("10", Get<GUIText>("ValidateButton").text);
        c.Do("aim PhotoFrame", "click", "frames 60");
        Assert.Equal(0, Get<InterfaceScript>("PhotoInfo").Position);
        Assert.Equal(1, Get<InterfaceScript>("ValidateButton").Position);
        Assert.Equal(1, Get<InterfaceScript>("ValidateShadow").Position);
        Assert.Equal(1, Get<InterfaceScript>("SwitchSpray").Position);
        Assert.Equal(Get<GUITexture>("SwitchSpray").pixelInset.x + 4, Get<GUITexture>("SwitchSprayShadow").pixelInset.x);

        var title = Get<InterfaceScript>("Title");
        Rect inset = title.guiTexture.pixelInset;
        title.ReScale(3.3128834f);
        Assert.Equal(inset.width * 3.3128834f, title.guiTexture.pixelInset.width, 2);
        Assert.Equal(200 * 3.3128834f, title.OffPos.x, 2);
        var label = Get<InterfaceScript>("TutoActivate");
        label.ReScale(3.3128834f);
        Assert.Equal(48, label.guiText.fontSize);
    }
}
