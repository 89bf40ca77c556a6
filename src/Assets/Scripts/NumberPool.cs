/*
 * Hands out integer numbers, reusing returned ones last-in-first-out before counting up from zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberPool 
{
	private int mCounter;
    private List<int> mPool = new List<int>();

    public int getNumber()
    {
		int lPoolSize = mPool.Count;
		if (lPoolSize > 0)
		{
			int lLastNumberIndex = lPoolSize - 1;
			int lNumber = mPool[lLastNumberIndex];
			mPool.RemoveAt(lLastNumberIndex);
			
			return lNumber;
		}
		else
        {
            if(mCounter == int.MaxValue)
            {
                // With the pool empty and the counter at int.MaxValue, -1 is returned instead of a
                // number.
                return -1;
            }

            return mCounter++;
        }
    }
	
    public void returnNumber(int number)
    {
        mPool.Add(number);
    }
}
