/*
 * Moves a spawned reward effect toward a scene object found by name according to type (fish, food
 * or heart) at 10 units per second, and destroys the effect two seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class BalloonMove : MonoBehaviour
{

    public GameObject toObj;
    public int type;

    // Use this for initialization
    void Start()
    {
        if (type == 0)
        {
            toObj = GameObject.Find("RootFish");
        }
        else if (type == 1)
        {
            toObj = GameObject.Find("RootFood1");
        }
        else if (type == 2)
        {
            toObj = GameObject.Find("RootHeart");
        }

        StartCoroutine(callDestroy());
    }

    // Update is called once per frame
    void Update()
    {

        // MoveTowards caps each step at 10 * deltaTime, so the effect stops on the target instead
        // of overshooting it.
        transform.position = Vector2.MoveTowards(transform.position,
            new Vector2(toObj.transform.position.x, toObj.transform.position.y), 10 * Time.deltaTime);

    }
    IEnumerator callDestroy()
    {

        StopCoroutine(callDestroy());
        yield return new WaitForSeconds(2f);


        Destroy(this.gameObject);
    }
}
