// A cell of a grid: x is the column, y the row.
public struct Point
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static Point operator +(Point a, Point b) => new Point(a.x + b.x, a.y + b.y);
	public static bool operator ==(Point a, Point b) => a.x == b.x && a.y == b.y;
	public static bool operator !=(Point a, Point b) => !(a == b);

	public override bool Equals(object other) => other is Point p && this == p;
	public override int GetHashCode() => x * 397 ^ y;
	public override string ToString() => "(" + x + "," + y + ")";
}
