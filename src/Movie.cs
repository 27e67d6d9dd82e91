/*
 * A movie handle whose onFinish runs when the movie ends.
 */
using System;

public class Movie
{
	public Action onFinish;
}
