/*
 * Cycles an index through 0 to length minus one, wrapping in both directions. It converts
 * implicitly to int.
 */
using UnityEngine;

public class Iterator
{
    int length;

    int current;

    public Iterator(int len) { length = len; current = 0; }

    public static implicit operator int(Iterator v)
    {
        return v.Value;
    }

    public int Inc()
    {
        // With length 3, Inc from 2 wraps to 0, and Dec from 0 wraps to 2.
        current++;
        if (current >= length) current = 0;
        return current;
    }

    public int Dec()
    {
        current--;
        if (current < 0) current = length - 1;
        return current;
    }

    public int Value { get { return current; } }

    public int Length { get { return length; } }
}
