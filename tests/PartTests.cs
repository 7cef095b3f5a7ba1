/*
 * Checks single game parts: the popup fade and its dropped taps, the HUD status bar, the floating
 * score label, the sprite sheet animation, the frame-rate and memory overlay, and the progress
 * holders StaticInfo and MyStaticInfo. Most tests load a scene to get its objects, then drive
 * those objects directly. Effects are timed in frames of 1/30 s unless another length is given.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PartTests
{
    [Fact]
    public void PopupFadesDropsTapsWhileFadingAndConfirms()
    {
        Game.Load("2_GameScene");
        PopupScript popup = Game.Find("PopupHUD").GetComponent<PopupScript>();
        AchievementPopup achievement = Game.Find<AchievementPopup>();
        int confirmed = 0;
        // A confirm callback that counts its calls.
        popup.PopupEnable("Hello", () => confirmed++, null);
        Renderer background = null;
        // The ?? operator keeps the first child with a renderer as the fading background.
        foreach (Transform child in popup.transform) background = background ?? child.renderer;
        Game.Frames(7);
        // Seven frames into the fade, the background is about half opaque.
        Assert.InRange(background.material.color.a, 0.4f, 0.6f);
        // The point (0, -40) is the confirm button, and a tap during the fade is dropped.
        Program.Tap(0, -40);
        Assert.Equal(0, confirmed);

        Game.Frames(10);
        Assert.InRange(background.material.color.a, 0.9f, 1f);
        // An achievement shown over the popup is hidden by the confirm.
        achievement.Show("Title\n");
        Program.Tap(0, -40);
        Assert.Equal(1, confirmed);
        Assert.False(achievement.gameObject.active);
        // 16 frames fade the popup out, after which it is inactive.
        Game.Frames(16);
        Assert.False(popup.gameObject.active);

        // A popup still inactive at its first frame, shown with its own fade time, fades in too.
        Application.LoadLevel("2_GameScene");
        Game.Frames(1);
        popup = Game.Find("PopupHUD").GetComponent<PopupScript>();
        popup.gameObject.active = false;
        popup.PopupEnable("Hello", 0, 0.5f, null, null);
        // Unlike the loop above, this one keeps the last child's renderer.
        foreach (Transform child in popup.transform) background = child.renderer;
        Game.Frames(7);
        Assert.InRange(background.material.color.a, 0.4f, 0.6f);
    }

    [Fact]
    public void BarWidthAndRightUVEdgeFollowTheClampedValue()
    {
        Game.Load("2_GameScene");
        // Pausing the HUD keeps it from setting the bar during the frames below.
        Game.Find<GameHUD>().IsPaused = true;
        BarScripts2D bar = Game.Find<BarScripts2D>();
        Transform foreground = bar.BarForegound.transform;
        MeshFilter mesh = bar.BarForegound.GetComponent<MeshFilter>();
        float[] values = { 25f, 150f, -5f };
        float[] ratios = { 0.25f, 1f, 0f };
        // The range is 0 to 100, and the full bar is 200 wide.
        bar.SetupValue(0f, 100f);
        for (int i = 0; i < values.Length; i++)
        {
            // 25 gives 0.25 of the width, which is 50, while 150 clamps to 1 and −5 clamps to 0.
            // The right UV edge, vertices 1 and 3, follows the same ratio, and the left edge stays
            // at 0.
            bar.UpdateValue(values[i]);
            Assert.Equal(200f * ratios[i], foreground.localScale.x, 3);
            Assert.Equal(ratios[i], mesh.mesh.uv[1].x, 3);
            Assert.Equal(ratios[i], mesh.mesh.uv[3].x, 3);
            Assert.Equal(0f, mesh.mesh.uv[0].x);
        }
        // In preview mode the bar follows CurrentValue each frame, so 50 of 100 gives a width of
        // 100.
        bar.ShowPreview = true;
        bar.CurrentValue = 50f;
        Game.Frames(1);
        Assert.Equal(100f, foreground.localScale.x, 3);
    }

    [Fact]
    public void FloatingLabelWaitsThenRisesFadesAndGoes()
    {
        Scenes.Register();
        // Instantiated straight from its resource, with no scene loaded.
        GameObject label = (GameObject) Object.Instantiate(Resources.Load("ExplodeText"), Vector3.zero, Quaternion.identity);
        // Before InitExplosion the label does not move.
        Game.Frames(3);
        Assert.Equal(0f, label.transform.position.y);
        label.GetComponent<ExplosionText>().InitExplosion(300);
        Assert.Equal("300", label.GetComponent<TextMesh>().text);
        // After 15 frames, half a second, the label has risen by 6, scaled to 2 and half faded.
        Game.Frames(15);
        Assert.Equal(6f, label.transform.position.y, 1);
        Assert.Equal(2f, label.transform.localScale.x, 1);
        Assert.Equal(0.5f, label.renderer.material.color.a, 1);
        // After 17 more frames, about 1.07 s in all, the label has destroyed itself; the == null
        // test relies on Unity's overload.
        Game.Frames(17);
        Assert.True(label == null);
    }

    [Fact]
    public void SpriteStepsThroughItsFramesAndWraps()
    {
        Game.Load("1_MenuScene");
        Material material = Game.Find("Logo").renderer.material;
        string steps = "";
        Vector2 last = new Vector2(-1, -1);
        for (int i = 0; i < 40; i++)
        {
            Game.Frames(1);
            Vector2 offset = material.mainTextureOffset;
            // Recording only changes of offset means the string lists each frame of the sheet once
            // per visit.
            if (!offset.Equals(last)) steps += offset.x + "," + offset.y + " ";
            last = offset;
        }
        // The frames are four columns a quarter apart on two rows, upper row first, and the
        // sequence returns to the start after eight frames.
        Assert.StartsWith("0,0.5 0.25,0.5 0.5,0.5 0.75,0.5 0,0 0.25,0 0.5,0 0.75,0 0,0.5 ", steps);
    }

    [Fact]
    public void ProfilerShowsFramesAndMemoryInItsColour()
    {
        Game.Load("1_MenuScene");
        GUIText overlay = Game.Find("FPS").guiText;
        // 64 frames of 1/60 s give a steady 60.00 frames a second.
        Game.Frames(64, 1f / 60f);
        Assert.StartsWith("FPS: 60.00 \nGC MEM: ", overlay.text);
        Match memory = Regex.Match(overlay.text, @"MEM: ([0-9.]+) / ([0-9.]+)$");
        Assert.True(memory.Success, overlay.text);
        double used = double.Parse(memory.Groups[1].Value);
        // Used memory is at least 1 and no more than the total.
        Assert.InRange(used, 1.0, double.Parse(memory.Groups[2].Value));
        Assert.Equal(Color.green, overlay.material.color);
        // At 20 frames a second the colour turns yellow, and at 5 it turns red.
        Game.Frames(20, 1f / 20f);
        Assert.Equal(Color.yellow, overlay.material.color);
        Game.Frames(6, 1f / 5f);
        Assert.Equal(Color.red, overlay.material.color);
    }

    [Fact]
    public void ProgressHoldersKeepOneInstanceLoadAndSave()
    {
        Game.Load("1_MenuScene");
        PlayerPrefs.SetInt(StaticInfo.LEVEL_PROGRESS, 6);
        GameObject first = new GameObject("InfoA");
        // With two StaticInfo holders in one scene, only the first is left after a frame.
        first.AddComponent<StaticInfo>();
        GameObject second = new GameObject("InfoB");
        second.AddComponent<StaticInfo>();
        Game.Frames(1);
        Assert.True(second == null);
        // The holder reads the level saved under its key.
        Assert.Equal(6, StaticInfo.UnlockedLevel);
        // The kept holder survives a scene reload.
        Game.Load("1_MenuScene");
        Assert.True(first != null);

        StaticInfo.SaveLevelProgress(7);
        // StaticInfo and MyStaticInfo each save under their own key, as key=value lines in the
        // saved file.
        MyStaticInfo.SaveLevelProgress(2);
        Assert.Contains(StaticInfo.LEVEL_PROGRESS + "=7", Game.Saved());
        Assert.Contains(MyStaticInfo.LEVEL_PROGRESS + "=2", Game.Saved());
        // Reset writes level 1.
        StaticInfo.ResetLevelProgress();
        Assert.Contains(StaticInfo.LEVEL_PROGRESS + "=1", Game.Saved());
    }
}
