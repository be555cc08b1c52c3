/*
 * Checks the beard editor scene, loaded with seed 2. First it checks the edit head's hairs and the
 * caster's four named patterns. It then reads the goatee onto the hairs and clicks one hair to
 * toggle it. Next it pastes the strokes into pattern 1 and shows that later clicks do not change
 * the stored pattern. Last, it presses H and checks the spray tint.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EditorTests
{
    [Fact]
    public void TheEditorHidesShowsReadsAndStoresPatterns()
    {
        // Scene resets the static flags, the platform, the 800x600 screen and the random seed
        // before loading, so seed 2 always picks the same start beard.
        Commands c = Scene("editor", 2);
        c.Do("frames 5");
        var editor = GameObject.Find("EditHead").transform;
        var caster = editor.FindChild("BeardCaster").GetComponent<Script_BeardCaster>();
        var hairs = Hairs(editor);
        Assert.Equal(31 * 9, hairs.Count);
        Assert.All(hairs, h => Assert.Equal("HairEdit", h.tag));
        Assert.Equal(new[] { "1: full beard", "2: moustache", "3: goatee", "4: chin strap" }, caster.beardPatterns.Select(p => p.Name));
        Assert.Same(editor, Hc.Head);

        // PatternEdit counts from 1, so 3 selects beardPatterns[2], the goatee. Read then copies
        // that pattern onto the hair renderers.
        c.Do("set EditHead/BeardCaster.Script_BeardCaster.PatternEdit 3", "set EditHead/BeardCaster.Script_BeardCaster.Read true", "frames 1");
        bool[] goatee = caster.beardPatterns[2].Pattern;
        Assert.Equal(goatee, hairs.Select(h => h.renderer.enabled));
        // A goatee hair outside the client's start beard keeps its collider in the editor.
        bool[] start = caster.beardPatterns[Hc.StartBeard].Pattern;
        Assert.NotEqual(0, Hc.StartBeard);
        // The chosen hair is shown in the goatee but is absent from the start beard. AimAt also
        // leaves the mouse on it, so the next down and up act on this hair.
        Transform hair = hairs.First(h => h.renderer.enabled && !start[hairs.IndexOf(h)] && AimAt(h));
        int k = hairs.IndexOf(hair);
        c.Do("down 1", "frames 1", "up 1", "frames 1");
        Assert.False(hair.renderer.enabled);

        // Paste stores a copy of the strokes; the read and the pasted patterns stay apart.
        c.Do("set EditHead/BeardCaster.Script_BeardCaster.PatternEdit 1", "set EditHead/BeardCaster.Script_BeardCaster.Paste true", "frames 1");
        // Slot k is false because the hair was off when pasted, while goatee[k] stays true. So the
        // pasted array is not the goatee array.
        Assert.False(caster.beardPatterns[0].Pattern[k]);
        Assert.True(goatee[k]);
        c.Do("down", "frames 1", "up", "frames 1");
        Assert.True(hair.renderer.enabled);
        // Turning the hair back on leaves pattern 0 unchanged, because paste stored a copy.
        Assert.False(caster.beardPatterns[0].Pattern[k]);
        c.Do("key H", "frames 1");
        Assert.Equal(1, caster.HairColor.GetFloat("_SprayTint"));
    }
}
