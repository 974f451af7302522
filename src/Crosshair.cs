/*
 * Moves four crosshair arms out to radius times maxRadius, and does the work only when the radius
 * changes.
 */
using System;
using UnityEngine;

public class Crosshair : MonoBehaviour 
{
	[Range(0,1f)]
    public float radius;
    public RectTransform left, right, top, bottom;
    public float maxRadius = 200;
    /// <summary>
    /// Starting at -1, outside the 0 to 1 range, makes the first Update always apply.
    /// </summary>
    float prevRadius = -1;

    void Update()
    {
        SetRadius(radius);
    }

    public void SetRadius(float rad)
    {
        if (prevRadius == rad)
            return;

        prevRadius = rad;
        
        // With radius 0.5 and maxRadius 200, each arm sits 100 units from the center.
        top.anchoredPosition = new Vector2(0, maxRadius*rad);
        right.anchoredPosition = new Vector2(maxRadius*rad, 0);
        bottom.anchoredPosition = new Vector2(0, -maxRadius*rad);
        left.anchoredPosition = new Vector2(-maxRadius*rad, 0);
    }
}
