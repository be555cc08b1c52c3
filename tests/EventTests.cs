/*
 * Runs once per seed. Each run takes the first client to round 5 and stabs the head three times to
 * lose a life. It then clicks at a fixed screen point and reads the private Event field to see
 * which disturbance the seed rolled. Only after the photo frame is clicked does the disturbance's
 * own behaviour show. Each case in the switch then checks that behaviour: a sneeze, the newspaper,
 * flies, beard growth or a mine.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class EventTests
{
    // From round 5 a lost life rolls the next client with a disturbance; the seed picks which.
    [Theory]
    [InlineData(1, "Morve")]
    [InlineData(3, "NewsPaper")]
    [InlineData(7, "Mouche")]
    [InlineData(2, "BeardGrowth")]
    [InlineData(6, "Mine")]
    public void FromRoundFiveADisturbanceRunsWhileThePhotoIsHidden(int seed, string disturbance)
    {
        Commands c = FirstClient(seed: seed);
        c.Do("set Main Camera.headcontrol.Round 5");
        for (int i = 0; i < 3; i++)
        {
            // Each stab waits 40 frames, so the head's collider is back on before the next one
            // (PlayTests shows it is off just after a stab).
            Aim(Hc.Head.FindChild("Head"));
            c.Do("click", "frames 40");
        }
        c.Do("frames 10", "mouse 100 500", "click", "frames 60");
        // Event is not public, so it is read by reflection and compared by its ToString text.
        Assert.Equal(disturbance, typeof(headcontrol).GetField("Event", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hc).ToString());
        c.Do("frames 60");
        // Nothing has shown yet: while the photo is up, MorveShow stays false.
        Assert.False(Hc.MorveShow);
        c.Do("aim PhotoFrame", "click", "frames 60");
        switch (disturbance)
        {
            case "Morve":
                Assert.True(Hc.MorveShow);
                Assert.True(Played(Sound.Manager.atchoum));
                // Six clicks land without frames between them. One frame later MorveAppear is
                // below 0.4 and the collider is off, and after 30 frames MorveAppear reaches 0.
                for (int i = 0; i < 6; i++)
                    c.Do("aim Morve", "click");
                c.Do("frames 1");
                Assert.True(Hc.MorveAppear < 0.4f);
                Assert.False(Hc.Morve.collider.enabled);
                c.Do("frames 30");
                Assert.Equal(0, Hc.MorveAppear);
                break;
            case "NewsPaper":
                Assert.True(Hc.NewsPaper.position.y > -0.7f);
                Assert.True(Hc.NewsPaper.collider.enabled);
                for (int i = 0; i < 5; i++)
                    c.Do("aim NewsPaper", "click");
                c.Do("frames 60");
                Assert.True(Hc.NewsPaper.position.y < -2.4f);
                break;
            case "Mouche":
                Assert.Equal(1, Hc.mouches[0].GetComponent<AudioSource>().volume);
                c.Do("frames 300");
                Assert.True(Hc.mouches[0].GetComponent<AudioSource>().isPlaying);
                // Picks a fly to the right of x = -1.5. Hitting it drops the fly by more than 0.1,
                // and the loop then waits up to 300 frames for it to reach x = -3.
                Transform fly = Hc.mouches.First(m => m.position.x > -1.5f);
                float y = fly.position.y;
                Aim(fly);
                c.Do("click", "frames 10");
                Assert.True(Played(Sound.Manager.Splurt));
                Assert.True(fly.position.y < y - 0.1f);
                for (int i = 0; i < 300 && fly.position.x != -3; i++)
                    c.Do("frames 1");
                Assert.Equal(-3, fly.position.x);
                break;
            case "BeardGrowth":
                // Counts the shown hairs before waiting. After 300 frames more hairs must be
                // shown.
                int shown = Hairs(Hc.Head).Count(h => h.renderer.enabled);
                c.Do("frames 300");
                Assert.True(Hairs(Hc.Head).Count(h => h.renderer.enabled) > shown);
                Assert.True(Played(Sound.Manager.Pop));
                break;
            case "Mine":
                c.Do("frames 300");
                // After 300 frames the mine rests within 0.5 of one of MinePositions. Clicking it
                // sends it to x = -10, and 60 frames later Life falls from 2 to 1.
                Assert.True(Hc.MinePositions.Min(p => Vector3.Distance(p, Hc.MineTransform.position)) < 0.5f);
                Assert.Equal(2, Hc.Life);
                c.Do("aim Mine", "click");
                Assert.Equal(-10, Hc.MineTransform.position.x);
                Assert.True(Hc.ShowLifeDamage);
                Assert.True(Played(Sound.Manager.Explosions.mysound));
                c.Do("frames 60");
                Assert.Equal(1, Hc.Life);
                break;
        }
    }
}
