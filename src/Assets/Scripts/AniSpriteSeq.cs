/*
 * Builds an ordered list of sprite names from an atlas for frame animation. It keeps only the
 * names that start with a prefix, and can append a reverse pass for ping-pong playback.
 */
using System.Collections.Generic;
using UnityEngine;

public class AniSpriteSeq
{
	public string sequencePrefix;

	public List<string> sequence = new List<string>();

	public bool isPingpong;

	public void BuildSequence(UIAtlas _mSprite, string namePrefix, bool _isPingPong)
	{
		sequence.Clear();
		sequencePrefix = namePrefix;
		isPingpong = _isPingPong;
		if (_mSprite != null)
		{
			List<UIAtlas.Sprite> list = _mSprite.spriteList;
			for (int i = 0; i < list.Count; i++)
			{
				UIAtlas.Sprite spriteData = list[i];
				// A null or empty prefix takes every sprite in the atlas.
				if (string.IsNullOrEmpty(sequencePrefix) || spriteData.name.StartsWith(sequencePrefix))
				{
					sequence.Add(spriteData.name);
				}
			}
			sequence.Sort();
		}
		if (isPingpong && sequence.Count > 2)
		{
			// Walks back from the second-to-last frame to the second, so the end frames are not
			// doubled: A,B,C,D becomes A,B,C,D,C,B.
			for (int j = sequence.Count - 2; j > 0; j--)
			{
				sequence.Add(sequence[j]);
			}
		}
	}
}
