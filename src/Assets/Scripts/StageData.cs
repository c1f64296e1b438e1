/*
 * Plain record of a stage's number, path count, wave list and money.
 */
using System.Collections.Generic;

public class StageData
{
	public int number;

	public int pathNum;

	public List<int> wave;

	public int userMoney;
}
