/*
 * Position, level and timing of one firework, sortable by level and then by index.
 */
using System;

public class FireWorkInfo : IComparable<FireWorkInfo>
{
    public float x;
    public float y;
    public int level;
    public UInt64 plyayerid;
    public int index;
    public float continueTime;

    /// <summary>
    /// Orders by level ascending, then by index. Example: a level-1 item sorts before a level-2
    /// one, and two level-2 items with index 3 and 5 compare as -1.
    /// </summary>
    public int CompareTo(FireWorkInfo other)
    {
        int comResult = 0 ;
        if(level > other.level)
        {
            comResult = 1;
        }
        else if(level < other.level)
        {
            comResult = -1;
        }
        else
        {
            comResult = index.CompareTo(other.index);
        }

        return comResult;
    }

}
