using System.Collections.Generic;
using UnityEngine;

namespace RWG2.MathUtils
{
    public class BezierCurve
    {
        #region Properties

        /// <summary>
        /// array containing the factorial results for the fist 33 possible values. Value at index 30 equals factotial of 30 and so on
        /// </summary>
        private double[] FactorialLookup;

        #endregion

        #region Constructor

        /// <summary>
        /// Initiates a new instance of BezierCurve, calculates the first 33 factorial values.
        /// </summary>
        public BezierCurve()
        {
            BuildFactorialLookup();
        }
        #endregion


        #region Methods

        #region Internal Implementation

        /// <summary>
        /// get the factorial
        /// </summary>
        /// <param name="n">n</param>
        /// <returns>factotial of n</returns>
        private double Factorial(int n)
        {

            if (n < 0)
            { throw new System.Exception(A.IT.CC(200430)); }           

            if (n > 32)
            {  throw new System.Exception(A.IT.CC(200463));            }

            return FactorialLookup[n];


        }

        private void BuildFactorialLookup()
        {
            double[] values = new double[33];
            values[0] = 1;      values[1] = 1;        values[2] = 2;               values[3] = 6;           values[4] = 24;            values[5] = 120;         values[6] = 720;
            values[7] = 5040;   values[8] = 40320;   values[9] = 362880;           values[10] = 3628800;    values[11] = 39916800;     values[12] = 479001600;  values[13] = 6227020800;
            values[14] = 87178291200;               values[15] = 1307674368000;    values[16] = 20922789888000;                         values[17] = 355687428096000;
            values[18] = 6402373705728000;          values[19] = 121645100408832000;                           values[20] = 2432902008176640000;
            values[21] = 51090942171709440000D;      values[22] = 1124000727777607680000D;                     values[23] = 25852016738884976640000D;
            values[24] = 620448401733239439360000D;  values[25] = 15511210043330985984000000D;                 values[26] = 403291461126605635584000000D;
            values[27] = 10888869450418352160768000000D;                        values[28] = 304888344611713860501504000000D;
            values[29] = 8841761993739701954543616000000D;                       values[30] = 265252859812191058636308480000000D;
            values[31] = 8222838654177922817725562880000000D;                    values[32] = 263130836933693530167218012160000000D;
            FactorialLookup = values;
        }


        private double Binomial(int a, int b)
        {

            double returnVal;
            double aFactorial = Factorial(a);
            double bFactorial = Factorial(b);
            double abDifferenceFactorial = Factorial(a - b);

          
            returnVal = aFactorial / (bFactorial * abDifferenceFactorial);

            return returnVal;
        }

        private double BezierBlend(int iNumOfPoints, int iK, double u)
        {

            double returnVal;

            double uExp;
            if (u == 0.0D && iK == 0)
            {
                uExp = 1;
            }
            else
            {
                uExp = System.Math.Pow(u, iK);
            }

            double u_uk;
            if (iNumOfPoints == iK && u == 1.0D)
            {
                u_uk = 1;
            }
            else
            {
                u_uk = System.Math.Pow((1 - u), iNumOfPoints - iK);
            }

            returnVal = Binomial(iNumOfPoints, iK) * uExp * u_uk;

            return returnVal;
        }


        #endregion


        #region Exposed functions

        /// <summary>
        /// Returns a ordered list of Vector2 representing the calculated bezier curve between the bezierPoints given using the Bernstein basis function
        /// </summary>
        /// <param name="bezierPoints">Input specified bezier points</param>
        /// <param name="numOfPointsToCalculate">Total number of calculated points</param>
		/// <param name="calculatedPoints">List of calculated points</param>
        public void BezierVector2D(Vector2[] bezierPoints, int numOfPointsToCalculate, out List<Vector2> calculatedPoints)
        {

			calculatedPoints = new List<Vector2>();

            double current = 0;
            // U = 0 is equal to the first point of the bezierPoints and U = 1 is equal to the last point
            double increment = 1.0D / (numOfPointsToCalculate - 1);
            int numOfPointsToCalculateMinus1 = bezierPoints.Length - 1;
            for (int k = 0; k != numOfPointsToCalculate; k++)
            {

                if (1.0D - current < 0.000005D)
                {
                    current = 1.0D;
                }
                UnityEngine.Vector2 final = new Vector2(0,0);
                for (int i = 0; i < bezierPoints.Length; i++)
                {
                    double bezierBlend = BezierBlend(numOfPointsToCalculateMinus1, i, current);
                    final.x += (float) bezierBlend * bezierPoints[i].x;

                    final.y += (float) bezierBlend * bezierPoints[i].y;
                }

				calculatedPoints.Add(final);
                current += increment;
            }
       
        }


		/// <summary>
		/// Returns a ordered list of Vector3 representing the calculated bezier curve between the bezierPoints given using the Bernstein basis function
		/// </summary>
		/// <param name="bezierPoints">Input specified bezier points</param>
		/// <param name="numOfPointsToCalculate">Total number of calculated points</param>
		/// <param name="calculatedPoints">List of calculated points</param>
		public void BezierVector3D(Vector3[] bezierPoints, int numOfPointsToCalculate, out List<Vector3> calculatedPoints)
		{
			
			calculatedPoints = new List<Vector3> ();

			double current = 0;
			// U = 0 is equal to the first point of the bezierPoints and U = 1 is equal to the last point
			double increment = 1.0D / (numOfPointsToCalculate - 1);
			int numOfPointsToCalculateMinus1 = bezierPoints.Length - 1;
			for (int k = 0; k != numOfPointsToCalculate; k++)
			{

				if (1.0D - current < 0.000005D)
				{
					current = 1.0D;
				}
				UnityEngine.Vector3 final = new Vector3 (0, 0, 0);
				for (int i = 0; i < bezierPoints.Length; i++)
				{
					double bezierBlend = BezierBlend(numOfPointsToCalculateMinus1, i, current);
					final.x += (float) bezierBlend * bezierPoints[i].x;

					final.y += (float) bezierBlend * bezierPoints[i].y;

					final.z += (float) bezierBlend * bezierPoints[i].z;
				}

				calculatedPoints.Add(final);
				current += increment;
			}

		}

        /// <summary>
        /// Calculates points on a bezier curve
        /// </summary>
        /// <param name="b">Input positions</param>
        /// <param name="cpts">Total number of points to be calculated on bezier curve</param>
        /// <param name="p">ordered list of x and y cordinates of points on the curve</param>
        public void Bezier2D(double[] b, int cpts, double[] p)
        {
            int npts = b.Length / 2;
            int icount;
            double u, increment;
            icount = 0;
            u = 0.0;
            increment = 1.0 / (cpts - 1);
            for (int i1 = 0; i1 != cpts; i1++)
            { 
		    	if (1.0 - u < 0.000005)
                {
                    u = 1.0;
                }

                int jcount = 0;
                if (icount >= p.Length)
                {
                    Log.Out(icount + A.IT.CC(200504));
                }
                p[icount] = 0;
                p[icount + 1] = 0;
                for (int k1 = 0; k1 != npts; k1++)
                {
                    double basis = BezierBlend(npts - 1, k1, u);
                    p[icount] += basis * b[jcount];
                    p[icount + 1] += basis * b[jcount + 1];
                    jcount += 2;
                }

                icount += 2;
                u += increment;
            }
        }
        #endregion

        #endregion

    }
}
