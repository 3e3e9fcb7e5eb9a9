/*
 * Vector helpers that ignore height and work on the ground (XZ) plane.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static float AngleXZ(this Vector3 v3)
    {
        // Heading in degrees measured from +Z toward +X: (1,0,0) gives 90, (0,0,-1) gives 180.
        return Mathf.Atan2(v3.x, v3.z) * Mathf.Rad2Deg;
    }

    public static float DistanceXZ(this Vector3 v3_1, Vector3 v3_2)
    {
        // Y is dropped, so (0,5,0) to (3,0,4) gives 5.
        return new Vector3(v3_2.x - v3_1.x, 0, v3_2.z - v3_1.z).magnitude;
    }

    public static Vector3 ZeroY(this Vector3 v3)
    {
        return new Vector3(v3.x, 0, v3.z);
    }
}
