/*
 * Tests for the prototype scene. For the active side head (0 or 2) one test checks the countdown
 * and score. It also tracks the hair count nbhair through a snip, a hold-shave, a scalp stab, a
 * spray clone and a full shave that resets the head, then lets the time run out. Other tests check
 * that only the active head counts down, and the single head's click, drag and space key. They
 * also check where the character stands for each position, that Replay loads the title and the
 * material render queues.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class PrototypeTests
{
    /// <summary>
    /// The controllers are only known here as MonoBehaviour, so their fields of any visibility are
    /// read by name through reflection.
    /// </summary>
    static object Field(object script, string name)
    {
        return script.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
    }

    [Theory]
    [InlineData(0, "HeadControl0", "tete0", "clone0", "0")]
    [InlineData(2, "HeadControl2", "tete2", "clone2", "2")]
    public void AnActivePrototypeHeadIsShavedScoredAndTimedOut(int active, string controller, string name, string clone, string suffix)
    {
        Commands c = Scene("prototype");
        c.Do("set headcontrol.IsActive " + active, "frames 60");
        MonoBehaviour script = GameObject.Find(controller).GetComponent<MonoBehaviour>();
        Transform head = GameObject.Find(name).transform;
        Assert.InRange(float.Parse(Get<GUIText>("compteur" + suffix).text), 8.9f, 9.1f);
        Assert.Equal("0", Get<GUIText>("score" + suffix).text);
        int hairs = head.childCount;
        Vector3 start = head.position;
        Assert.Equal(hairs, Field(script, "nbhair"));

        Transform snipped = head.GetChild(0), shaved = head.GetChild(1);
        Aim(snipped);
        c.Do("click", "frames 1");
        // The first click leaves the hair at x scale 0.7, and the second click hides it.
        Assert.Equal(0.7f, snipped.localScale.x, 3);
        c.Do("click", "frames 1");
        Assert.False(snipped.renderer.enabled);
        Aim(shaved);
        c.Do("down");
        // Holds for up to 60 frames until the hair hides. Both removed hairs then lower nbhair by
        // 2.
        for (int i = 0; i < 60 && shaved.renderer.enabled; i++)
            c.Do("frames 1");
        c.Do("up", "frames 1");
        Assert.False(shaved.renderer.enabled);
        Assert.Equal(hairs - 2, Field(script, "nbhair"));

        // AimAt succeeds only if the ray meets the head itself at this scalp point. The click
        // shows "Aie !" and one frame later the score is -1.
        Vector3 scalp = head.position + new Vector3(0.75f, 0, -0.66f);
        Assert.True(AimAt(scalp, head));
        c.Do("click");
        Assert.Equal("Aie !", Get<GUIText>("info" + suffix).text);
        c.Do("frames 1");
        Assert.Equal("-1", Get<GUIText>("score" + suffix).text);
        // With isSpray on, a click adds a beard object named clone + "0" and raises nbhair by 1.
        c.Do("set " + script.GetType().Name + ".isSpray true", "click");
        GameObject beard = GameObject.Find(clone + "0");
        Assert.True(beard);
        Assert.Equal(hairs - 1, Field(script, "nbhair"));

        c.Do("set " + script.GetType().Name + ".isSpray false");
        // Snips each remaining original hair and the spray clone twice. At nbhair 0 the head
        // leaves to the left, and 40 frames later it is back at its start. By then the clone is
        // destroyed, every hair is restored and the score is at least 5.
        foreach (Transform hair in Enumerable.Range(2, hairs - 2).Select(head.GetChild).Append(beard.transform))
        {
            Aim(hair);
            c.Do("click", "frames 1", "click", "frames 1");
        }
        Assert.Equal(0, Field(script, "nbhair"));
        c.Do("frames 20");
        Assert.True(head.position.x < -0.5f);
        c.Do("frames 40");
        Assert.Equal(start, head.position);
        Assert.False(beard);
        Assert.Equal(hairs, Field(script, "nbhair"));
        Assert.All(Enumerable.Range(0, hairs).Select(head.GetChild), h => Assert.True(h.renderer.enabled && h.collider.enabled));
        Assert.True(int.Parse(Get<GUIText>("score" + suffix).text) >= 5);

        // A drag from Back turns the head. The 600 frames that follow run out the timer and show
        // the end texts.
        c.Do("aim Back", "down", "frames 1", "mouse 400 300", "frames 1", "up", "frames 1");
        Assert.NotEqual(0, (float)Field(script, "headrotate"));
        c.Do("frames 600");
        Assert.Equal("Trop tard !", Get<GUIText>("compteur" + suffix).text);
        Assert.Equal("Game Over", Get<GUIText>("info" + suffix).text);
        Assert.StartsWith("Votre score est : ", Get<GUIText>("score" + suffix).text);
    }

    [Fact]
    public void OnlyTheActivePrototypeHeadCountsDown()
    {
        Commands c = Scene("prototype");
        c.Do("set headcontrol.IsActive 2", "frames 60");
        // The inactive head shows an empty counter. Making head 0 active starts its counter again
        // from above 9.9.
        Assert.Equal("", Get<GUIText>("compteur0").text);
        Assert.NotEqual("", Get<GUIText>("compteur2").text);
        c.Do("set headcontrol.IsActive 0", "frames 1");
        Assert.True(float.Parse(Get<GUIText>("compteur0").text) > 9.9f);
    }

    [Fact]
    public void TheSingleHeadLosesClickedHairsSpinsOnADragAndStretchesOnSpace()
    {
        Commands c = Scene("prototype");
        c.Do("frames 40");
        Transform tete = GameObject.Find("tete").transform;
        var control = Get<Script_HeadControl>("HeadControl");
        Transform hair = tete.GetChild(4);
        Aim(hair);
        c.Do("click");
        Assert.False(hair.renderer.enabled);
        Assert.False(hair.collider.enabled);
        Quaternion before = tete.rotation;
        // Dragging left makes RotateAngle positive and turns the head. After 120 frames the angle
        // decays to 0, and Space then stretches the head above 1.2 in height.
        c.Do("mouse 700 300", "down", "frames 1", "mouse 600 300", "frames 1", "mouse 500 300", "frames 1", "up", "frames 1");
        Assert.True(control.RotateAngle > 0);
        Assert.NotEqual(before.eulerAngles.y, tete.rotation.eulerAngles.y);
        c.Do("frames 120");
        Assert.Equal(0, control.RotateAngle, 2);
        Assert.Equal(1, tete.localScale.y, 3);
        c.Do("key Space", "frames 2");
        Assert.True(tete.localScale.y > 1.2f);
    }

    [Fact]
    public void TheCharacterFollowsThePositionAndPartsJoinTheirHeads()
    {
        Commands c = Scene("prototype");
        c.Do("frames 1");
        Assert.Same(GameObject.Find("tete").transform, GameObject.Find("Part").transform.parent);
        Assert.Same(GameObject.Find("tete0").transform, GameObject.Find("Part0").transform.parent);
        Assert.Same(GameObject.Find("tete2").transform, GameObject.Find("Part2").transform.parent);
        Transform character = GameObject.Find("Character").transform;
        // Positions 0, 1 and 2 put the character at y = 8, 3 and -1.5.
        c.Do("set headcontrol.position 0", "frames 1");
        Assert.Equal(new Vector3(0, 8, 3), character.position);
        c.Do("set headcontrol.position 2", "frames 1");
        Assert.Equal(new Vector3(0, -1.5f, 3), character.position);
        c.Do("set headcontrol.position 1", "frames 1");
        Assert.Equal(new Vector3(0, 3, 3), character.position);
    }

    [Fact]
    public void ReplayLoadsAFreshGame()
    {
        Commands c = Scene("prototype");
        GameObject tete = GameObject.Find("tete");
        c.Do("frames 2", "aim Replay", "click", "frames 2");
        // The old head object now tests false, so Replay replaced the scene with the title in Menu
        // at round 0.
        Assert.False(tete);
        Assert.True(GameObject.Find("Title"));
        Assert.Equal(GameState.Menu, Hc.gameState);
        Assert.Equal(0, Hc.Round);
    }

    [Fact]
    public void SetRenderQueueOrdersTheMaterialsAtAwake()
    {
        Scene("prototype");
        // The Queued renderer's materials already hold queues 3000 and 2000, in that order, right
        // after the scene loads.
        Assert.Equal(new[] { 3000, 2000 }, Get<Renderer>("Queued").sharedMaterials.Select(m => m.renderQueue));
    }
}
