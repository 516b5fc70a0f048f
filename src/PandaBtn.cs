/*
 * Loads PandaScene when a left click or tap lands on this object's own 2D collider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PandaBtn : MonoBehaviour
{
    void Update(){
        if (Input.GetMouseButtonDown(0)){
			Vector3 v3Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 pos = new Vector2(v3Pos.x, v3Pos.y); 
			
			// A zero-length raycast returns only the collider at that point, acting as a point hit
			// test.
			RaycastHit2D hitInfo = Physics2D.Raycast(pos, Vector2.zero);
			if (hitInfo.collider != null && hitInfo.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID()){
                touch();
			}

        }
    }

    private void touch(){
        SceneManager.LoadScene("PandaScene");
    }
}
