using UnityEngine;

public class Position : MonoBehaviour
{
    public Vector2 position;
    public int motion;

    /// <summary>
    /// Created with new in QuestItem to record a spot and a motion index.
    /// </summary>
    public Position(Vector2 _position, int _motion){
        position = _position;
        motion = _motion;
    }
}
