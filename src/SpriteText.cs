using UnityEngine;
 
public class SpriteText : MonoBehaviour {
    void Start () {
        Transform parent = this.transform.parent;
 
        Renderer parentRenderer = parent.GetComponent<Renderer>();
        Renderer renderer = this.GetComponent<Renderer>();
 
        // match this sprite to your parent's sort order
        renderer.sortingLayerID = parentRenderer.sortingLayerID;
        renderer.sortingOrder = parentRenderer.sortingOrder;
 
        Transform t = parent.transform;
        TextMesh textMesh = this.GetComponent<TextMesh>();
        // do whatever customization you need with textMesh, here is some examples
        textMesh.text = string.Format("{0}, {1}", t.position.x, t.position.y);
    }
}
