using UnityEngine;
using System.Collections.Generic;
using Braravex.Extensions;

public class Direction
{
    public string name;

    public Direction(string name)
    {
        this.name = name;
    }

    public static Direction NONE = new Direction("No Direction");
    public static Direction NORTH = new Direction("North");
    public static Direction EAST = new Direction("East");
    public static Direction SOUTH = new Direction("South");
    public static Direction WEST = new Direction("West");

    public static List<Direction> all = new List<Direction>() { NONE, NORTH, SOUTH, EAST, WEST };
    public static List<Direction> allDirected = new List<Direction>() { NORTH, SOUTH, EAST, WEST };

    public static Direction GetRandom()
    {
        return GetRandom(false);
    }
    public static Direction GetRandom(bool includeNone)
    {
        if (includeNone)
        {
            return all.Random();
        }
        else
        {
            return allDirected.Random();
        }
    }

    public Direction Get90DegCW()
    {
        if (this == NORTH)
        {
            return EAST;
        }
        else if (this == EAST)
        {
            return SOUTH;
        }
        else if (this == SOUTH)
        {
            return WEST;
        }
        else if (this == WEST)
        {
            return NORTH;
        }
        else
        {
            return NONE;
        }
    }

    public Direction Get90DegCCW()
    {
        if (this == NORTH)
        {
            return WEST;
        }
        else if (this == EAST)
        {
            return NORTH;
        }
        else if (this == SOUTH)
        {
            return EAST;
        }
        else if (this == WEST)
        {
            return SOUTH;
        }
        else
        {
            return NONE;
        }
    }

    public Direction Get180Deg()
    {
        if (this == NORTH)
        {
            return SOUTH;
        }
        else if (this == EAST)
        {
            return WEST;
        }
        else if (this == SOUTH)
        {
            return NORTH;
        }
        else if (this == WEST)
        {
            return EAST;
        }
        else
        {
            return NONE;
        }
    }
}
