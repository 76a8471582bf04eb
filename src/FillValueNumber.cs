using UnityEngine.UI;
using UnityEngine;

public class FillValueNumber : MonoBehaviour
{
    public Image TargetImage;

    // Update is called once per frame
    void Update()
    {
        // Shows fillAmount as a whole percentage; for example, 0.456 becomes "46".
        float val = TargetImage.fillAmount * 100f;
        // Looks up Text every frame and expects one to be on this same object.
        gameObject.GetComponent<Text>().text = val.ToString("F0");
    }
}
