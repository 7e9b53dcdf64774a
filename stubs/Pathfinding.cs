// Stand-in for the A* Pathfinding library: AstarPath holds one grid of nodes in the XY plane, set in
// the scene; Scan marks a node unwalkable where a collider of the obstacle layers holds its centre.
// Seeker runs A* over that grid (eight neighbours, no cutting of blocked corners).
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public Vector3 center;
    public int width = 20;
    public int depth = 36;
    public float nodeSize = 0.5f;
    public LayerMask obstacleLayers;

    private bool[] walkable;

    private void Awake()
    {
        active = this;
        Scan();
    }

    public void Scan()
    {
        walkable = new bool[width * depth];
        List<Collider2D> colliders = Physics2D.Colliders();
        for (int i = 0; i < walkable.Length; i++)
            walkable[i] = Physics2D.OverlapPoint(Node(i), obstacleLayers, colliders) == null;
    }

    private Vector3 Node(int i)
    {
        return center + new Vector3((i % width - (width - 1) / 2f) * nodeSize, (i / width - (depth - 1) / 2f) * nodeSize, 0);
    }

    private int Nearest(Vector3 position)
    {
        int best = -1;
        for (int i = 0; i < walkable.Length; i++)
        {
            if (walkable[i] && (best < 0 || Vector2.Distance(Node(i), position) < Vector2.Distance(Node(best), position)))
                best = i;
        }
        return best;
    }

    private bool Open(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < depth && walkable[y * width + x];
    }

    /// <summary>
    /// Node positions from the walkable node nearest start to the one nearest end; empty if none.
    /// </summary>
    internal List<Vector3> FindPath(Vector3 start, Vector3 end)
    {
        List<Vector3> path = new List<Vector3>();
        int from = Nearest(start), to = Nearest(end);
        if (from < 0 || to < 0)
            return path;
        float[] cost = new float[walkable.Length];
        int[] previous = new int[walkable.Length];
        Array.Fill(cost, float.MaxValue);
        cost[from] = 0;
        PriorityQueue<int, float> open = new PriorityQueue<int, float>();
        open.Enqueue(from, 0);
        while (open.TryDequeue(out int node, out _) && node != to)
        {
            int x = node % width, y = node / width;
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if ((dx == 0 && dy == 0) || !Open(x + dx, y + dy) || !Open(x + dx, y) || !Open(x, y + dy))
                        continue;
                    int next = (y + dy) * width + x + dx;
                    float nextCost = cost[node] + (dx != 0 && dy != 0 ? 1.4142f : 1);
                    if (nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        previous[next] = node;
                        open.Enqueue(next, nextCost + Vector2.Distance(Node(next), Node(to)) / nodeSize);
                    }
                }
            }
        }
        if (cost[to] == float.MaxValue)
            return path;
        for (int node = to; node != from; node = previous[node])
            path.Insert(0, Node(node));
        path.Insert(0, Node(from));
        return path;
    }
}

namespace Pathfinding
{
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        /// <summary>
        /// Searches at once and calls back with the result.
        /// </summary>
        public void StartPath(Vector3 start, Vector3 end, Action<Path> callback)
        {
            callback(new Path { vectorPath = AstarPath.active.FindPath(start, end) });
        }
    }
}
