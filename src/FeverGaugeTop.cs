/*
 * Converts a fever point total into a fraction of its maximum and animates the slider there.
 * Example: 30 of 120 gives 0.25.
 */
using UnityEngine;

public class FeverGaugeTop : MonoBehaviour
{
    public FeverGaugeSlider feverGaugeSlider;

    public void SetFeverGauge(float newPoint, float maxPoint, float duration = 0.3f)
    {
        float newValue = (float)newPoint / maxPoint;
        feverGaugeSlider.Play(newValue, duration, 0);
    }

    public bool isAnimation()
    {
        return feverGaugeSlider.isAnimation();
    }
}
