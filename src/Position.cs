/*
 * Serializable record pairing a 2D point with an integer motion value.
 */
using UnityEngine;

[System.Serializable]
public class Position
{
    public Vector2 position;
    public int motion;

    public Position(Vector2 _position, int _motion){
        position = _position;
        motion = _motion;
    }
}
