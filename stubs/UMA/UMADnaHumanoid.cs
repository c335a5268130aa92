// Stands in for UMA's UMADnaHumanoid: the humanoid body and face values (0.5 is average), readable by name or index.
using System.Reflection;

namespace UMA
{
	public class UMADnaHumanoid : UMADnaBase
	{
		public float height = 0.5f;
		public float headSize = 0.5f;
		public float headWidth = 0.5f;
		public float neckThickness = 0.5f;
		public float armLength = 0.5f;
		public float forearmLength = 0.5f;
		public float armWidth = 0.5f;
		public float forearmWidth = 0.5f;
		public float handsSize = 0.5f;
		public float feetSize = 0.5f;
		public float legSeparation = 0.5f;
		public float upperMuscle = 0.5f;
		public float lowerMuscle = 0.5f;
		public float upperWeight = 0.5f;
		public float lowerWeight = 0.5f;
		public float legsSize = 0.5f;
		public float belly = 0.5f;
		public float waist = 0.5f;
		public float gluteusSize = 0.5f;
		public float earsSize = 0.5f;
		public float earsPosition = 0.5f;
		public float earsRotation = 0.5f;
		public float noseSize = 0.5f;
		public float noseCurve = 0.5f;
		public float noseWidth = 0.5f;
		public float noseInclination = 0.5f;
		public float nosePosition = 0.5f;
		public float nosePronounced = 0.5f;
		public float noseFlatten = 0.5f;
		public float chinSize = 0.5f;
		public float chinPronounced = 0.5f;
		public float chinPosition = 0.5f;
		public float mandibleSize = 0.5f;
		public float jawsSize = 0.5f;
		public float jawsPosition = 0.5f;
		public float cheekSize = 0.5f;
		public float cheekPosition = 0.5f;
		public float lowCheekPronounced = 0.5f;
		public float lowCheekPosition = 0.5f;
		public float foreheadSize = 0.5f;
		public float foreheadPosition = 0.5f;
		public float lipsSize = 0.5f;
		public float mouthSize = 0.5f;
		public float eyeRotation = 0.5f;
		public float eyeSize = 0.5f;
		public float breastSize = 0.5f;

		static readonly FieldInfo[] fields;
		static readonly string[] names;
		readonly bool[] used;

		static UMADnaHumanoid()
		{
			fields = typeof(UMADnaHumanoid).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			names = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				names[i] = fields[i].Name;
			}
		}

		public UMADnaHumanoid()
		{
			used = new bool[fields.Length];
		}

		/// <summary>
		/// The value names in declaration order; index i of Values is field Names[i].
		/// </summary>
		public override string[] Names
		{
			get { return names; }
		}

		public override float[] Values
		{
			get
			{
				float[] values = new float[fields.Length];
				for (int i = 0; i < fields.Length; i++)
				{
					values[i] = (float)fields[i].GetValue(this);
				}
				return values;
			}
			set
			{
				for (int i = 0; i < fields.Length && i < value.Length; i++)
				{
					SetValue(i, value[i]);
				}
			}
		}

		public override float GetValue(int _index)
		{
			return (float)fields[_index].GetValue(this);
		}

		/// <summary>
		/// Sets a value and marks it as given (see GetUsed).
		/// </summary>
		public override void SetValue(int _index, float _value)
		{
			fields[_index].SetValue(this, _value);
			used[_index] = true;
		}

		/// <summary>
		/// Whether the value at _index was given through SetValue or Values rather than left at
		/// its default.
		/// </summary>
		public bool GetUsed(int _index)
		{
			return used[_index];
		}
	}
}
