using PelbeVik;
using UnityEngine;
using UnityEngine.UI;

public class main : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Touching the instance is enough to create the root singleton on scene start.
        _ = RootInst.Instance;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
