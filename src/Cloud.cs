using UnityEngine;
using System.Collections;

/// <summary>
/// Removes its own object two seconds after it starts.
/// </summary>
public class Cloud : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(callDestroy());
	}

	IEnumerator callDestroy(){
		StopCoroutine(callDestroy());
		yield return new WaitForSeconds (2f);
		Destroy(this.gameObject); //내 자신 파괴
	}
}
