/*
 * A mutable pair of integer coordinates that converts to a Vector2.
 */
using UnityEngine;

public class Point
{
    public int x, y;

    public Point() { }
    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public override string ToString()
    {
        // Formats as (x:y), for example (3:4).
        return "(" + x.ToString() + ":" + y.ToString() + ")";
    }
}
