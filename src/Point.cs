/*
 * Singly linked node holding a Vector3 position and the next node.
 */
using UnityEngine;

internal class Point
{
    public Vector3 p;
    public Point next;
}
