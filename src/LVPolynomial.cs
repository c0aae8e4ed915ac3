using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace RaltaLia
{
	/// <summary>
	/// Represents a polynomial.
	/// </summary>
	internal class LVPolynomial
	{
		/// <summary>
		/// Represents a point in a two dimensions space.
		/// </summary>
		internal struct PolyPoint
		{
			private double x;
			private double y;

			/// <summary>
			/// Returns or sets the X coordinate.
			/// </summary>
			[ComVisible(true)]
			public double X
			{
				[ComVisible(true)]
				get { return x; }
				[ComVisible(true)]
				set { x = value; }
			}

			/// <summary>
			/// Returns or sets the Y coordinate.
			/// </summary>
			[ComVisible(true)]
			public double Y
			{
				[ComVisible(true)]
				get { return y; }
				[ComVisible(true)]
				set { y = value; }
			}
		}

		private uint order;
		private ArrayList points=new ArrayList();
		/// <summary>
		/// coef[0] multiplies x^order and coef[order] is the constant term.
		/// </summary>
		private double[] coef;

        /// <summary>
        /// Creates a new polynomial of the specified order.
        /// </summary>
		public LVPolynomial (uint aOrder)
		{
			order = aOrder;
			coef = new double[aOrder+1];
		}

		/// <summary>
		/// Returns or sets the order of the polynomial.
		/// </summary>
		[ComVisible(true)]
		public uint Order
		{
			[ComVisible(true)]
			get
			{
				return order;
			}
			[ComVisible(true)]
			set
			{
				order = value;
			}
		}

		/// <summary>
		/// Returns or sets the coefficients of the polynomial.
		/// </summary>
		[ComVisible(true)]
		public double[] Coefficients
		{
			[ComVisible(true)]
			get
			{
				return coef;
			}
			[ComVisible(true)]
			set
			{
				coef=value;
				// order follows the array length: 4 values give order 3.
				if (coef.Length!=order+1)
				{
					// Should not happen, but...
					order = (uint)coef.Length-1;
				}
			}
		}

		/// <summary>
		/// Adds a (x;y) coordinate, a point at which the polynomial
		/// is supposed to pass.
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		[ComVisible(true)]
		public void AddPoint(double x, double y)
		{
			PolyPoint point=new PolyPoint();
			point.X = x;
			point.Y = y;

			points.Add(point);
		}

		/// <summary>
		/// Deletes a point the data from the polynomial.
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		/// <returns>True if the specified coordinate (x;y) exists
		/// and has been deleted, false otherwise</returns>
		[ComVisible(true)]
		public bool DeletePoint (double x, double y)
		{
			PolyPoint point=new PolyPoint();
			point.X = x;
			point.Y = y;
			// PolyPoint is a struct, so matching is by exact X and Y values. With duplicates, only
			// the first copy is removed.
			if (!points.Contains(point))
				return false;
			points.Remove(point);
			return true;
		}

		/// <summary>
		/// Clears all the coordinates stored in the solver and
		/// resets the coefficients to their orignal value (0).
		/// </summary>
		[ComVisible(true)]
		public void Clear ()
		{
			points.Clear();
			for(int i=0; i<coef.Length; i++)
			{
				coef[i]=0;
			}
		}

		/// <summary>
		/// Calculates the values of the coefficients
		/// from the data already provided with AddPoint.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		public double[] Solve ()
		{
			// Least-squares fit through the normal equations. Matrix cell (i,j) holds
			// Σx^(2·order−i−j) and r[i] holds Σy·x^(order−i). For order 1 this gives [[Σx²,
			// Σx],[Σx, n]]·c = [Σxy, Σy], so c is [slope, intercept].
			uint exp=order*2;
			double[] b = new double[exp+1];
			double[] r = new double[order+1];
			LVMatrix m = new LVMatrix(order+1, order+1);

			// With no points, null is returned and coef is left untouched.
			if (points.Count==0)
				return null;

			// Calculate the sum of xi
			for (int j=0;j<b.Length-1;j++)
			{
				for (int i=0; i<points.Count; i++)
				{
					b[j]+=Math.Pow(((PolyPoint)(points[i])).X, exp);
				}
				exp--;
			}
			// The x^0 sum is simply the point count.
			b[b.Length-1]=points.Count;

			// Place the xi sums into the matrix
			for (int i=0; i<m.NbRows; i++)
			{
				for (int j=0; j<m.NbColumns; j++)
				{
					m[i,j]=b[i+j];
				}
			}

			// Calculate the sum of yi*xi^n
			// Place it in vector r
			exp=order;
			for (int i=0; i<r.Length; i++)
			{
				for (int j=0; j<points.Count; j++)
				{
					r[i]+=((PolyPoint)points[j]).Y*Math.Pow(((PolyPoint)points[j]).X,exp);
				}
				exp--;
			}

			// Resolve the system
			if (!m.Solve(r, ref coef))
			{
				// m.Solve has already replaced coef with a new array, which is all zeros when no
				// solution was found. Arrays obtained earlier from Coefficients are not updated.
				throw (new Exception("LVPolynomial: no solution found for the given matrix"));
			}

			// This is the stored array itself; changing it changes the polynomial.
			return coef;
		}

		/// <summary>
		/// Generates a number of points along the polynomial.
		/// </summary>
		/// <param name="xStart">Where the generated (x;y) set is to start</param>
		/// <param name="xEnd">Where it should end</param>
		/// <param name="nbPoints">Number of points to generate</param>
		[ComVisible(true)]
		public double[] GenerateTable (double xStart, double xEnd, uint nbPoints)
		{
			double[] data = new double[nbPoints];
			double x = xStart;
			double exp = order;
			// Points are evenly spaced and only y values are returned. For example, 0..10 with 11
			// points gives a step of 1. With nbPoints 1 the step is never used.
			double xIncrement = (xEnd-xStart)/(nbPoints-1);

			for (uint j=0; j<nbPoints; j++)
			{
				for (uint i=0; i<=order; i++)
				{
					// Terms run from the highest power down, matching the coef order.
					data[j] += (coef[i]*Math.Pow(x, exp));
					exp--;
				}
				exp=order;
				x+=xIncrement;
			}

			return data;
		}

		/// <summary>
		/// Returns the y value of the point placed on the polynomial curve,
		/// for the specified x value.
		/// </summary>
		[ComVisible(true)]
		public double this[double x]
		{
			[ComVisible(true)]
			get
			{
				double calc=0;
				double exp=order;

				for (uint i=0; i<=order; i++)
				{
					calc += (coef[i]*Math.Pow(x, exp));
					exp--;
				}
				return calc;
			}
		}
	}
}
