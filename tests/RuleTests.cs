/*
 * Runs xUnit checks against the loaded "2_GameScene", driving it through the Game test helper and
 * asserting on the visible outcome. The checks cover line measuring and clearing, the layout of
 * the collection slots, pieces refilling from above, the HUD's score roll-up and its win, hint or
 * loss outcome, and achievement titles. Each test starts with Game.Load, and the achievement test
 * reloads the scene for each of its cases.
 */
using UnityEngine;
using Xunit;
using Direction = PuzzleHelper.PuzzleDirection;

/// <summary>The rules that the jobs rest on: lines, layouts, refill, the HUD's round and achievements.</summary>
public class RuleTests
{
    [Fact]
    public void HelperMeasuresAndClearsLinesWithinTheBoard()
    {
        Game.Load("2_GameScene");
        PuzzlePiece[,] board = Game.Board();
        PuzzlePiece[,] grid = new PuzzlePiece[7, 8];
        // The helper calls below take a grid indexed by each piece's own IndexCol and IndexRow, so
        // the grid is rebuilt from the pieces' indices rather than reusing board.
        foreach (PuzzlePiece piece in board) grid[piece.IndexCol, piece.IndexRow] = piece;
        // Only orthogonal neighbours one cell apart count as adjacent: a diagonal, a cell two away
        // or a null piece all give false.
        Assert.True(PuzzleHelper.IsAdjacentBlock(board[3, 3], board[3, 4]));
        Assert.True(PuzzleHelper.IsAdjacentBlock(board[3, 3], board[2, 3]));
        Assert.False(PuzzleHelper.IsAdjacentBlock(board[3, 3], board[4, 4]));
        Assert.False(PuzzleHelper.IsAdjacentBlock(board[3, 3], board[3, 5]));
        Assert.False(PuzzleHelper.IsAdjacentBlock(null, board[3, 3]));

        // Giving pieces equal names makes them match for the line checks. Row 3 gets "A" at
        // columns 1, 2 and 4, and [3,3] keeps its own name.
        board[1, 3].name = board[2, 3].name = board[4, 3].name = board[3, 4].name = "A";
        board[0, 5].name = board[0, 6].name = board[5, 0].name = board[6, 0].name = "C";
        // From [2,3], the run is [1,3] and [2,3], and it stops at the unmatched [3,3], so it
        // measures 2.
        Assert.Equal(2, PuzzleHelper.ConnectionLength(grid, Direction.Horizontal, board[2, 3]));
        // The second piece is the cell the first would take after a swap. "A" placed at (3,3)
        // joins columns 1, 2 and 4 for a run of 4, while vertically it stands alone at 1.
        Assert.Equal(4, PuzzleHelper.ConnectionLength(grid, Direction.Horizontal, board[3, 4], board[3, 3]));
        Assert.Equal(1, PuzzleHelper.ConnectionLength(grid, Direction.Vertical, board[3, 3], board[3, 4]));
        Assert.True(PuzzleHelper.HasConnection(grid, board[3, 3], board[3, 4]));
        // These runs touch the board edges, at column 0 rows 5 and 6 and at row 0 columns 5 and 6.
        // Each measures exactly 2 from its outer end.
        Assert.Equal(2, PuzzleHelper.ConnectionLength(grid, Direction.Vertical, board[0, 6]));
        Assert.Equal(2, PuzzleHelper.ConnectionLength(grid, Direction.Horizontal, board[6, 0]));

        // Clearing the two-piece run returns 1 and disables the colliders of both cleared pieces,
        // while the neighbouring [3,3] keeps its collider.
        Assert.Equal(1, PuzzleHelper.ConnectionClear(grid, Direction.Horizontal, board[2, 3]));
        Assert.False(board[1, 3].collider.enabled || board[2, 3].collider.enabled);
        Assert.True(board[3, 3].collider.enabled);
    }

    [Fact]
    public void CollectionLaysOutOneColumnTwoColumnsOrAFifthBelow()
    {
        Game.Load("2_GameScene");
        GameManager game = Game.Find<GameManager>();
        int[] counts = { 3, 5, 6 };
        // Three slots form one column spaced 60 apart. Five slots form two columns at x = ±20 with
        // the fifth centred below. Six slots form two full columns of three.
        string[] layouts = { "0,-60 0,0 0,60", "-20,-60 20,-60 -20,0 20,0 0,60", "-20,-60 20,-60 -20,0 20,0 -20,60 20,60" };
        for (int i = 0; i < counts.Length; i++)
        {
            PuzzleCreator creator = new PuzzleCreator(game, game.PuzzlePrefabs, game.PuzzlePrefabCol,
                                                      new GameObject("Board"), new GameObject("Panel"), counts[i], 7);
            string layout = "";
            foreach (PuzzlePieceCollect slot in creator.PuzzleCollection)
            {
                // Records each slot's local x,y in collection order, so the order of slots is
                // checked as well as their positions.
                layout += " " + slot.transform.localPosition.x + "," + slot.transform.localPosition.y;
            }
            Assert.Equal(layouts[i], layout.Trim());
        }
    }

