/*
 * Serializable record that pairs a float d with integer points and float arrows.
 */
using System;

[Serializable]
public class sRanges{
	public float d;
	public int points;
	public float arrows;
}
