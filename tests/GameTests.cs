using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void NewRoundDealsSevenBySevenFromTheSixCollectionTypes()
    {
        // The deal itself prints the Giver sound.
        Assert.Contains("sound: Giver", Game.Printed(() => Game.Load("2_GameScene")));
        PuzzlePieceCollect[] slots = Game.Slots();
        Assert.Equal(6, slots.Length);
        string types = "";
        foreach (PuzzlePieceCollect slot in slots)
        {
            // Slot names are the piece types; wrapping each name in bars keeps one name from
            // matching inside another.
            Assert.DoesNotContain("|" + slot.name + "|", types);
            types += "|" + slot.name + "|";
            // Before anything is collected, each slot shows its piece fully grey and keeps its
            // cost background hidden.
            Assert.Equal(1f, slot.GetPiece().renderer.material.GetFloat("_GrayAmount"));
            Assert.Equal(slot.GetPiece().Cost.ToString(), slot.CostDisplay.text);
            Assert.False(slot.CostBackground.active);
        }
        PuzzlePiece[] pieces = Game.Find<GameManager>().PuzzleArea.GetComponentsInChildren<PuzzlePiece>();
        Assert.Equal(49, pieces.Length);
        foreach (PuzzlePiece piece in pieces) Assert.Contains("|" + piece.name + "|", types);
        Assert.Equal(49, Game.Board().Length);

        GameHUD hud = Game.Find<GameHUD>();
        // A round lasts two minutes and aims at 32,000 points.
        Assert.Equal("2:00", hud.TextTime.text);
        Assert.Equal("0 / 32,000", hud.TextScore.text);
        Assert.Equal(0f, hud.StatusBar.BarForegound.transform.localScale.x);
    }

    [Fact]
    public void TapsSelectMoveTheSelectionAndSwapIntoALine()
    {
        Game.Load("2_GameScene");
        // Columns 0 and 1 of row 0 share the type of (2, 1), so the swap makes a line of three.
        PuzzlePiece[,] board = Game.Rig(0, 1);
        PuzzlePieceSelector selector = Game.Find<PuzzlePieceSelector>();
        Game.Tap(board[2, 1]);
        Assert.True(selector.gameObject.active);
        Assert.Equal(board[2, 1].transform.localPosition.y, selector.transform.localPosition.y);
        Game.Tap(board[5, 5]);
        Assert.Equal(board[5, 5].transform.localPosition.x, selector.transform.localPosition.x);
        // The point (0, -200) lies off the board, and a tap there clears the selection.
        Program.Tap(0, -200);
        Assert.False(selector.gameObject.active);

        Game.Tap(board[2, 1]);
        // Tapping the selected (2, 1) and then the adjacent (2, 0) swaps them and hides the
        // selector.
        Assert.Contains("sound: Swap", Game.Printed(() => Game.Tap(board[2, 0])));
        Assert.False(selector.gameObject.active);
        // While the swap animates, a new tap selects nothing.
        Game.Tap(board[4, 4]);
        Assert.False(selector.gameObject.active);
        // After 14 frames the two pieces have traded rows and sit at their rows' heights, to three
        // decimals.
        Game.Frames(14);
        Assert.Equal(0, board[2, 1].IndexRow);
        Assert.Equal(PuzzleHelper.GetPosY(0), board[2, 1].transform.localPosition.y, 3);
        Assert.Equal(PuzzleHelper.GetPosY(1), board[2, 0].transform.localPosition.y, 3);
    }

    [Fact]
    public void LineClearsScoresCollectsAndRefills()
    {
        Game.Load("2_GameScene");
        PuzzlePiece[,] board = Game.Rig(0, 1);
        PuzzlePieceCollect slot = Game.Slots()[0];
        // Three pieces of the same cost are cleared, so the score is three times the cost of (2,
        // 1).
        int score = board[2, 1].Cost * 3;
        string printed = Game.Printed(() => { Game.Swap(board); Game.Frames(15); });
        Assert.Contains("sound: Collect", printed);
        Assert.Contains("sound: Score", printed);
        // The slot of the collected type lights up: its cost background shows and its grey is
        // removed.
        Assert.True(slot.CostBackground.active);
        Assert.Equal(0f, slot.GetPiece().renderer.material.GetFloat("_GrayAmount"));
        // Half a second in, a cleared piece is turning grey and fading out.
        Assert.True(board[0, 0].renderer.material.GetFloat("_GrayAmount") > 0f);
        Assert.True(board[0, 0].renderer.material.GetFloat("_AlphaAmount") < 1f);
        int labels = 0;
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            if (go.GetComponent<ExplosionText>() != null) labels++;
        }
        // One floating score label appears for each of the three cleared pieces.
        Assert.Equal(3, labels);

        Game.Frames(150);
        GameHUD hud = Game.Find<GameHUD>();
        // After 150 more frames, five seconds, the HUD shows the score with thousand separators.
        Assert.Equal(string.Format("{0:n0} / 32,000", score), hud.TextScore.text);
        // Cleared pieces are destroyed, and Unity's overloaded == makes them compare equal to
        // null.
        Assert.True(board[0, 0] == null && board[2, 1] == null);
        Assert.Equal(49, Game.Board().Length);
        // The refill has settled each piece at the height of its row.
        foreach (PuzzlePiece piece in Game.Board()) Assert.Equal(PuzzleHelper.GetPosY(piece.IndexRow), piece.transform.localPosition.y, 3);
    }

    [Fact]
    public void RunningOutOfTimeEndsTheRoundAndConfirmRestartsIt()
    {
        Game.Load("2_GameScene");
        GameHUD hud = Game.Find<GameHUD>();
        Color clock = hud.TextTime.renderer.material.color;
        // 120 − 44.6 = 75.4 s are left, shown as 1:15, so the seconds are rounded down.
        Game.Frames(1, 44.6f);
        Assert.Equal("1:15", hud.TextTime.text);
        // 75.4 − 64 = 11.4 s are left, shown as 0:11 in the normal colour.
        Game.Frames(1, 64f);
        Assert.Equal("0:11", hud.TextTime.text);
        Assert.Equal(clock, hud.TextTime.renderer.material.color);
        // With 9.4 s left the clock has changed colour, so the switch falls between 11.4 and 9.4 s
        // left.
        Game.Frames(1, 2f);
        Assert.Equal("0:09", hud.TextTime.text);
        Assert.NotEqual(clock, hud.TextTime.renderer.material.color);

        // Twelve more seconds pass zero, which plays Loss and opens the pausing popup.
        Assert.Contains("sound: Loss", Game.Printed(() => Game.Frames(12, 1f)));
        PopupScript popup = hud.PopupObject;
        Assert.Equal("You ran out of time.", popup.PopupText.text);
        Assert.True(hud.IsPaused);
        // 16 frames let the popup finish fading in, since taps made during the fade are dropped.
        Game.Frames(16);
        // The point (0, -40) is the popup's confirm, which starts a new round with the clock back
        // at 2:00 in its normal colour.
        Program.Tap(0, -40);
        Assert.False(hud.IsPaused);
        Assert.Equal("2:00", hud.TextTime.text);
        Assert.Equal(clock, hud.TextTime.renderer.material.color);
    }

    [Fact]
    public void RestartLevelPausesAndAsksBeforeANewRound()
    {
        Game.Load("2_GameScene");
        GameObject button = Game.Find("BtnResetLevel");
        GameHUD hud = Game.Find<GameHUD>();
        PuzzlePiece[,] board = Game.Rig(0, 1);
        Game.Swap(board);
        // The point (-250, -200) is the restart button; it is held down first to check its 0.2
        // grey while pressed.
        Program.Touch(TouchPhase.Began, -250, -200);
        Assert.Equal(0.2f, button.renderer.material.GetFloat("_GrayAmount"));
        Program.Touch(TouchPhase.Ended, -250, -200);
        Assert.Equal(0f, button.renderer.material.GetFloat("_GrayAmount"));
        Assert.True(hud.IsPaused);
        Assert.Equal("Restart Level ?", Game.Find("PopupRestart").GetComponent<PopupScript>().PopupText.text);
        // The swap is still under way; while the game is paused the piece does not move, and board
        // taps select nothing.
        float moving = board[2, 1].transform.localPosition.y;
        Game.Frames(16);
        Assert.Equal(moving, board[2, 1].transform.localPosition.y);
        Game.Tap(board[5, 5]);
        Assert.False(Game.Find<PuzzlePieceSelector>().gameObject.active);

        // The point (60, -40) declines, so the game resumes and the interrupted swap finishes.
        Program.Tap(60, -40);
        Assert.False(hud.IsPaused);
        Game.Frames(16);
        Assert.Equal(PuzzleHelper.GetPosY(0), board[2, 1].transform.localPosition.y, 3);

        Program.Tap(-250, -200);
        Game.Frames(16);
        // The point (-60, -40) accepts, so the board is dealt anew and old pieces such as (5, 5)
        // are destroyed.
        Program.Tap(-60, -40);
        Assert.False(hud.IsPaused);
        Assert.True(board[5, 5] == null);
        Assert.Equal(49, Game.Board().Length);
    }

    [Fact]
    public void CloseGoesBackToTheMenu()
    {
        Game.Load("2_GameScene");
        Game.Tap("BtnClose");
        // The menu replaces the game scene, so no GameManager remains.
        Assert.Null(Game.Find<GameManager>());
        Assert.NotNull(Game.Find("BtnPlay"));
    }

    [Fact]
    public void LineOfFourShowsItsAchievementUntilItHides()
    {
        Game.Load("2_GameScene");
        // Rigging column 3 as well gives row 0 one type across columns 0 to 3, a line of four.
        Game.Swap(Game.Rig(0, 1, 3));
        Game.Frames(15);
        AchievementPopup popup = Game.Find<AchievementPopup>();
        Assert.True(popup.gameObject.active);
        Assert.Equal("Line of Four\n", popup.DisplayText.text);
        // Tapping the popup at (0, 150) reports the achievement at 100%.
        Assert.Contains("achievement achv_playsets_012 \"Line of Four\": 100%", Game.Printed(() => Program.Tap(0, 150)));
        Game.Frames(150);
        // After 150 frames, five seconds, the popup has hidden itself.
        Assert.False(popup.gameObject.active);
    }

    [Fact]
    public void AudioManagerStopsThenPlaysEachEventsClip()
    {
        Game.Load("2_GameScene");
        AudioManager audio = Game.Find<AudioManager>();
        // A named music clip makes its stop and restart visible in the printed lines.
        audio.audio.clip = new AudioClip("Music");
        // The clip names follow AudioClipName order; the empty name marks value 0, which plays no
        // event clip.
        string[] clips = { "", "Giver", "Swap", "Clear", "Score", "Collect", "Win", "Loss" };
        for (int i = 0; i < clips.Length; i++)
        {
            string expected = "sound stopped: Music\n" + (clips[i] == "" ? "" : "sound: " + clips[i] + "\n") + "sound: Music\n";
            // Each event stops the music, plays its own clip, then starts the music again.
            // Carriage returns are removed so the check holds under either newline style.
            Assert.Equal(expected, Game.Printed(() => audio.PlayAudio((AudioClipName) i)).Replace("\r", ""));
        }
    }
}
