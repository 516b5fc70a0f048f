/*
 * Serializable record of one placed animal: its ID, world position and animator motion.
 */
using UnityEngine;

[System.Serializable]
public class CatPosition {

	public int cat_id;

	public Vector2 position;
	public int motion;

	public CatPosition(int _cat_id, Vector2 _position, int _motion)
	{
		cat_id = _cat_id;
		position = _position;
		motion = _motion;
	}
}
