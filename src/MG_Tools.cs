using System;
using UnityEngine;

public static class MG_Tools
{
	// A grid laid over a collider's bounds: row 0 at the top (world y points up), column 0 at the
	// left.
	public class Field_matrix
	{
		protected int[,] m_map;
		protected int HEIGHT;
		protected int WIDTH;

		Bounds m_bounds;

		protected int[,] map => m_map;

		public float cellWidth => m_bounds.size.x / WIDTH;

		public float cellHeight => m_bounds.size.y / HEIGHT;

		public virtual void Init(BoxCollider collider)
		{
			m_bounds = collider.bounds;
		}

		public virtual int this[int heightPos, int widthPos]
		{
			get { return m_map[heightPos, widthPos]; }
			set { m_map[heightPos, widthPos] = value; }
		}

		public int this[Point coord]
		{
			get { return this[coord.y, coord.x]; }
			set { this[coord.y, coord.x] = value; }
		}

		public bool IsInBounds(Point coord)
		{
			return coord.x >= 0 && coord.y >= 0 && coord.x < WIDTH && coord.y < HEIGHT;
		}

		// The cell under a world point.
		public Point GetCoordByCenter(Vector2 position)
		{
			return new Point((int)Math.Floor((position.x - m_bounds.min.x) / cellWidth), (int)Math.Floor((m_bounds.max.y - position.y) / cellHeight));
		}

		// The centre of a cell.
		public Vector3 GetNearestPos(Point coord)
		{
			return new Vector3(m_bounds.min.x + (coord.x + 0.5f) * cellWidth, m_bounds.max.y - (coord.y + 0.5f) * cellHeight, 0);
		}
	}
}
