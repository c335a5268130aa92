/*
 * A rule of block mask rules: a 3x3x3 mask of neighbours and the output it gives. Two rules are
 * equal when their outputs and masks are.
 */
using System.Collections.Generic;

public class BlockRule<O, M>
{
	public O Output;

	public M[] Mask;

	public override bool Equals(object _obj)
	{
		BlockRule<O, M> other = _obj as BlockRule<O, M>;
		if (other == null || !EqualityComparer<O>.Default.Equals(this.Output, other.Output) || this.Mask.Length != other.Mask.Length)
		{
			return false;
		}
		for (int i = 0; i < this.Mask.Length; i++)
		{
			if (!EqualityComparer<M>.Default.Equals(this.Mask[i], other.Mask[i]))
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		return EqualityComparer<O>.Default.GetHashCode(this.Output);
	}
}
