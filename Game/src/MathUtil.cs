/*
 * Tests a segment against a circle using the squared distance from a point to a line segment.
 */
using UnityEngine;

public class MathUtil
{
	public static bool IsCollidedLineAndCircle(Vector2 lineStart, Vector2 lineEnd, Vector2 centerOfCircle, float radius) {
		float distOfClosestPointInRectSegmentAndCircle = ShortestDistanceBetweenLineSegmentAndPoint (lineStart, lineEnd, centerOfCircle);
		// Compared with radius squared because the helper returns a squared distance.
		return distOfClosestPointInRectSegmentAndCircle < radius * radius;
	}

	/// <summary>
	/// When c1 &gt; 0 the point projects before lineStart, and a positive dot with point minus
	/// lineEnd means it lies past lineEnd; otherwise the perpendicular offset is used. For example,
	/// segment (0,0)-(2,0) and point (1,1) give 1.
	/// </summary>
	public static float ShortestDistanceBetweenLineSegmentAndPoint( Vector2 lineStart, Vector2 lineEnd, Vector2 point ) {
		
		Vector2 v = lineEnd - lineStart;
		Vector2 w = lineStart - point;
		
		// c1 = w . v
		float c1 = Vector2.Dot(v, w);
		if ( c1 > 0 )
			return Vector2.Dot(w, w);
		
		Vector2 wp2 = point - lineEnd;
		if (Vector2.Dot(v, wp2) > 0)
		{
			return Vector2.Dot(wp2, wp2);
		}

		Vector2 Pb = w - v * (c1 / Vector2.Dot(v, v));

		return Vector2.Dot(Pb, Pb);
	}
}
