/*
 * Holds a name, an integer type and x and y coordinates kept as strings; the two-argument
 * constructor leaves name null and type 0.
 */
using UnityEngine;

public class PStruct
{
    public string name;
    public int type;
    public string x;
    public string y;

    public PStruct(string x, string y) {
        this.x = x;
        this.y = y;
    }
    public PStruct(string name, int type, string x, string y)
    {
        this.name = name;
        this.type = type;
        this.x = x;
        this.y = y;
    }
}
