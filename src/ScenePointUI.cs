/*
 * Turns a scene point count into a gauge fraction and a remaining count for PointUpAnim. Remaining
 * never goes below zero, and a maxPoint of 0 makes the float division give infinity or NaN.
 */
using UnityEngine;

public class ScenePointUI : MonoBehaviour 
{
    public PointUpAnim PointUpAnim;

    public void SetScenePoint(int newPoint, int maxPoint)
    {
        float to = (float)newPoint / (float)maxPoint;
        int remaining = (maxPoint - newPoint);
        if (remaining < 0)
        {
            remaining = 0;
        }

        PointUpAnim.Play(to, remaining, maxPoint);
    }
}
