using UnityEngine;

/// <summary>
/// Axis-aligned box on a plane, given by its center and full size; the edges count as inside.
/// </summary>
struct Bounds2
{
	private Vector2 center;
	private Vector2 size;

	public Bounds2(Vector2 center, Vector2 size)
	{
		this.center = center;
		this.size = size;
	}

	public bool Contains(Vector2 point)
	{
		return Mathf.Abs(point.x - center.x) <= size.x * 0.5f
			&& Mathf.Abs(point.y - center.y) <= size.y * 0.5f;
	}
}
