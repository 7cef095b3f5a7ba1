/*
 * Runs a match-three round on a 7 by 7 board. Start builds the board through PuzzleCreator and
 * keeps its grid and collection arrays. Update turns a tap into a selection or a swap, and calls
 * FillPuzzle every frame to refill emptied cells. Each swapped piece's tween completion calls
 * EndMovement, which clears runs of three or more, marks matching collection tags, adds score and
 * reports achievements. ResetGame must re-read both arrays because the creator allocates new ones.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public GameHUD HudArea;
	public GameObject PuzzleArea;
	public GameObject CollectionArea;
	public InputTouchManager TouchManager;
	public AudioManager AudioManager;
	public AchievementPopup AchvPopup;

	public PuzzlePiece [] PuzzlePrefabs = new PuzzlePiece[14];
	public PuzzlePieceCollect PuzzlePrefabCol;
	public PuzzlePieceSelector PuzzleSelector;
	public Vector3 PuzzleSelectorScale;
	public PuzzlePiece mCurrentSelection;


	//-- Internal variables.
	private PuzzleCreator mPuzzleBoard;
	/// <summary>
	/// Indexed [column, row] and shared with mPuzzleBoard.PuzzleGrid, so swaps made here are what
	/// the creator later refills.
	/// </summary>
	private PuzzlePiece [,] mPuzzleGrid; 
	private PuzzlePieceCollect [] mPuzzleCollection;

	private static int PUZZLE_ITEMS = 6;
	private static int PUZZLE_DIMENTION = 7;

	void Start ()
	{
		mPuzzleBoard = new PuzzleCreator(
		                                 this, PuzzlePrefabs, PuzzlePrefabCol, 
		                                 PuzzleArea, CollectionArea, 
		                                 PUZZLE_ITEMS, PUZZLE_DIMENTION);

		mPuzzleCollection = mPuzzleBoard.PuzzleCollection;
		mPuzzleGrid = mPuzzleBoard.PuzzleGrid;

		// Keeps the unscaled selector size so ResetGame scales from it instead of compounding the
		// ratio. With dimension 7 the ratio is 9/7, about 1.29.
		PuzzleSelectorScale = PuzzleSelector.transform.localScale;
		PuzzleSelector.transform.localScale = PuzzleSelectorScale * mPuzzleBoard.getRatio();

		AudioManager.PlayAudio(AudioClipName.AUDIO_GIVER);
	}
	
	void Update()
	{
		// Taps are ignored while any tween runs or the HUD is paused, so a new swap cannot start
		// while pieces are still moving.
		if(iTween.tweens.Count <= 0 && !HudArea.IsPaused)
		{
			if(TouchManager.phase == TouchPhase.Began)
			{
				if(TouchManager.HitInfo().transform != null)
				{
					PuzzlePiece new_selection = 
						(PuzzlePiece) (TouchManager.HitInfo().transform.GetComponent(typeof(PuzzlePiece)));
					CheckSelection(new_selection);
				}
			}
		}
		// Refilling runs every frame. Cleared pieces stay in the grid until they destroy
		// themselves; their cells then compare equal to null and get filled.
		if(mPuzzleBoard != null)
		{
			mPuzzleBoard.FillPuzzle();
		}
	}

	public void Pause(bool p)
	{
		HudArea.IsPaused = p;

		if(HudArea.IsPaused)
		{
			iTween.Pause();
		}
		else
		{
			iTween.Resume();
		}
	}


	public void ResetGame()
	{
		mPuzzleBoard.ResetGame(PUZZLE_ITEMS, PUZZLE_DIMENTION);
		mPuzzleCollection = mPuzzleBoard.PuzzleCollection;
		mPuzzleGrid = mPuzzleBoard.PuzzleGrid;

		PuzzleSelector.transform.localScale = PuzzleSelectorScale * mPuzzleBoard.getRatio();
		PuzzleSelector.HideSelector();
		mCurrentSelection = null;

		HudArea.ResetHUD();
		iTween.tweens.Clear();
		AudioManager.PlayAudio(AudioClipName.AUDIO_GIVER);
	}

	private void CheckSelection(PuzzlePiece newSelectionObj)
	{
		if(newSelectionObj == mCurrentSelection){
			return;
		}

		if(newSelectionObj == null)
		{
			PuzzleSelector.HideSelector();
			mCurrentSelection = null;
			return;
		}

		bool isAdjacent = PuzzleHelper.IsAdjacentBlock(mCurrentSelection, newSelectionObj);
		bool isConnection = isAdjacent ? PuzzleHelper.HasConnection(mPuzzleGrid, mCurrentSelection, newSelectionObj) : false;
		// A swap needs an orthogonal neighbour, a run of three or more after the swap, and a
		// different kind. On a first tap there is no current selection, so IsAdjacentBlock is
		// false and the tapped piece just becomes the selection.
		if(isAdjacent && isConnection && mCurrentSelection.name != newSelectionObj.name) 
		{			
			AudioManager.PlayAudio(AudioClipName.AUDIO_SWAP);
			MakePuzzleSwap(mCurrentSelection, newSelectionObj);

			PuzzleSelector.HideSelector();
			mCurrentSelection = null;
		}
		else
		{
			mCurrentSelection = newSelectionObj;
			PuzzleSelector.ShowSelector(mCurrentSelection.GetDestination());
		}
	}

	private void MakePuzzleSwap(PuzzlePiece old_block , PuzzlePiece new_block)
	{
		// Grid cells and indices are swapped at once, before the 0.5 second tweens, so match
		// checks already see the new layout. SwapComplete on each piece then calls EndMovement.
		mPuzzleGrid[new_block.IndexCol, new_block.IndexRow] = old_block;
		mPuzzleGrid[old_block.IndexCol, old_block.IndexRow] = new_block;

		int bkp_index_col = old_block.IndexCol;
		int bkp_index_row = old_block.IndexRow;

		old_block.SetDestination(new_block.IndexCol, new_block.IndexRow);
		new_block.SetDestination(bkp_index_col, bkp_index_row);

		iTween.MoveTo (old_block.gameObject , iTween.Hash("position", 
		                                                  old_block.GetDestination(), 
		                                                  "time", 0.5f, "islocal", true, "oncomplete", "SwapComplete"));
		
		iTween.MoveTo (new_block.gameObject , iTween.Hash("position", 
		                                                  new_block.GetDestination(), 
		                                                  "time", 0.5f, "islocal", true, "oncomplete", "SwapComplete"));
	}

	/// <summary>
	/// Run lengths include the piece itself, so 3 or more clears. Example: a vertical run of 4 with
	/// Cost 10 passes 40 to AddScore. Cleared pieces are only flagged and stay in the grid while
	/// they fade.
	/// </summary>
	public void EndMovement(PuzzlePiece puzzle_piece)
	{
		int v_len = PuzzleHelper.ConnectionLength(mPuzzleGrid, 
		                                          PuzzleHelper.PuzzleDirection.Vertical,
		                                          puzzle_piece);
		if(v_len > 2)
		{
			PuzzleHelper.ConnectionClear(mPuzzleGrid, 
			                             PuzzleHelper.PuzzleDirection.Vertical,
			                             puzzle_piece);
			UpdateSolution(puzzle_piece);
			UpdateScore(puzzle_piece.Cost, v_len);
			AudioManager.PlayAudio(AudioClipName.AUDIO_SCORE);
		}
		
		// Measured after the vertical clear; flagged pieces still keep their names in the grid, so
		// a cross shape scores both ways.
		int h_len = PuzzleHelper.ConnectionLength(mPuzzleGrid, 
		                                          PuzzleHelper.PuzzleDirection.Horizontal,
		                                          puzzle_piece);
		if(h_len > 2)
		{
			PuzzleHelper.ConnectionClear(mPuzzleGrid, 
			                             PuzzleHelper.PuzzleDirection.Horizontal,
			                             puzzle_piece);
			UpdateSolution(puzzle_piece);
			UpdateScore(puzzle_piece.Cost, h_len);
			AudioManager.PlayAudio(AudioClipName.AUDIO_SCORE);
		}

		CheckConnectionAchivement(h_len, v_len);
	}

	public bool CheckCollection()
	{
		bool is_solved = true;
		foreach(PuzzlePieceCollect i_col in mPuzzleCollection)
		{
			if(!i_col.IsCollected)
			{
				is_solved = false;
			}
		}

		return is_solved;
	}

	private void MakeScoreExplosion(Vector3 p_position, int p_cost, int numb_explode)
	{
		GameObject ep_gameObj = (GameObject) Resources.Load("ExplodeText");
		for(int i =0; i < numb_explode; i++)
		{
			ExplosionText ep_obj = ((GameObject) Object.Instantiate(ep_gameObj, p_position, 
			                                                        ep_gameObj.transform.rotation)).GetComponent<ExplosionText>();
			ep_obj.InitExplosion(p_cost);
		}
	}

	private void UpdateScore(int i_cost, int multiplier)
	{
		HudArea.AddScore(multiplier * i_cost);
	}

	private void UpdateSolution(PuzzlePiece p_collected)
	{
		foreach(PuzzlePieceCollect i_col in mPuzzleCollection)
		{
			if( i_col.name == p_collected.name && !i_col.IsCollected)
			{
				i_col.SetCollected();
				AudioManager.PlayAudio(AudioClipName.AUDIO_COLLECT);
			}
		}
	}

	private void CheckConnectionAchivement(int h_size, int v_size)
	{
		// Only the longest run picks the ID: over 5 gives the first, exactly 4 the second, and 3
		// or 5 give the third only when both lengths are equal. Example: h 3, v 3 picks the third;
		// h 5, v 1 picks none.
		int max_size = (h_size > v_size) ? h_size : v_size;

		if(max_size > 5)
		{
			UpdateAchivementPopup("achv_playsets_011");
		}
		else if(max_size == 4)
		{
			UpdateAchivementPopup("achv_playsets_012");
		}
		else if (max_size > 2 && h_size == v_size)
		{
			UpdateAchivementPopup("achv_playsets_015");
		}
	}

	public void UpdateGameCenter()
	{
		SocialManager.Instance.ReportLeaderboardProgress("playsets_leaderboard", HudArea.GetTimeUsed());

		if( HudArea.GetTimeUsed() < 60)
		{
			UpdateAchivementPopup("achv_playsets_002");
		}
		else
		{
			UpdateAchivementPopup("achv_playsets_001");
		}
	}

	private void UpdateAchivementPopup(string achivementID)
	{
		UnityEngine.SocialPlatforms.IAchievementDescription x_desc = SocialManager.Instance.ReportAchievementProgressGetDescription(achivementID);
		if( x_desc != null)
		{
			AchvPopup.Show(x_desc.title + "\n");
		}
	}
}
