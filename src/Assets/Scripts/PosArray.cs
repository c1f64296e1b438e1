/*
 * Stores what occupies each cell of a 7-by-5 grid and converts between cells, screen pixels and
 * local UI coordinates. Prepare scales the grid offsets and cell sizes from a 1024x600 reference
 * to the current screen, so it must run before any screen-based conversion. The local conversions
 * use fixed reference numbers and need no preparation.
 */
using UnityEngine;

public class PosArray
{
	public enum PosType
	{
		BLANK = 0,
		STONEMAN = 1,
		FIGHTER = 2,
		RABBI = 3,
		BLACKCOAT = 4
	}

	public PosType[,] posData = new PosType[7, 5];

	private float _rateWidth;

	private float _rateHeight;

	private float OffsetX;

	private float OffSetY;

	private float GridWidth;

	private float GridHeight;

	public void Prepare()
	{
		_rateWidth = Screen.width / 1024f;
		_rateHeight = Screen.height / 600f;
		OffsetX = 132f * _rateWidth;
		OffSetY = 26f * _rateHeight;
		GridWidth = 100f * _rateWidth;
		GridHeight = 90f * _rateHeight;
	}

	public Vector2 ConverScreenToArrayPos(Vector2 _pos)
	{
		// Example on a 1024x600 screen: x = 250 gives floor((250 - 132) / 100) = 1. Points outside
		// the grid clamp to the nearest edge cell, so the result is always a valid index.
		Vector2 arrayPos = new Vector2(Mathf.Clamp(Mathf.FloorToInt((_pos.x - OffsetX) / GridWidth), 0, 6), Mathf.Clamp(Mathf.FloorToInt((_pos.y - OffSetY) / GridHeight), 0, 4));
		return arrayPos;
	}

	public Vector2 ConvertLocalPosToArrayPos(Vector2 _pos)
	{
		// Local (0, 0) gives floor(313 / 100) = 3 and floor(227 / 90) = 2, so cell (3, 2).
		Vector2 arrayPos = new Vector2(Mathf.Clamp(Mathf.FloorToInt((_pos.x + 313f) / 100f), 0, 6), Mathf.Clamp(Mathf.FloorToInt((_pos.y + 227f) / 90f), 0, 4));
		return arrayPos;
	}

	public Vector2 ConvertArrayPosToLoacalPos(Vector2 _pos)
	{
		return new Vector2(Mathf.FloorToInt(_pos.x * 100f) - 313, Mathf.FloorToInt(_pos.y * 90f) - 227);
	}

	public Vector2 ConverArrayPosToScreenPos(Vector2 _pos)
	{
		return new Vector2(Mathf.FloorToInt(_pos.x * GridWidth + OffsetX), Mathf.FloorToInt(_pos.y * GridHeight + OffSetY));
	}

	public PosType GetAreaType(Vector2 _pos, bool isScreen)
	{
		Vector2 arrayPos;
		if (isScreen)
		{
			arrayPos = ConverScreenToArrayPos(_pos);
		}
		else
		{
			arrayPos = ConvertLocalPosToArrayPos(_pos);
		}
		return posData[(int)arrayPos.x, (int)arrayPos.y];
	}

	public void SetAreaType(Vector2 _pos, PosType _type)
	{
		// Unlike the lookups, this does not clamp, so _pos must already be a cell inside the
		// 7-by-5 grid.
		posData[(int)_pos.x, (int)_pos.y] = _type;
	}

	public Rect GetPosRect(Vector2 _pos)
	{
		return new Rect(_pos.x * GridWidth + OffsetX, _pos.y * GridHeight + OffSetY, GridWidth, GridHeight);
	}

	public void ClearArray()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				posData[i, j] = PosType.BLANK;
			}
		}
	}
}
