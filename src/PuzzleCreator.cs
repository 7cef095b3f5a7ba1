/*
 * Builds and refills the puzzle board. ResetGame destroys old pieces and tags, sizes the grid,
 * derives spacing from the dimension, creates collection tags with distinct prefabs, then fills
 * every column. New pieces are only of kinds present in the collection. Filling finds the lowest
 * empty cell in a column, spawns a piece in an extra top row and slides the column down one row,
 * repeating until no gap is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleCreator
{
	/// <summary>
	/// Written by every ResetGame and read by PuzzleHelper.GetPosX and GetPosY, so positions follow
	/// the most recent board.
	/// </summary>
	public static int PUZZLE_SPACING;
	public static float PUZZEL_OFFSET = 0.0f;

	//-- Reference objects.
	private PuzzlePiece[] mPuzzlePrefabs;
	private PuzzlePieceCollect mPuzzleTagPrefab;
	private GameObject mPuzzleArea;
	private GameObject mCollectionArea;
	private GameManager mGameManager;
	private float mSizeRatio;
	/// <summary>
	/// False while ResetGame builds the board, so the initial drops place pieces directly instead
	/// of tweening them.
	/// </summary>
	private bool mPuzzleEnabled;

	//-- Puzzle Board parameters.
	private static int COLLECTION_SPACING_X = 40;
	private static int COLLECTION_SPACING_Y = 60;
	private static int DEFAULT_DIMENSION = 9;
	private static int DEFAULT_SPACING = 30;
	private int mPuzzleItems = 6;
	private int mPuzzleDimension = DEFAULT_DIMENSION;
	private int mPuzzleSpacing = DEFAULT_SPACING;

	//-- Properties.
	public PuzzlePiece [,] PuzzleGrid {get; set;}
	public PuzzlePieceCollect [] PuzzleCollection  {get; set;}

	//-- Generic.
	private List<int> SeedArray;

	public PuzzleCreator(GameManager my_manager, PuzzlePiece[] p_items, 
	                     PuzzlePieceCollect p_collector,
	                     GameObject puzzle_area, GameObject collection_area,
	                     int numb_unique_items , int puzzle_dimension)
	{
		mGameManager = my_manager;
		mPuzzlePrefabs = p_items;
		mPuzzleTagPrefab = p_collector;
		mPuzzleArea = puzzle_area;
		mCollectionArea = collection_area;

		ResetGame(numb_unique_items , puzzle_dimension);
	}

	public float getRatio()
	{
		return mSizeRatio;
	}

	public void ResetGame(int numb_unique_items, int puzzle_dimension)
	{
		mPuzzleEnabled = false;

		//-- Clear Existing.
		if(PuzzleCollection != null)
		{
			// Uses the old item count and dimension, which are overwritten only after this
			// cleanup.
			for(int i_item = 0 ; i_item < mPuzzleItems; i_item++)
			{
				if(PuzzleCollection[i_item] != null)
				{
					PuzzleCollection[i_item].DestroySelf();
					PuzzleCollection[i_item] = null;
				}
			}
		}

		if(PuzzleGrid != null)
		{
			for(int i_col = 0 ; i_col < mPuzzleDimension; i_col++)
			{
				for(int i_row = 0 ; i_row < mPuzzleDimension; i_row++)
				{
					if(PuzzleGrid[i_col, i_row] != null)
					{
						PuzzleGrid[i_col, i_row].DestroySelf();
						PuzzleGrid[i_col, i_row] = null;
					}
				}
			}
		}

		//-- Set up prame
		mPuzzleItems = numb_unique_items;
		PuzzleCollection = new PuzzlePieceCollect[mPuzzleItems];

		mPuzzleDimension = puzzle_dimension;
		// The extra row on top holds newly spawned pieces before they slide into the board.
		PuzzleGrid = new PuzzlePiece[mPuzzleDimension, mPuzzleDimension + 1];

		// Example with dimension 7: ratio 9/7 ≈ 1.29, spacing (int)38.57 = 38, offset 38 × 3 =
		// 114, so indices 0 to 6 map to -114 to 114.
		mSizeRatio = (float)DEFAULT_DIMENSION / puzzle_dimension;	//-- 9 adjust to.
		mPuzzleSpacing = (int) (mSizeRatio * DEFAULT_SPACING);
		PUZZLE_SPACING = mPuzzleSpacing;
		PUZZEL_OFFSET = mPuzzleSpacing * (( mPuzzleDimension - 1)/2.0f);

		CreateCollection();

		FillPuzzle();

		mPuzzleEnabled = true;
	}

	public bool FillPuzzle()
	{
		bool isEmpty = false;

		for(int i_col = 0; i_col < mPuzzleDimension; i_col++)
		{
			if(CheckColumn(i_col))
			{
				isEmpty = true;
			}
		}
		
		return isEmpty;
	}

	private void CreateCollection()
	{
		MakeSeedAry(mPuzzlePrefabs.Length);

		//-- Create the Collection.
		for(int i = 0; i < mPuzzleItems; i++)
		{
			float pos_x = 0.0f;
			float pos_y = 0.0f;
			// Fewer than 4 tags stack in one centred column, e.g. 3 tags at y -60, 0, 60.
			// Otherwise tags sit in two columns at x -20 and 20, e.g. 6 tags in rows at y -60, 0,
			// 60.
			if(mPuzzleItems < 4)
			{
				pos_x = 0.0f;
				pos_y = i * COLLECTION_SPACING_Y - ((mPuzzleItems - 1)/2.0f) * COLLECTION_SPACING_Y;
			}
			//-- KLUDGE special cases to make it look good.
			else if ( mPuzzleItems == 5 && i == 4)
			{
				pos_x = 0.0f;
				pos_y = (i/2) * COLLECTION_SPACING_Y - (Mathf.CeilToInt(mPuzzleItems/2.0f - 1.0f)/2.0f) * COLLECTION_SPACING_Y;
			}
			else
			{
				pos_x = (i % 2) * COLLECTION_SPACING_X - COLLECTION_SPACING_X/2;
				pos_y = (i/2) * COLLECTION_SPACING_Y - (Mathf.CeilToInt(mPuzzleItems/2.0f - 1.0f)/2.0f) * COLLECTION_SPACING_Y;
			}
			// Drawing from the seed list without replacement gives each tag a different prefab, so
			// the item count must not exceed the prefab count.
			int items_ref = PopSeedAryRand();
			PuzzleCollection[i] = (PuzzlePieceCollect) Object.Instantiate(mPuzzleTagPrefab);
			PuzzleCollection[i].transform.parent = mCollectionArea.transform;
			PuzzleCollection[i].SetupItem(
			                              mPuzzlePrefabs[items_ref], 
			                              items_ref,
			                              new Vector3(pos_x, pos_y, 0));
		}
	}

	private void GeneratePuzzlePiece(int col_number)
	{
		//-- Generate query.
		float pos_x = PuzzleHelper.GetPosX(col_number);
		float pos_y = PuzzleHelper.GetPosY(mPuzzleDimension);

		// Picking a random tag and using its icon index limits the board to the kinds shown in the
		// collection.
		int item_number = Random.Range(0, PuzzleCollection.Length);
		int item_index = PuzzleCollection[item_number].GetIconIndex();
		PuzzlePiece puzzle = mPuzzlePrefabs[item_index];		

		PuzzlePiece new_piece = (PuzzlePiece) Object.Instantiate(puzzle);
		new_piece.transform.parent = mPuzzleArea.transform;
		new_piece.SetupItem(mGameManager, col_number, mPuzzleDimension, puzzle.name, 
		                    mSizeRatio, 
		                    new Vector3(pos_x, pos_y, 0));

		PuzzleGrid[col_number, mPuzzleDimension] = new_piece;
	}

	private bool CheckColumn(int col_index, int start_row)
	{
		bool isEmpty = false;
		int empty_row_index = 0;
		// Scans upward from row 0 for the first empty cell below the spawn row.
		while (empty_row_index < mPuzzleDimension && !isEmpty)
		{
			if(PuzzleGrid[col_index, empty_row_index] == null)
			{
				isEmpty = true;
			}
			else
			{
				empty_row_index++;
			}
		}

		if(isEmpty)
		{
			// Each pass closes a gap by one row. On an empty column it runs once per row, and the
			// first piece spawned ends at row 0.
			DropColumn(col_index, empty_row_index);

			//-- Do recursive wheather there is any more nodes availiable.
			CheckColumn(col_index, empty_row_index);
		}

		return isEmpty;
	}

	private bool CheckColumn(int col_index)
	{
		return CheckColumn(col_index, 0);
	}

	/// <summary>
	/// Example with dimension 7 and a gap at row 2: rows 3 to 7 shift into rows 2 to 6, each moving
	/// down 38 units, and the piece spawned in row 7 ends in row 6.
	/// </summary>
	private void DropColumn(int col_index, int gap_row_index)
	{
		//-- Create a new piece on top.
		GeneratePuzzlePiece(col_index);

		//-- Fill the Gap in column.
		for(int i_row = gap_row_index ; i_row < mPuzzleDimension; i_row++)
		{
			//-- Move item down a block.
			PuzzleGrid[col_index, i_row] = PuzzleGrid[col_index, i_row + 1];

			//-- This condition exists because oncomplete of the next block.
			if(PuzzleGrid[col_index, i_row] != null)
			{
				Vector3 new_pos = PuzzleGrid[col_index, i_row].DropDown(mPuzzleSpacing);
				if(!mPuzzleEnabled)
				{
					PuzzleGrid[col_index, i_row].transform.localPosition = new_pos;
				}
				else
				{
				// Animated drops call MoveComplete when they land, which passes the piece to
				// GameManager.EndMovement, so falling pieces can set off new matches.
				iTween.MoveTo(PuzzleGrid[col_index, i_row].gameObject, iTween.Hash("position", 
				                                                                   new_pos, 
				                                                                   "time", 1.0f, "islocal", true, "oncomplete", "MoveComplete"));
				}
			}
		}
	}

	private void MakeSeedAry(int sample_size)
	{
		SeedArray = new List<int>();
		for(int i = 0; i < sample_size; i++)
		{
			SeedArray.Add(i);
		}
	}

	private int PopSeedAryRand()
	{
		int rand_id = Random.Range(0 , SeedArray.Count);
		int seed_id = SeedArray[rand_id];
		SeedArray.Remove(seed_id);

		return seed_id;
	}
}
