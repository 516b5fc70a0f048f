/*
 * A damage number popup: SetText fills its label, and remove destroys it one second after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Animator animator;
    public Text damageText;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(remove());
    }

    public void SetText(string text)
    {
        damageText.text = text;
    }

    IEnumerator remove()
    {
        StopCoroutine(remove());
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
