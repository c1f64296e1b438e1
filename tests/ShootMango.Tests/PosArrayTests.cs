/*
 * Tests how PosArray maps the battle board's 7 × 5 cells to screen and local positions and back.
 * Board sets the static Screen size before Prepare, so the board's size follows the screen:
 * doubling the screen moves where a point lands. Points beyond the board clamp to the edge cells.
 * The first test puts the screen back to 1024×600 at its end.
 */
using UnityEngine;
using Xunit;

// The battle board's cells: screen and local positions to cells and back, clamped at the edges
public class PosArrayTests
{
	static PosArray Board(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		PosArray board = new PosArray();
		// Prepare is called after the screen size is set, so the board takes that size.
		board.Prepare();
		return board;
	}

	[Fact]
	public void EachCellMapsToItsScreenAndLocalPositionsAndBack()
	{
		PosArray board = Board(1024, 600);
		for (int col = 0; col < 7; col++)
		{
			for (int row = 0; row < 5; row++)
			{
				Vector2 cell = new Vector2(col, row);
				Rect rect = board.GetPosRect(cell);
				// The last pixel of a cell's rectangle still maps to that cell.
				Assert.Equal(cell, board.ConverScreenToArrayPos(new Vector2(rect.x + rect.width - 1, rect.y + rect.height - 1)));
				Assert.Equal(cell, board.ConverScreenToArrayPos(board.ConverArrayPosToScreenPos(cell)));
				// A point offset by (99, 89) from a cell's local position still falls in that
				// cell.
				Assert.Equal(cell, board.ConvertLocalPosToArrayPos(board.ConvertArrayPosToLoacalPos(cell) + new Vector2(99, 89)));
			}
		}
		// At 1024×600, cell 0,0 is at screen (132, 26) and local (-313, -227).
		Assert.Equal(new Vector2(132, 26), board.ConverArrayPosToScreenPos(Vector2.zero));
		Assert.Equal(new Vector2(-313, -227), board.ConvertArrayPosToLoacalPos(Vector2.zero));
		board = Board(2048, 1200);
		// At 2048×1200 the point (1062, 590) falls in cell 3,2.
		Assert.Equal(new Vector2(3, 2), board.ConverScreenToArrayPos(new Vector2(1062, 590)));
		Screen.width = 1024;
		Screen.height = 600;
	}

	[Fact]
	public void PositionsOffTheBoardClampToTheEdgeCells()
	{
		PosArray board = Board(1024, 600);
		Assert.Equal(new Vector2(0, 0), board.ConverScreenToArrayPos(new Vector2(0, 0)));
		Assert.Equal(new Vector2(6, 4), board.ConverScreenToArrayPos(new Vector2(1023, 599)));
		Assert.Equal(new Vector2(0, 0), board.ConvertLocalPosToArrayPos(new Vector2(-512, -300)));
		Assert.Equal(new Vector2(6, 4), board.ConvertLocalPosToArrayPos(new Vector2(512, 300)));
		board.SetAreaType(new Vector2(6, 4), PosArray.PosType.FIGHTER);
		// The flag selects screen coordinates (true) or local ones (false); (1023, 599) on screen
		// and (512, 300) in local coordinates both clamp to the cell set above.
		Assert.Equal(PosArray.PosType.FIGHTER, board.GetAreaType(new Vector2(1023, 599), true));
		Assert.Equal(PosArray.PosType.FIGHTER, board.GetAreaType(new Vector2(512, 300), false));
	}
}
