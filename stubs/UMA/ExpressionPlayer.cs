// Stands in for UMA's ExpressionPlayer (UMA.PoseTools): one value from -1 to 1 per face and head pose, in the order of PoseNames.
using UnityEngine;

namespace UMA.PoseTools
{
	public class ExpressionPlayer : MonoBehaviour
	{
		public static readonly string[] PoseNames = new string[]
		{
			"neckUp_Down", "neckLeft_Right", "neckTiltLeft_Right",
			"headUp_Down", "headLeft_Right", "headTiltLeft_Right",
			"jawOpen_Close", "jawForward_Back", "jawLeft_Right",
			"mouthLeft_Right", "mouthUp_Down", "mouthNarrow_Pucker",
			"tongueOut", "tongueCurl", "tongueUp_Down", "tongueLeft_Right", "tongueWide_Narrow",
			"leftMouthSmile_Frown", "rightMouthSmile_Frown",
			"leftLowerLipUp_Down", "rightLowerLipUp_Down", "leftUpperLipUp_Down", "rightUpperLipUp_Down",
			"leftCheekPuff_Squint", "rightCheekPuff_Squint", "noseSneer",
			"leftEyeOpen_Close", "rightEyeOpen_Close", "leftEyeUp_Down", "rightEyeUp_Down",
			"leftEyeIn_Out", "rightEyeIn_Out",
			"browsIn", "leftBrowUp_Down", "rightBrowUp_Down", "midBrowUp_Down",
		};

		float[] values = new float[PoseNames.Length];

		/// <summary>
		/// A copy of the pose values; setting copies them in.
		/// </summary>
		public float[] Values
		{
			get { return (float[])values.Clone(); }
			set
			{
				for (int i = 0; i < values.Length && i < value.Length; i++)
				{
					values[i] = value[i];
				}
			}
		}

		/// <summary>
		/// Puts every pose back to neutral (0).
		/// </summary>
		public void Reset()
		{
			values = new float[PoseNames.Length];
		}
	}
}
