/*
 * On each "atk" event, spawns a damage popup under canvas showing App.getInstance.damage. The
 * popup is placed one unit left of and above the enemy whose transform Enemy.Start stored.
 */
using UnityEngine;

public class FloatingTextController : MonoBehaviour
{
    public GameObject popupText;
    public GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        EventManager.StartListening("atk", atk);
    }

    private void atk()
    {
        CreateFloatingText(App.getInstance.damage + "");
    }

    private void CreateFloatingText(string text)
    {
        Debug.Log("poupText:" + popupText);
        // Unity's bool check on the object means a null or destroyed prefab skips the popup.
        if (popupText)
        {
            GameObject damagePopup = Instantiate(popupText);

            Vector2 addPosition = new Vector2(App.getInstance.enemy_transform.position.x -1 , App.getInstance.enemy_transform.position.y +1 );

            damagePopup.transform.SetParent(canvas.transform, false);
            damagePopup.transform.position = addPosition;

            FloatingText _text = damagePopup.GetComponent<FloatingText>();
            Debug.Log("_text:" + _text);
            _text.SetText(text);
        }
    }
}
