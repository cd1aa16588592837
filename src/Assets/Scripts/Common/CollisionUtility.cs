/*
 * Tests a rectangle against a circle by clamping the circle's centre into the rectangle, which
 * gives the nearest point, then comparing that point's distance with the radius.
 */
using UnityEngine;

namespace Common
{
	//===========================================================================
	// 衝突判定ユーティリティ
	//===========================================================================
	public static class CollisionUtility
	{
		//===========================================================================
		// 矩形と円が重なっているか調べる(nearestPositionは円の中心に最も近い矩形上の位置)
		public static bool isOverlapAtRectAndCircle( Rect rect, Vector2 circleCenter, float radius, out Vector2 nearestPosition )
		{
			// Example: rect (0,0,10,10) and centre (13,4) give nearest (10,4) at distance 3, so
			// radius 3 overlaps, since touching counts.
			nearestPosition = new Vector2(
				System.Math.Min( System.Math.Max( circleCenter.x, rect.x ), rect.x + rect.width ),
				System.Math.Min( System.Math.Max( circleCenter.y, rect.y ), rect.y + rect.height ) );
			return( Vector2.Distance( nearestPosition, circleCenter ) <= radius );
		}
	}
}
