using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class LineHelper
{
    [SerializeField]
    public Transform From;
    [SerializeField]
    public Transform To;

    public Vector3 Normal = Vector3.zero;
	/// <summary>
	/// Returns the point of the segment nearest circ_pos, clamped to the segment; a point before
	/// From or past To maps to that endpoint.
	/// </summary>
	public Vector3 closest(Vector3 circ_pos)
	{
		//Get vector between point and line's start and endpoint
		Vector3 lineDir = To.position - From.position;
		Vector3 relPos = circ_pos - From.position;
		
		//Get dot product of two calculated vector
		//This lets us know how far along the vector the prjection of the point occured.
		float dot = Vector3.Dot(relPos, lineDir.normalized);
		
		//As this uses a ray-line intersection for clamped distance, anything outside 0 and line magnitude is not on the line.
		if (dot <= 0)
			return From.position;
		else if (dot >= lineDir.magnitude)
			return To.position;
		
		// Projection length along the unit direction; e.g. From (0,0,0), To (4,0,0), point (1,0,3)
		// gives dot 1 and closest point (1,0,0).
		Vector3 dotVal = lineDir.normalized * dot;
		Vector3 closestPoint = dotVal + From.position;

		return closestPoint;
	}

    /// <summary>
    /// Signed distance from the puck to the wall; 100 means out of reach when the projection falls
    /// off the segment and neither endpoint is within the puck radius.
    /// </summary>
    public float minimum_distance(Player puck)
    {
        Vector3 point = puck.transform.position;

        float lineMag = Vector3.Distance(From.position, To.position);
        if (lineMag == 0)
            return Vector3.Distance(point, From.position);

        // u is the projection as a fraction of the segment, 0 at From and 1 at To; e.g. a point
        // over the midpoint gives 0.5.
        float u = Vector3.Dot(point - From.position, To.position - From.position) / Mathf.Pow(lineMag, 2);
        if (u <= 1 && u >= 0)
            return distanceFrom(point);
        else if (Vector3.Distance(point, From.position) <= puck.Radius)
            return Mathf.Sign(distanceFrom(point)) * Vector3.Distance(point, From.position);
        else if (Vector3.Distance(point, To.position) <= puck.Radius)
            return Mathf.Sign(distanceFrom(point)) * Vector3.Distance(point, To.position);
        else
            return 100f;

        
    }
    /// <summary>
    /// Signed perpendicular distance in the XZ plane, ignoring Y; the sign tells which side of
    /// From→To the point lies on, and From == To divides by zero.
    /// </summary>
    public float distanceFrom(Vector3 positon)
    {
        float result;
        // 2D cross product of the segment and the offset to the point, equal to length times
        // perpendicular distance.
        result = (To.position.z - From.position.z) * (From.position.x - positon.x) - (From.position.z - positon.z) * (To.position.x - From.position.x);
        result = result / Vector3.Distance(From.position, To.position);
        return result;
    }
}
