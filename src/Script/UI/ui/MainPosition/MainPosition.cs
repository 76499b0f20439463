/*
 * Plain holder pairing an integer slot number with a position vector and a rotation vector, all
 * assigned by the constructor.
 */
using UnityEngine;

public class MainPosition
{
    public int pos;
    public Vector3 position;
    public Vector3 rotation;

    public MainPosition(int pos, Vector3 position, Vector3 rotation)
    {
        this.pos = pos;
        this.position = position;
        this.rotation = rotation;
    }
}
