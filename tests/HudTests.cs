/*
 * Tests for the sound pool and the HUD. A played sound takes a free source from Soundprefabs or
 * clones a new SoundSource. When a source stops it goes back into the list, so a later sound
 * reuses it, while a sound during playback needs a second clone. The HUD test checks the timer and
 * satisfaction text, the photo info, the shadows that copy their buttons, and the one-time rescale
 * on Android.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class HudTests
{
    [Fact]
    public void SoundsPlayThroughAPoolThatReusesFreeSources()
    {
        Commands c = Scene("game");
        c.Do("frames 40", "aim Title", "click");
        var sources = Engine.Objects.Where(g => g.name == "SoundSource(Clone)").ToList();
        Assert.Single(sources);
        AudioSource first = sources[0].GetComponent<AudioSource>();
        Assert.Same(Sound.Manager.ButtonClick.mysound, first.clip);
        Assert.True(first.isPlaying);
        // While the only source plays, the free list is empty.
        Assert.Empty(Sound.Manager.Soundprefabs);
        c.Do("frames 60");
        Assert.False(first.isPlaying);
        Assert.Equal(new[] { first.transform }, Sound.Manager.Soundprefabs);
        c.Do("aim TutoActivate", "click");
        Assert.Single(Engine.Objects, g => g.name == "SoundSource(Clone)");
        Assert.True(first.isPlaying);
        Assert.Empty(Sound.Manager.Soundprefabs);
        // The first source is still playing, so this click must clone a second one.
        c.Do("aim TutoActivate", "click");
        Assert.Equal(2, Engine.Objects.Count(g => g.name == "SoundSource(Clone)"));
    }

    [Fact]
    public void TheHudShowsTimeSatisfactionShadowsAndPhotoInfo()
    {
        Commands c = FirstClient();
        c.Do("frames 30");
        // The seconds text is the timer rounded up, so a Timer of 9.9 reads "10".
        Assert.Equal(Mathf.Ceil(Hc.Timer).ToString(), Get<GUIText>("ValidateSeconds").text);
        Assert.Equal("Satisfaction:\n0", Get<GUIText>("Satisfaction").text);
        Assert.Equal(1, Get<InterfaceScript>("PhotoInfo").Position);
        Texture chrono = Get<GUITexture>("ValidateButton").texture;
        // A timer below 10 swaps the button's texture. Over 30 frames exactly two textures appear,
        // neither of them the first one, and the shadow copies the button's texture on every
        // frame.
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
        Assert.Equal("10", Get<GUIText>("ValidateSeconds").text);
        c.Do("aim PhotoFrame", "click", "frames 60");
        Assert.Equal(0, Get<InterfaceScript>("PhotoInfo").Position);
        Assert.Equal(1, Get<InterfaceScript>("ValidateButton").Position);
        Assert.Equal(1, Get<InterfaceScript>("ValidateShadow").Position);
        Assert.Equal(1, Get<InterfaceScript>("SwitchSpray").Position);
        // Each shadow is offset 4 pixels to the right of its element.
        Assert.Equal(Get<GUITexture>("SwitchSpray").pixelInset.x + 4, Get<GUITexture>("SwitchSprayShadow").pixelInset.x);

        // On Android every element is rescaled once at its start, and the box's text moves with its box.
        const float ratio = 3.3128834f;
        c = Scene("game");
        c.Do("set Application.platform Android", "set Screen.width 2650", "set Screen.height 1988", "frames 1");
        var title = Get<InterfaceScript>("Title");
        Assert.Equal(400 * ratio, title.guiTexture.pixelInset.width, 2);
        Assert.Equal(200 * ratio, title.OffPos.x, 2);
        Assert.Equal(48, Get<GUIText>("TutoActivate").fontSize);
        Assert.Equal(700 * ratio, Get<InterfaceScript>("ValidateButton").OnPos.x, 2);
        Assert.Equal(4 * ratio, Get<InterfaceScript>("ValidateShadow").OnPos.x - Get<InterfaceScript>("ValidateButton").OnPos.x, 2);
        Assert.Equal(120 * ratio, Get<GUIText>("Text").pixelOffset.x, 2);
    }
}
