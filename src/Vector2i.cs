/// <summary>
/// An integer 2D point value type with component access, equality, hashing, addition and
/// subtraction; == and Equals both compare x and y, so equal points also get equal hash codes.
/// </summary>
public struct Vector2i
{
    private int _x;
    private int _y;

    public Vector2i(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public static Vector2i zero = new Vector2i(0, 0);

    public int x
    {
        get { return _x; }
        set { _x = value; }
    }

    public int y
    {
        get { return _y; }
        set { _y = value; }
    }

    public void Set(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public override bool Equals(object obj)
    {
        // Only boxed Vector2i values can match; any other type, and null, gives false.
        if (!(obj is Vector2i))
            return false;
        Vector2i other = (Vector2i) obj;
        return other.x == _x && other.y == _y;
    }

    public override int GetHashCode()
    {
        // In the default unchecked context large coordinates wrap instead of throwing; (1, 2)
        // hashes to 8976890 + 1962262 = 10939152.
        return _x * 8976890 + _y * 981131;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", _x, _y);
    }

    public static bool operator ==(Vector2i one, Vector2i other)
    {
        return one.x == other.x && one.y == other.y;
    }

    public static bool operator !=(Vector2i one, Vector2i other)
    {
        return !(one == other);
    }

    public static Vector2i operator +(Vector2i one, Vector2i other)
    {
        return new Vector2i(one.x + other.x, one.y + other.y);
    }

    public static Vector2i operator -(Vector2i one, Vector2i other)
    {
        return new Vector2i(one.x - other.x, one.y - other.y);
    }
}
