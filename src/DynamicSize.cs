/*
 * Every LateUpdate resizes targetRect to cover the offset extents of the listed RectTransforms
 * plus a margin, per axis and only when that axis is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicSize : MonoBehaviour
{
    public List<RectTransform> contents;
    public RectTransform targetRect;

    public bool fitX;
    public bool fitY;

    public float marginX;
    public float marginY;

    void LateUpdate()
    {
        if (targetRect != null)
        {
            targetRect.sizeDelta = CalculateSize();
        }
    }

    Vector3 CalculateSize()
    {
        float width = 0.0f;
        // Minimums and maximums start at 0, so the bounds always include the origin: offsets
        // −10..50 with marginX 4 give width 64, and offsets 5..40 still count from 0.
        float xMin = 0.0f;
        float height = 0.0f;
        float yMin = 0.0f;

        foreach(RectTransform content in contents)
        {
            xMin = (content.offsetMin.x < xMin) ? content.offsetMin.x : xMin;
            width = (content.offsetMax.x > width) ? content.offsetMax.x : width;

            yMin = (content.offsetMin.y < yMin) ? content.offsetMin.y : yMin;
            height = (content.offsetMax.y > height) ? content.offsetMax.y : height;
        }
        // A disabled axis keeps its current size; an empty list leaves just the margin.
        float outX = fitX ? width - xMin + this.marginX : targetRect.sizeDelta.x;
        float outY = fitY ? height - yMin + this.marginY : targetRect.sizeDelta.y;
        return new Vector2(outX, outY);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        foreach (RectTransform content in contents)
        {
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);

            Gizmos.DrawLine(corners[0], corners[2]);
        }
    }
}