    [Fact]
    public void ClearedCellsRefillFromAboveAndALineTheDropMakesClearsToo()
    {
        Game.Load("2_GameScene");
        PuzzlePiece[,] board = Game.Rig(0, 1);
        // Three pieces take slot 1's name, so the swap and the drop that follows can form a line
        // that collects that slot.
        board[1, 2].name = board[2, 2].name = board[3, 1].name = Game.Slots()[1].name;
        Game.Swap(board);
        Game.Frames(15);
        // Waits at most 30 more frames for a tween to start, so the check below catches the top
        // piece while it is still falling.
        for (int i = 0; i < 30 && iTween.tweens.Count == 0; i++) Game.Frames(1);
        PuzzlePiece top = null;
        foreach (PuzzlePiece piece in Game.Find<GameManager>().PuzzleArea.GetComponentsInChildren<PuzzlePiece>())
        {
            if (piece.IndexCol == 0 && piece.IndexRow == 6) top = piece;
        }
        // While falling, the piece in column 0 row 6 sits at least 1 above its row-6 position and
        // no higher than row 7's.
        Assert.InRange(top.transform.localPosition.y, PuzzleHelper.GetPosY(6) + 1f, PuzzleHelper.GetPosY(7));
        Game.Frames(31);
        Assert.Equal(PuzzleHelper.GetPosY(6), top.transform.localPosition.y, 3);

        Game.Frames(10);
        Assert.True(Game.Slots()[1].IsCollected);
        // Unity objects that have been destroyed compare equal to null, so this checks that the
        // three matched pieces were removed.
        Assert.True(board[1, 2] == null && board[2, 2] == null && board[3, 1] == null);
    }

    [Fact]
    public void ScoreRollsUpByHundredsThenTens()
    {
        Game.Load("2_GameScene");
        GameHUD hud = Game.Find<GameHUD>();
        hud.AddScore(1500);
        Game.Frames(5);
        // 1500 points show as 500 after 5 frames, which is 100 per frame, and then as 510 one
        // frame later.
        Assert.Equal("500 / 32,000", hud.TextScore.text);
        Game.Frames(1);
        Assert.Equal("510 / 32,000", hud.TextScore.text);
        // The bar's x scale is 200 × score / 32000, which is 3.1875 at 510.
        Assert.Equal(200f * 510 / 32000, hud.StatusBar.BarForegound.transform.localScale.x, 3);
    }

    [Fact]
    public void FullScoreWithEverySlotWinsAndReportsTheTimeUsed()
    {
        Game.Load("2_GameScene");
        GameHUD hud = Game.Find<GameHUD>();
        foreach (PuzzlePieceCollect slot in Game.Slots()) slot.SetCollected();
        hud.AddScore(32000);
        string printed = Game.Printed(() => Game.Frames(450));
        Assert.Contains("particles: ParticleStar(Clone)", printed);
        Assert.Contains("sound: Win", printed);
        Assert.Equal("Quick Solver\n", Game.Find<AchievementPopup>().DisplayText.text);
        Assert.Equal("Puzzle completed!", hud.PopupObject.PopupText.text);
        Assert.True(hud.IsPaused);
        Assert.Contains("playsets_leaderboard: ", Game.Printed(Social.ShowLeaderboardUI));
        // Commas and carriage returns are stripped so that the reported time matches GetTimeUsed's
        // plain number.
        Assert.Contains(" " + hud.GetTimeUsed() + "\n", Game.Printed(Social.ShowLeaderboardUI).Replace(",", "").Replace("\r", ""));
    }

    [Fact]
    public void FullScoreWithASlotMissingFlashesTheHint()
    {
        Game.Load("2_GameScene");
        GameHUD hud = Game.Find<GameHUD>();
        hud.AddScore(32000);
        // At full score with no slot collected, this checks that the hint blinks, toggling 3 or 4
        // times in 30 frames, and that the game does not pause.
        Game.Frames(411);
        int toggles = 0;
        bool shown = hud.TextHint.gameObject.active;
        for (int i = 0; i < 30; i++)
        {
            Game.Frames(1);
            if (hud.TextHint.gameObject.active != shown) toggles++;
            shown = hud.TextHint.gameObject.active;
        }
        Assert.InRange(toggles, 3, 4);
        Assert.False(hud.IsPaused);
    }

    [Fact]
    public void RunningOutOfTimeOnTheWinningFrameLoses()
    {
        Game.Load("2_GameScene");
        GameHUD hud = Game.Find<GameHUD>();
        foreach (PuzzlePieceCollect slot in Game.Slots()) slot.SetCollected();
        hud.AddScore(31990);
        Game.Frames(410);
        hud.AddScore(10);
        // The score reaches 32000 on the same frame that the clock runs out, and only the loss
        // sound plays.
        string printed = Game.Printed(() => Game.Frames(1, 120f));
        Assert.Contains("sound: Loss", printed);
        Assert.DoesNotContain("sound: Win", printed);
    }

    [Fact]
    public void CrossesAndLongLinesReportTheirOwnAchievements()
    {
        string[] titles = { "Even Cross\n", "Long Line\n", "" };
        for (int i = 0; i < titles.Length; i++)
        {
            Game.Load("2_GameScene");
            PuzzlePiece[,] board = Game.Board();
            PuzzlePiece centre = board[3, 3];
            if (i == 0) board[2, 3].name = board[4, 3].name = board[3, 2].name = board[3, 4].name = centre.name;
            // For i = 1 the loop names columns 0 to 5 of row 3, a run of 6, which is a "Long
            // Line". For i = 2 it names columns 0 to 4, a run of 5, which earns no title.
            for (int column = 0; i > 0 && column < 7 - i; column++) board[column, 3].name = centre.name;
            Game.Find<GameManager>().EndMovement(centre);
            Assert.Equal(titles[i], Game.Find<AchievementPopup>().DisplayText.text);
        }
    }
}
