using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuKeepsOneInfoReadsProgressAndPulsesPlay()
    {
        // Saved before the scene loads, so the holder reads 3 when it starts.
        PlayerPrefs.SetInt(MyStaticInfo.LEVEL_PROGRESS, 3);
        Game.Load("1_MenuScene");
        // A second load must not add a second holder.
        Game.Load("1_MenuScene");
        int holders = 0;
        foreach (GameObject go in EngineHost.SceneObjects()) if (go.GetComponent<MyStaticInfo>() != null) holders++;
        Assert.Equal(1, holders);
        Assert.Equal(3, MyStaticInfo.UnlockedLevel);

        Transform text = Game.Find("BtnPlayText").transform;
        // Starting outside the expected range means the first frame sets both bounds.
        float low = 2f, high = 0f;
        // 60 frames of 1/30 s cover two seconds of the pulse.
        for (int i = 0; i < 60; i++)
        {
            Game.Frames(1);
            low = System.Math.Min(low, text.localScale.x);
            high = System.Math.Max(high, text.localScale.x);
        }
        // The label pulses between scale 1 and scale 1.2.
        Assert.Equal(1f, low, 3);
        Assert.Equal(1.2f, high, 3);
    }

    [Fact]
    public void PlayLightsUpWhilePressedAndLoadsTheGame()
    {
        Game.Load("1_MenuScene");
        TextMesh text = Game.Find("BtnPlayText").GetComponent<TextMesh>();
        // The point (0, 80) is the Play button; while it is pressed, its label is green and held
        // at the top of the pulse.
        Program.Touch(TouchPhase.Began, 0, 80);
        Assert.Equal(Color.green, text.renderer.material.color);
        Assert.Equal(1.2f, text.transform.localScale.x, 3);
        // Releasing on the button loads the game scene.
        Program.Touch(TouchPhase.Ended, 0, 80);
        Assert.NotNull(Game.Find<GameManager>());
    }

    [Fact]
    public void InfoButtonsShowTheirScreenUntilTheOverlayIsTouched()
    {
        string[] screens = { "About", "Credits", "Instruction" };
        Game.Load("1_MenuScene");
        // Saved after the load, to check that no info screen changes it.
        MyStaticInfo.SaveLevelProgress(4);
        foreach (string screen in screens)
        {
            Vector3 at = Game.Find("Btn" + screen).transform.position;
            TextMesh label = Game.Find("Btn" + screen + "Text").GetComponent<TextMesh>();
            // Pressing turns the label cyan at font size 128. Releasing returns it to white at
            // size 0 and opens the screen over a hidden menu.
            Program.Touch(TouchPhase.Began, at.x, at.y);
            Assert.Equal(Color.cyan, label.renderer.material.color);
            Assert.Equal(128, label.fontSize);
            Program.Touch(TouchPhase.Ended, at.x, at.y);
            Assert.Equal(Color.white, label.renderer.material.color);
            Assert.Equal(0, label.fontSize);
            Assert.True(Game.Find(screen + "Screen").activeInHierarchy);
            Assert.False(Game.Find("BtnPlay").activeInHierarchy);

            // A touch on the overlay, here at the screen centre, closes it and brings the menu
            // back.
            Program.Tap(0, 0);
            Assert.False(Game.Find("InfoOverlay").activeInHierarchy);
            Assert.True(Game.Find("BtnPlay").activeInHierarchy);
        }
        // Only the reset screen changes the saved progress.
        Assert.Equal(4, MyStaticInfo.UnlockedLevel);
    }

    [Fact]
    public void ResetOverlayConfirmsBySavingLevelOne()
    {
        // A level above 1 makes the reset's write of 1 visible.
        MyStaticInfo.SaveLevelProgress(5);
        Game.Load("1_MenuScene");
        Game.Tap("BtnReset");
        Assert.True(Game.Find("ResetOverlay").activeInHierarchy);
        // Tapping the reset overlay confirms it: progress is 1 both in memory and in the saved
        // file, and the overlay closes.
        Program.Tap(0, 0);
        Assert.Equal(1, MyStaticInfo.UnlockedLevel);
        Assert.Contains(MyStaticInfo.LEVEL_PROGRESS + "=1", Game.Saved());
        Assert.False(Game.Find("ResetOverlay").activeInHierarchy);
    }

    [Fact]
    public void MoreGamesOpensThePageOnlineAndFadesOffline()
    {
        Game.Load("1_MenuScene");
        Assert.Contains("open: http://games.example/mobilegames.html", Game.Printed(() => Game.Tap("BtnMoreGames")));
        // The host is static and shared between tests, so the finally block restores network
        // access for the tests that follow.
        EngineHost.SetInternetReachability(NetworkReachability.NotReachable);
        try
        {
            // One frame lets the button notice the lost connection: it fades to 0.3 alpha, its
            // collider turns off, and a tap opens nothing.
            Game.Frames(1);
            GameObject button = Game.Find("BtnMoreGames");
            Assert.Equal(0.3f, button.renderer.material.GetFloat("_AlphaAmount"));
            Assert.Equal(0.3f, Game.Find("BtnMoreGamesText").renderer.material.color.a);
            Assert.False(button.collider.enabled);
            Assert.Equal("", Game.Printed(() => Game.Tap("BtnMoreGames")));
        }
        finally
        {
            EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        }
    }

    [Fact]
    public void SocialButtonsOpenTheirGameCenterViews()
    {
        Game.Load("1_MenuScene");
        // The achievements and leaderboard buttons open their views, which show up in the printed
        // lines.
        Assert.Contains("achievement achv_playsets_012 \"Line of Four\"", Game.Printed(() => Game.Tap("BtnAchievements")));
        Assert.StartsWith("leaderboards:", Game.Printed(() => Game.Tap("BtnLeaderboard")));
    }

    [Fact]
    public void SceneSwapButtonShiftsItsUVsAndLoadsOnlyAKnownLevel()
    {
        Game.Load("1_MenuScene");
        SceneSwapButton swap = Game.Find<SceneSwapButton>();
        Mesh mesh = swap.GetComponent<MeshFilter>().sharedMesh;
        Vector2 first = mesh.uv[0];
        // The point (0, -200) is the swap button, and pressing it moves the UVs half a unit
        // across.
        Program.Touch(TouchPhase.Began, 0, -200);
        Assert.Equal(first.x + 0.5f, mesh.uv[0].x);
        // A move that stays on the button shifts v by half a unit.
        Program.Touch(TouchPhase.Moved, 0, -200);
        Assert.Equal(first.y + 0.5f, mesh.uv[0].y);
        // Moving off the button restores the resting UVs.
        Program.Touch(TouchPhase.Moved, 0, 0);
        Assert.Equal(first, mesh.uv[0]);

        // With an unknown scene name, the tap releases the button but loads nothing.
        swap.TargetSceneName = "3_Nowhere";
        Program.Tap(0, -200);
        Game.Frames(1);
        Assert.Equal(first, mesh.uv[0]);
        Assert.Null(Game.Find<GameManager>());
        swap.TargetSceneName = "2_GameScene";
        // A known scene name loads the game scene.
        Program.Tap(0, -200);
        Assert.NotNull(Game.Find<GameManager>());
    }
}
