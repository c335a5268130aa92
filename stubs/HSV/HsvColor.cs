// Stands in for the HSV colour picker's HsvColor: hue in degrees (0 to 360), saturation and value from 0 to 1.
public struct HsvColor
{
	public double H;
	public double S;
	public double V;

	public HsvColor(double _h, double _s, double _v)
	{
		H = _h;
		S = _s;
		V = _v;
	}
}
