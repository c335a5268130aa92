/*
 * Wraps System.Random; RandomRange includes lo and excludes hi.
 */
using System;

public class DotNetRandom : IRandom{
	Random m_rand = new Random ();

    public DotNetRandom()
    {
		
    }

	public int RandomRange (int lo, int hi)
    {		
		return m_rand.Next(lo, hi);
	}
}
