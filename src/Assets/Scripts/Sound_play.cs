/*
 * Static helper that plays an audio clip through NGUITools.
 */
using UnityEngine;

public class SoundPlay
{
	public static void Play(AudioClip _clip)
	{
		NGUITools.PlaySound(_clip);
	}
}
