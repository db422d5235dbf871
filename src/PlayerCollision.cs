using UnityEngine;

/// <summary>
/// The disc-on-disc impulse maths of Player, on the pitch plane (z, x).
/// </summary>
public partial class Player
{
    /// <summary>
    /// Two discs of masses m1 and m2 at (z1, x1) and (z2, x2) with velocities (vz1, vx1) and
    /// (vz2, vx2) meet; restitution 1 keeps all the energy along the line of centres, 0.6 loses
    /// some. Discs already moving apart keep their velocities.
    /// </summary>
    public void collision2Ds(float m1, float m2, float restitution, float z1, float x1, float z2, float x2,
        float vz1, float vx1, float vz2, float vx2, out Vector3 v1, out Vector3 v2)
    {
        v1 = new Vector3(vx1, 0, vz1);
        v2 = new Vector3(vx2, 0, vz2);
        float dz = z2 - z1, dx = x2 - x1;
        float distance = Mathf.Sqrt(dz * dz + dx * dx);
        if (distance == 0f)
            return;
        float nz = dz / distance, nx = dx / distance;
        float approach = (vz1 - vz2) * nz + (vx1 - vx2) * nx;
        if (approach <= 0f)
            return;
        float impulse = (1 + restitution) * approach / (1 / m1 + 1 / m2);
        v1 = new Vector3(vx1 - impulse / m1 * nx, 0, vz1 - impulse / m1 * nz);
        v2 = new Vector3(vx2 + impulse / m2 * nx, 0, vz2 + impulse / m2 * nz);
    }
}
