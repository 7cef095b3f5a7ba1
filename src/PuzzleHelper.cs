/*
 * Static grid rules: adjacency, run lengths by piece name, clearing runs, and index-to-position
 * math. HasConnection predicts a swap by measuring each piece's run as if it sat in the other's
 * cell. Calls without a target measure in place. Grids are indexed [column, row], and vertical
 * checks leave out the top row of the second dimension.
 */
using UnityEngine;

public class PuzzleHelper
{
	public enum PuzzleDirection
	{
		Vertical,
		Horizontal
	}

	public PuzzleHelper()
	{}

	/// <summary>
	/// Only orthogonal neighbours count; diagonals and null pieces give false.
	/// </summary>
	public static bool IsAdjacentBlock(PuzzlePiece old_block, PuzzlePiece new_block)
	{
		bool result = false;
		if(old_block == null || new_block == null)
		{
			return result;
		}

		if(new_block.IndexCol == old_block.IndexCol) 
		{
			if(new_block.IndexRow == old_block.IndexRow - 1 ||
			   new_block.IndexRow == old_block.IndexRow + 1)
			{
				result = true;
			}
		}

		if(new_block.IndexRow == old_block.IndexRow)
		{
			if(new_block.IndexCol == old_block.IndexCol - 1 ||
			   new_block.IndexCol == old_block.IndexCol + 1)
			{
				result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// Example row: Y Y X Y, with old X in column 2 and new Y in column 3. Measuring Y at column 2
	/// counts columns 1 and 0, then meets its own cell, reads X there and stops, giving 3.
	/// </summary>
	public static bool HasConnection(PuzzlePiece [,] main_grid,PuzzlePiece old_block, PuzzlePiece new_block)
	{
		bool isConnect = false;

		int v_len = ConnectionLength(main_grid, PuzzleDirection.Vertical, old_block, new_block);
		int h_len = ConnectionLength(main_grid, PuzzleDirection.Horizontal, old_block, new_block);
		int v_len2 = ConnectionLength(main_grid, PuzzleDirection.Vertical, new_block, old_block);
		int h_len2 = ConnectionLength(main_grid, PuzzleDirection.Horizontal, new_block, old_block);

		if(v_len > 2) {isConnect = true;}
		if(h_len > 2) {isConnect = true;}
		if(v_len2 > 2) {isConnect = true;}
		if(h_len2 > 2) {isConnect = true;}

		return isConnect;
	}

	public static int ConnectionLength(PuzzlePiece [,] main_grid, PuzzleDirection chk_direction, PuzzlePiece chk_block)
	{
		return ConnectionLength(main_grid, chk_direction , chk_block, null);
	}

	public static int ConnectionLength(PuzzlePiece [,] main_grid, PuzzleDirection chk_direction, PuzzlePiece chk_block, PuzzlePiece target_block)
	{ 
		// Starts at 1 to count the centre cell itself.
		int len = 1;

		int i_col = (target_block == null) ? chk_block.IndexCol : target_block.IndexCol;
		int i_row = (target_block == null) ? chk_block.IndexRow : target_block.IndexRow;

		switch (chk_direction)
		{
		case PuzzleDirection.Horizontal: 
			//-- Check left.
			for(int i_left = i_col ; i_left > 0 ; i_left--)
			{
				// When the neighbour is chk_block's own cell, the piece at the centre is read
				// instead, simulating the swap. The loop bounds keep every neighbour index inside
				// the grid.
				PuzzlePiece li_block = (main_grid[i_left - 1, i_row] != chk_block) ? 
					main_grid[i_left - 1, i_row]
				: main_grid[i_col, i_row] ;
				if(li_block.name == chk_block.name)	{	len++;	}
				else	{	break;	}
			}
			
			//-- Check right.
			for(int i_right = i_col ; i_right < main_grid.GetLength(0) - 1; i_right++)
			{
				PuzzlePiece ri_block = (main_grid[i_right + 1, i_row] != chk_block) ? 
					main_grid[i_right + 1, i_row]
				: main_grid[i_col, i_row] ;
				if(ri_block.name == chk_block.name)	{	len++;	}
				else	{	break;	}
			}
			break;
		case PuzzleDirection.Vertical:
			//-- Check above.
			for(int i_above = i_row ; i_above > 0 ; i_above--)
			{
				PuzzlePiece ui_block = (main_grid[i_col, i_above - 1] != chk_block) ? 
					main_grid[i_col, i_above - 1]
				: main_grid[i_col, i_row] ;
				if(ui_block.name == chk_block.name)	{	len++;	}
				else	{	break;	}
			}
			
			//-- Check below.
			for(int i_below = i_row ; i_below < main_grid.GetLength(1) - 2; i_below++)
			{
				// The loop bound GetLength(1) - 2 keeps i_below + 1 at or below the last board
				// row, so the spawn row is never counted.
				PuzzlePiece di_block = (main_grid[i_col, i_below + 1] != chk_block) ? 
					main_grid[i_col, i_below + 1]
				: main_grid[i_col, i_row] ;
				if(di_block.name == chk_block.name)	{	len++;	}
				else	{	break;	}
			}
			break;
		}

		return len;
	}

	/// <summary>
	/// Walks the same bounds as ConnectionLength, flagging same-named neighbours until the first
	/// mismatch, then flags the centre. The return value counts only the flagged neighbours.
	/// </summary>
	public static int ConnectionClear(PuzzlePiece [,] main_grid, PuzzleDirection chk_direction, PuzzlePiece chk_block)
	{
		int len = 0;

		int i_col = chk_block.IndexCol;
		int i_row = chk_block.IndexRow;

		switch (chk_direction)
		{
		case PuzzleDirection.Horizontal: 
			//-- Check left.
			for(int i_left = i_col ; i_left > 0 ; i_left--)
			{
				if(!ClearItem(main_grid, chk_block, i_left - 1, i_row))
				{
					break;
				}
				else
				{
					len++;
				}
			}
			
			//-- Check right.
			for(int i_right = i_col ; i_right < main_grid.GetLength(0) - 1; i_right++)
			{
				if(!ClearItem(main_grid, chk_block, i_right + 1, i_row))
				{
					break;
				}
				else
				{
					len++;
				}
			}
			break;
		case PuzzleDirection.Vertical:
			//-- Check above.
			for(int i_above = i_row ; i_above > 0 ; i_above--)
			{
				if(!ClearItem(main_grid, chk_block, i_col, i_above - 1))
				{
					break;
				}
				else
				{
					len++;
				}
			}
			
			//-- Check below.
			for(int i_below = i_row ; i_below < main_grid.GetLength(1) - 2; i_below++)
			{
				if(!ClearItem(main_grid, chk_block, i_col, i_below + 1))
				{
					break;
				}
				else
				{
					len++;
				}
			}
			break;
		}

		ClearItem(main_grid, chk_block, i_col, i_row);

		return len;
	}

	/// <summary>
	/// Pieces are only flagged here; they stay in the grid until their own fade destroys them.
	/// </summary>
	private static bool ClearItem(PuzzlePiece [,] main_grid, PuzzlePiece chk_block, int i_col, int i_row)
	{
		PuzzlePiece li_block = main_grid[i_col, i_row];
		if(li_block.name == chk_block.name)	
		{
			li_block.SetDestroy();
			return true;
		}
		else	
		{	
			return false;	
		}
	}

	/// <summary>
	/// Centres the board on its parent: with spacing 38 and offset 114, index 0 gives -114 and
	/// index 6 gives 114.
	/// </summary>
	public static float GetPosX(int x_index)
	{
		return x_index * PuzzleCreator.PUZZLE_SPACING - PuzzleCreator.PUZZEL_OFFSET;
	}
	public static float GetPosY(int y_index)
	{
		return y_index * PuzzleCreator.PUZZLE_SPACING - PuzzleCreator.PUZZEL_OFFSET;
	}

	/// <summary>
	/// Example: level 5 gives 1000, and level 6 gives 17000.
	/// </summary>
	public static int CalcScore(int level)
	{
		return (level - 5) * 16000 + 1000;
	}
}
