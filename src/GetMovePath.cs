/*
 * Builds randomized point lists along Bezier curves, for animating items such as coins or diamonds
 * between two positions. The coin and diamond builders set z to zero, place one random control
 * point near the midpoint, and evaluate a quadratic curve with repeated Vector3.Lerp. The custom
 * builder takes two control points from the caller and evaluates a cubic curve. Lerp clamps t to
 * [0, 1], so samples whose t passes 1 collapse onto one endpoint and pad out the fixed-length
 * list.
 */
using System.Collections.Generic;
using UnityEngine;


public class GetMovePath
{
    public static List<Vector3> GetCoinsMovePath(Vector3 startPos, Vector3 endPos, ParticleMoveType type= ParticleMoveType.LeftUp)
    {
        Vector3 m_StartPos = new Vector3(startPos.x, startPos.y);
        Vector3 m_EndPos = new Vector3(endPos.x, endPos.y);
        // distance is half the start-to-end gap and scales how far the control point may move from
        // the midpoint.
        float distance = Vector3.Distance(m_StartPos, m_EndPos) / 2;
        float middleX = (m_StartPos.x + m_EndPos.x) / 2;
        float middleY = (m_StartPos.y + m_EndPos.y) / 2;
        float middle2X,middle2Y;
        switch (type)
        {
            case ParticleMoveType.LeftUp:
                 // LeftUp moves the control point left of the midpoint by between a quarter of
                 // distance and all of it, and raises it, so the curve bends up and to the left.
                 middle2X = middleX + Random.Range(-distance, -distance / 4);
                 middle2Y = middleY + Random.Range(distance, distance / 4);
                break;
             case ParticleMoveType.Circle:
                 // Circle keeps the control point within distance/2 of the midpoint on each axis,
                 // so the bend can go in any direction.
                 middle2X = middleX + Random.Range(-distance/2, distance/2);
                 middle2Y = middleY + Random.Range(-distance/2, distance/2);
                break;
            default:
                middle2X = middleX + Random.Range(-distance, -distance / 4);
                middle2Y = middleY + Random.Range(distance, distance / 4);
                break;
        }


        // Assigning to a Vector2 drops z; the Lerp calls widen it back with z = 0.
        Vector2 controlPos = new Vector3(middle2X, middle2Y);
        List<Vector3> pathList = new List<Vector3>();

        // length sets how many samples the curve spans. Example: with length 40, t = i/40, so
        // entries 0 to 39 trace the curve and entries 40 to 99 all equal m_EndPos. A shorter
        // length makes the item arrive in fewer steps.
        float length = Random.Range(25f, 50f);

        for (int i = 0; i < 100; i++)
        {
            // These three Lerps are de Casteljau evaluation of the quadratic Bezier start →
            // controlPos → end at t = i/length.
            Vector3 line1 = Vector3.Lerp(m_StartPos, controlPos, i / length);

            Vector3 line2 = Vector3.Lerp(controlPos, m_EndPos, i / length);

            Vector3 line3 = Vector3.Lerp(line1, line2, i / length);

            pathList.Add(line3);
        }

        // With t = 1.0 each Lerp returns pathList[i], so every entry takes its successor's value.
        // The list shifts one place toward the front, the start point drops out and the last point
        // appears twice.
        for (int i = 1; i < pathList.Count; ++i)
        {
            pathList[i - 1] = Vector3.Lerp(pathList[i - 1], pathList[i], 1.0f);
        }

        return pathList;
    }
    
    public static List<Vector3> GetDiamondsMovePath(Vector3 startPos, Vector3 endPos, ParticleMoveType type= ParticleMoveType.LeftUp)
    {
        Vector3 m_StartPos = new Vector3(startPos.x, startPos.y);
        Vector3 m_EndPos = new Vector3(endPos.x, endPos.y);
        float distance = Vector3.Distance(m_StartPos, m_EndPos) / 2;
        float middleX = (m_StartPos.x + m_EndPos.x) / 2;
        float middleY = (m_StartPos.y + m_EndPos.y) / 2;
        float middle2X,middle2Y;
        switch (type)
        {
            case ParticleMoveType.LeftUp:
                middle2X = middleX + Random.Range(-distance, -distance / 4);
                middle2Y = middleY + Random.Range(distance, distance / 4);
                break;
            case ParticleMoveType.Circle:
                middle2X = middleX + Random.Range(-distance/2, distance/2);
                middle2Y = middleY + Random.Range(-distance/2, distance/2);
                break;
            default:
                // In this builder the default case moves the control point three times as far left
                // as LeftUp does.
                middle2X = middleX + Random.Range(-3 * distance, -3 * distance / 4);
                middle2Y = middleY + Random.Range(distance, distance / 4);
                break;
        }


        Vector2 controlPos = new Vector3(middle2X, middle2Y);
        List<Vector3> pathList = new List<Vector3>();

        float length = Random.Range(25f, 50f);
        // Counting i down from 100, with the Lerp arguments reversed, still gives a list running
        // from start to end. Example: with length 40, entries for i = 100 to 40 all sit at
        // m_StartPos. Then 39 points move toward m_EndPos, and the last, at t = 1/40, stops just
        // short of it.
        for (int i = 100; i > 0 ; i--)
        {
            Vector3 line1 = Vector3.Lerp(controlPos, m_StartPos, i / length);

            Vector3 line2 = Vector3.Lerp(m_EndPos, controlPos, i / length);

            Vector3 line3 = Vector3.Lerp(line2, line1, i / length);

            pathList.Add(line3);
        }
        
        return pathList;
    }



    /// <summary>
    /// Evaluates the cubic Bezier through the four points at t = i/100 and keeps z. Entry 100
    /// reaches endPoint and every later entry up to 299 repeats it, giving 300 points.
    /// </summary>
    public static List<Vector3> CustomMovePath(Vector3 startPoint, Vector3 centrePointOne, Vector3 centrePointTwo, Vector3 endPoint)
    {
        List<Vector3> pointList = new List<Vector3>();

        pointList.Add(startPoint);
        pointList.Add(centrePointOne);
        pointList.Add(centrePointTwo);
        pointList.Add(endPoint);

        List<Vector3> pathList = new List<Vector3>();

        for (int i = 0; i < 300; i++)
        {
            Vector3 line1 = Vector3.Lerp(pointList[0], pointList[1], i / 100f);

            Vector3 line2 = Vector3.Lerp(pointList[1], pointList[2], i / 100f);

            Vector3 line3 = Vector3.Lerp(pointList[2], pointList[3], i / 100f);

            Vector3 line4 = Vector3.Lerp(line1, line2, i / 100f);

            Vector3 line5 = Vector3.Lerp(line2, line3, i / 100f);

            Vector3 line6 = Vector3.Lerp(line4, line5, i / 100f);

            pathList.Add(line6);
        }

        return pathList;
    }
}
