// Stand-in for the NavMesh Extension kit's PortalManager: portal pairs joining separate navmesh areas, and the path through them.
using UnityEngine;

namespace NavMeshExtension
{
    public class PortalManager : MonoBehaviour
    {
        /// <summary>Portal pairs: portals[0] is the entry of the first pair, portals[1] its exit, and so on.</summary>
        public Transform[] portals;

        /// <summary>
        /// The path as pairs of points, walked from the first of each pair to the second: {start, end}
        /// when the scene holds no PortalManager or no portal pair, else {start, entry, exit, end}
        /// through the pair lying nearest to the straight route from start to end.
        /// </summary>
        public static Vector3[] GetPath(Vector3 start, Vector3 end)
        {
            PortalManager manager = FindObjectOfType<PortalManager>();
            int best = -1;
            float bestScore = 0f;
            for (int i = 0; manager != null && manager.portals != null && i + 1 < manager.portals.Length; i += 2)
            {
                if (manager.portals[i] == null || manager.portals[i + 1] == null)
                {
                    continue;
                }
                float score = OffRoute(manager.portals[i].position, start, end) +
                    OffRoute(manager.portals[i + 1].position, start, end);
                if (best < 0 || score < bestScore)
                {
                    best = i;
                    bestScore = score;
                }
            }
            if (best < 0)
            {
                return new Vector3[] { start, end };
            }
            return new Vector3[] { start, manager.portals[best].position, manager.portals[best + 1].position, end };
        }

        /// <summary>How much longer the route gets when it passes the point (0 on the straight line).</summary>
        static float OffRoute(Vector3 point, Vector3 start, Vector3 end)
        {
            return Vector3.Distance(start, point) + Vector3.Distance(point, end) - Vector3.Distance(start, end);
        }
    }
}
