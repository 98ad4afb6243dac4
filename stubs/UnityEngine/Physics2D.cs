// Stand-in for the Unity engine: Physics2D point casts against BoxCollider2D.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset = Vector2.zero;

		internal bool ContainsPoint(Vector2 point)
		{
			Vector3 position = transform.position;
			Vector3 scale = transform.lossyScale;
			float centreX = position.x + offset.x * scale.x;
			float centreY = position.y + offset.y * scale.y;
			float halfWidth = Mathf.Abs(size.x * scale.x) / 2f;
			float halfHeight = Mathf.Abs(size.y * scale.y) / 2f;
			return Mathf.Abs(point.x - centreX) <= halfWidth && Mathf.Abs(point.y - centreY) <= halfHeight;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		// Only point casts (direction zero) are used: the enabled collider under the point that is
		// nearest the camera, i.e. with the smallest world z.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.MaxValue;
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (!box.enabled || !box.ContainsPoint(origin))
				{
					continue;
				}
				float z = box.transform.position.z;
				if (hit.collider == null || z < bestZ)
				{
					hit.collider = box;
					bestZ = z;
				}
			}
			return hit;
		}
	}
}
