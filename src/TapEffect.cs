/*
 * Persists across scene loads and converts each left-button press position to world space with the
 * main camera.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
