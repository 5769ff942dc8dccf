/*
 * Smooth paths: a Catmull-Rom curve through every given point, the end points doubled so the curve
 * starts and ends on them.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PathGenerator
{
    /// <summary>
    /// segments points on each span between two given points, then the last point: 3 points and
    /// 20 segments give 41 points.
    /// </summary>
    public static List<Vector3> GetSmoothPoints(Vector3[] points, int segments)
    {
        var result = new List<Vector3>();
        int last = points.Length - 1;
        for (int i = 0; i < last; i++)
        {
            Vector3 p0 = points[Mathf.Max(i - 1, 0)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[Mathf.Min(i + 2, last)];
            for (int j = 0; j < segments; j++)
            {
                float t = j / (float)segments;
                Vector3 a = p1 * 2f;
                Vector3 b = p2 - p0;
                Vector3 c = p0 * 2f - p1 * 5f + p2 * 4f - p3;
                Vector3 d = p1 * 3f - p0 - p2 * 3f + p3;
                result.Add((a + b * t + c * (t * t) + d * (t * t * t)) * 0.5f);
            }
        }
        result.Add(points[last]);
        return result;
    }
}
