/*
 * Keeps the transform's x and y position, scaled by 100 and truncated to int, and refreshes them
 * in Update only when either value changes.
 */
using UnityEngine;

public class AutoHideOutCamera : MonoBehaviour {
    public GameObject rootObj;
    private int oldX, oldY;

	// Use this for initialization
	void Start () {
        oldX = (int)(transform.position.x * 100); 
        oldY = (int)(transform.position.y * 100);  
        GetComponent<RectTransform>();
    }
    
    // Update is called once per frame
    void Update () {
        
        // An x move from 1.234 to 1.238 stays 123 and returns early, while 1.241 becomes 124 and
        // passes.
        if ((oldX == (int)(transform.position.x * 100)) && (oldY == (int)(transform.position.y * 100)))
        {
            return;
        }

        oldX = (int)(transform.position.x * 100);
        oldY = (int)(transform.position.y * 100);
        GetComponent<RectTransform>();
    }
}
