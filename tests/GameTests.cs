/*
 * Tests for the main game scene. They cover the menu flow from the title through the launcher to
 * the first client, and the client's random face, start beard and goal beard. They also cover
 * snipping, holding and stabbing the head, the spray tool, the turn arrows, the photo toggle, and
 * a transition refused while another runs. Most tests start from Play.FirstClient, which clicks
 * through the title and launcher, skips the tutorial unless asked, and closes the welcome box.
 * That leaves the first client in the chair with the photo shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void TitleLauncherAndWelcomeBringTheFirstClient()
    {
        Commands c = Scene("game");
        c.Do("frames 40");
        Assert.Equal(GameState.Menu, Hc.gameState);
        // Clicking the title does not change the state at once. It is still Menu 10 frames later
        // and becomes Launcher only after 30 more frames.
        c.Do("aim Title", "click", "frames 10");
        Assert.Equal(GameState.Menu, Hc.gameState);
        c.Do("frames 30");
        Assert.Equal(GameState.Launcher, Hc.gameState);
        // TutoActivate turns ShowTutorial off and relabels itself, which is how FirstClient skips
        // the tutorial.
        c.Do("aim TutoActivate", "click");
        Assert.False(Hc.ShowTutorial);
        Assert.Equal("skip tutorial: yes", Get<GUIText>("TutoActivate").text);
        c.Do("aim StartGameButton", "click", "frames 10");
        Assert.Equal(GameState.Game, Hc.gameState);
        Assert.True(Get<InterfaceScript>("TextBox").ShowTextBox);
        Assert.StartsWith("hey there !", Hc.textbox.GetChild(0).GetComponent<GUIText>().text);
        // Playing stays false while the welcome box is up. Closing it starts round 1 with the
        // photo shown, the head at x = 0 and the game-begin sound played.
        Assert.False(Hc.Playing);
        c.Do("frames 30", "aim TextBox", "click", "frames 60");
        Assert.False(Get<InterfaceScript>("TextBox").ShowTextBox);
        Assert.True(Hc.Playing);
        Assert.True(Script_Photo.Instance.Show);
        Assert.Equal(1, Hc.Round);
        Assert.Equal(0, Hc.Head.position.x, 3);
        Assert.True(Played(Sound.Manager.GameBegin));
    }
}

public class ClientTests
{
    /// <summary>
    /// Every head used here carries a BeardCaster child, so the same lookup serves the client head
    /// and the reference head.
    /// </summary>
    static Script_BeardCaster Caster(Transform head)
    {
        return head.FindChild("BeardCaster").GetComponent<Script_BeardCaster>();
    }

    [Fact]
    public void EachClientGetsARandomFaceAStartBeardAndAGoalOnTheReferenceHead()
    {
        Commands c = FirstClient();
        Script_BeardCaster beard = Caster(Hc.Head), goal = Caster(Hc.RefHead);
        // Start and goal beards always differ, so every client has something to change.
        Assert.NotEqual(Hc.StartBeard, Hc.GoalBeard);
        var hairs = Hairs(Hc.Head);
        Assert.Equal(31 * 9, hairs.Count);
        for (int k = 0; k < hairs.Count; k++)
        {
            // Every hair sits 0.5 from the head centre. It is shown only where its slot is inside
            // HairZone and also set in the start pattern.
            Assert.Equal(0.5f, Vector3.Distance(hairs[k].position, Hc.Head.position), 3);
            Assert.Equal(beard.HairZone[k] && beard.beardPatterns[Hc.StartBeard].Pattern[k], hairs[k].renderer.enabled);
        }
        var refs = Hairs(Hc.RefHead);
        for (int k = 0; k < refs.Count; k++)
            Assert.Equal(goal.beardPatterns[Hc.GoalBeard].Pattern[k], refs[k].renderer.enabled);
        // The reference head shows the goal pattern without a zone mask, and every shown hair
        // there is at scale 0.5.
        Assert.All(refs.Where(h => h.renderer.enabled), h => Assert.Equal(0.5f, h.localScale.x, 3));

        var face = Hc.Head.GetComponent<Script_HeadRandomizer>();
        Vector3 eye = face.LeftEye.localScale;
        Assert.InRange(eye.x, 0.06f, 0.1f);
        Assert.NotEqual(new Vector2(0, 0), face.Mouth.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
        // Key X rerolls the face, so the left eye's scale must change.
        c.Do("key X", "frames 1");
        Assert.NotEqual(eye.x, face.LeftEye.localScale.x);

        // A head whose rays miss some slots still gets one hair per slot.
        c = Scene("game");
        // Moving the prefab's BeardCaster one unit to the right before the head spawns makes some
        // rays miss. The count still has to stay at 31 * 9.
        Get<headcontrol>("Main Camera").HeadPrefab.FindChild("BeardCaster").localPosition = Vector3.right;
        c.Do("frames 2");
        Assert.Equal(31 * 9, Hairs(Hc.Head).Count);
    }

    [Fact]
    public void ASnipShortensAHairAndAHoldShavesAroundThePointer()
    {
        Commands c = FirstClient();
        // Keeps only hairs that a camera ray can reach. AimAt moves the mouse for each hair, so
        // first is aimed at again before clicking.
        var shown = Hairs(Hc.Head).Where(h => h.renderer.enabled && AimAt(h)).ToList();
        Transform first = shown[0];
        AimAt(first);
        c.Do("click");
        // A snip either leaves the hair shown with x scale in 0.2..0.3, or hides it at scale 0.
        // Either way the collider follows the renderer.
        if (first.renderer.enabled)
            Assert.InRange(first.localScale.x, 0.2f, 0.3f + 1e-4f);
        else
            Assert.Equal(0, first.localScale.x);
        Assert.Equal(first.renderer.enabled, first.collider.enabled);

        // Aims 0.01 along the hair from its root. Holding for 60 frames shaves that hair to scale
        // 0 and zooms in, with FOV below 60.
        Transform held = shown.Skip(1).First(h => AimAt(h.position + h.forward * 0.01f, h));
        c.Do("down", "frames 60");
        Assert.False(held.renderer.enabled);
        Assert.Equal(0, held.localScale.x);
        Assert.True(Hc.FOV < 60);
        c.Do("frames 30", "up", "frames 1");
        // After release, every hair within 0.1 of the held one is hidden, and shaving never
        // counted as hurting the client.
        Assert.All(Hairs(Hc.Head).Where(h => Vector3.Distance(h.position, held.position) < 0.1f), h => Assert.False(h.renderer.enabled));
        Assert.Equal(0, Hc.ClientHurtTimes);
    }
}

public class PlayTests
{
    [Fact]
    public void StabbingTheHeadHurtsItAndTheThirdStabCostsALife()
    {
        Commands c = FirstClient();
        var face = Hc.Head.GetComponent<Script_HeadRandomizer>();
        Collider skull = Hc.Head.FindChild("Head").collider;
        Aim(skull);
        c.Do("click", "frames 1");
        Assert.Equal(1, Hc.ClientHurtTimes);
        Assert.True(Hc.bloodparticles[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Hc.PainParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Played(Sound.Manager.Stab));
        Assert.True(face.matskin.GetFloat("_HitForce") > 0.8f);
        // A stab shows its feedback at once: HitForce above 0.8, eye offset (0.25, 0.25), the
        // collider off and a changed head height. After 40 frames all of these are undone.
        Assert.Equal(new Vector2(0.25f, 0.25f), face.LeftEye.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
        Assert.False(skull.enabled);
        Assert.NotEqual(1, Hc.Head.localScale.y);
        c.Do("frames 40");
        Assert.True(skull.enabled);
        Assert.Equal(0, face.matskin.GetFloat("_HitForce"));
        Assert.NotEqual(new Vector2(0.25f, 0.25f), face.LeftEye.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
        // Two more stabs, each after the collider returns, make three in total. That shows the
        // life damage and leaves Life at 2.
        c.Do("click", "frames 40", "click", "frames 60");
        Assert.True(Hc.ShowLifeDamage);
        Assert.Equal(2, Hc.Life);
    }

    [Fact]
    public void TheSwitchButtonPicksTheSprayWhichRegrowsCutHairsTinted()
    {
        Commands c = FirstClient();
        c.Do("aim PhotoFrame", "click", "frames 40");
        // With the photo hidden, the unselected tool's switch is drawn at alpha 0.2 and the
        // selected one at 1.
        Assert.Equal(0.2f, Get<GUITexture>("SwitchSpray").color.a, 3);
        Assert.Equal(1, Get<GUITexture>("SwitchCisor").color.a, 3);
        // Clicking the switch already selected keeps the scissors. Clicking the other switch
        // selects the spray, plays two sounds and starts the button's bounce.
        c.Do("aim SwitchCisor", "click");
        Assert.False(Hc.Spray);
        c.Do("aim SwitchSpray", "click");
        Assert.True(Hc.Spray);
        Assert.True(Played(Sound.Manager.ChangeTool));
        Assert.True(Played(Sound.Manager.PickUpSpray));
        Assert.True(Get<InterfaceScript>("SwitchSpray").Bounce < 1);
        c.Do("frames 2");
        Assert.Equal(1, Get<GUITexture>("SwitchSpray").color.a, 3);
        Assert.Equal(0.2f, Get<GUITexture>("SwitchCisor").color.a, 3);
        c.Do("aim SwitchCisor", "click", "frames 2");
        Assert.False(Hc.Spray);

        Transform hair = Hairs(Hc.Head).First(h => h.renderer.enabled && AimAt(h.position + h.forward * 0.01f, h));
        Cut(c, new[] { hair });
        c.Do("aim SwitchSpray", "click");
        // The cut hair's collider is off, so the ray must hit the head where the hair's root sits.
        AimAt(hair.position, Hc.Head);
        c.Do("down", "frames 3");
        // Three frames of spray regrow the hair shown, at scale 0.2..0.5 with a SprayTint of
        // 0.9..1. After the longer wait it has grown at least 0.1 more and uses the main beard's
        // HairColor material again.
        Assert.True(hair.renderer.enabled);
        Assert.InRange(hair.localScale.x, 0.2f, 0.5f);
        Assert.InRange(hair.renderer.sharedMaterial.GetFloat("_SprayTint"), 0.9f, 1);
        Assert.True(Hc.SprayParticle.GetComponent<ParticleSystem>().isPlaying);
        float grown = hair.localScale.x;
        c.Do("frames 60", "up", "frames 70");
        Assert.InRange(hair.localScale.x, grown + 0.1f, 0.5f);
        Assert.Same(Script_BeardCaster.MainBeard.HairColor, hair.renderer.sharedMaterial);
    }

    [Fact]
    public void ArrowsTurnTheHeadByQuartersWithinTheirEnds()
    {
        Commands c = FirstClient();
        c.Do("aim PhotoFrame", "click", "frames 40", "aim RightArrow", "click", "frames 60");
        // One right-arrow click turns the head to 270 and dims that arrow, and a second click is
        // refused. Three left clicks reach 90, the other end, where the left arrow dims instead.
        Assert.Equal(270, Hc.headrotate);
        Assert.Equal(270, Hc.Head.eulerAngles.y, 1);
        Assert.Equal(0.2f, Get<GUITexture>("RightArrow").color.a, 3);
        c.Do("click");
        Assert.Equal(270, Hc.headrotate);
        c.Do("aim LeftArrow", "click", "click", "click", "frames 2");
        Assert.Equal(90, Hc.headrotate);
        Assert.Equal(0.2f, Get<GUITexture>("LeftArrow").color.a, 3);
        Assert.Equal(1, Get<GUITexture>("RightArrow").color.a, 3);

        // Two drags from the background across the screen: headrotate stays in 0..360 and the head comes to rest.
        c.Do("mouse 790 300", "down", "frames 1", "mouse 10 300", "frames 1", "up", "frames 1");
        c.Do("mouse 790 300", "down", "frames 1", "mouse 10 300", "frames 1", "up", "frames 100");
        // After the two drags and 100 frames, headrotate and the head's actual y angle agree at
        // rest.
        Assert.Equal(42, Hc.headrotate, 1);
        Assert.Equal(42, Hc.Head.eulerAngles.y, 1);
    }

    [Fact]
    public void AClickOnTheFrameHidesOrShowsThePhoto()
    {
        // With the tutorial on, the photo starts shown at Position 1 and ClickWhenReady sits at 0.
        // Each frame click swaps them.
        Commands c = FirstClient(tutorial: true);
        Assert.True(Script_Photo.Instance.Show);
        c.Do("frames 60");
        Assert.Equal(1, Script_Photo.Instance.Position);
        Assert.Equal(0, Get<InterfaceScript>("ClickWhenReady").Position);
        c.Do("aim PhotoFrame", "click", "frames 60");
        Assert.False(Script_Photo.Instance.Show);
        Assert.Equal(0, Script_Photo.Instance.Position);
        Assert.Equal(1, Get<InterfaceScript>("ClickWhenReady").Position);
        c.Do("aim PhotoFrame", "click", "frames 60");
        Assert.True(Script_Photo.Instance.Show);
        Assert.Equal(0, Get<InterfaceScript>("ClickWhenReady").Position);
    }
}

public class TransitionTests
{
    [Fact]
    public void ATransitionIsRefusedWhileAnotherRuns()
    {
        Commands c = Scene("game");
        // The second click comes 5 frames after the first, while Transition is below 0.3. It makes
        // no second sound source, and the state only reaches Launcher.
        c.Do("frames 40", "aim Title", "click", "frames 5", "click");
        Assert.True(Hc.Transition < 0.3f);
        Assert.Single(Engine.Objects, g => g.name == "SoundSource(Clone)");
        c.Do("frames 20");
        Assert.Equal(GameState.Launcher, Hc.gameState);
    }
}
