// Stand-in for GoKit's spline tweens: a path of nodes read from Resources (a node a line, "x y z"),
// and Go.to moving a transform along it with the player's frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GoSpline
{
    List<Vector3> nodes;
    bool straight, closed;

    public GoSpline(string pathName, bool useStraightLines)
    {
        straight = useStraightLines;
        nodes = Resources.Load(pathName, typeof(TextAsset)).ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(line => line.Split(' ').Select(number => float.Parse(number, CultureInfo.InvariantCulture)).ToArray())
            .Select(point => new Vector3(point[0], point[1], point[2])).ToList();
    }

    /// <summary>
    /// Joins the end of the path to its start.
    /// </summary>
    public void closePath()
    {
        nodes.Add(nodes[0]);
        closed = true;
    }

    /// <summary>
    /// The point at t (0 to 1) of the way, each segment an equal share: straight, or a Catmull-Rom
    /// curve through the nodes.
    /// </summary>
    internal Vector3 GetPointOnPath(float t)
    {
        int segments = nodes.Count - 1;
        float along = Mathf.Clamp(t, 0, 1) * segments;
        int i = Math.Min((int)along, segments - 1);
        float u = along - i;
        Vector3 p1 = nodes[i], p2 = nodes[i + 1];
        if (straight) return p1 + (p2 - p1) * u;

        Vector3 p0 = i > 0 ? nodes[i - 1] : closed ? nodes[segments - 1] : p1;
        Vector3 p3 = i + 2 <= segments ? nodes[i + 2] : closed ? nodes[1] : p2;
        return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
    }
}

public class GoTweenConfig { }

public static class Go
{
    class PathTween
    {
        public Transform target;
        public GoSpline spline;
        public float duration, elapsed;
    }

    static List<PathTween> tweens = new List<PathTween>();

    /// <summary>
    /// Moves the transform along the spline over the duration, in scaled time.
    /// </summary>
    public static void to(Transform target, GoSpline spline, float duration, GoTweenConfig config)
    {
        target.position = spline.GetPointOnPath(0);
        tweens.Add(new PathTween { target = target, spline = spline, duration = duration });
    }

    internal static void Step()
    {
        foreach (var tween in tweens.ToList())
        {
            tween.elapsed += Time.deltaTime;
            tween.target.position = tween.spline.GetPointOnPath(tween.elapsed / tween.duration);
            if (tween.elapsed >= tween.duration - 0.0001f) tweens.Remove(tween);
        }
    }
}
