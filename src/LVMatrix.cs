using System.Runtime.InteropServices;
using System;

namespace RaltaLia
{
	/// <summary>
	/// Provides methods for matrix operations.
	/// Currently, only basic operations (Solve) are provided.
	/// </summary>
	internal class LVMatrix
	{
		/// <summary>
		/// Row-major storage: element (row, col) sits at nbCols*row+col. For a 3x3 matrix, [1,2] is
		/// index 5. data may be longer than nbRows*nbCols; maxSize is its capacity.
		/// </summary>
		private long maxSize;
		private long nbRows;
		private long nbCols;
		private double[] data;

		/// <summary>
		/// Creates a new matrix with the specified rows
		/// and columns count.
		/// </summary>
		/// <param name="rows">Number of matrix rows</param>
		/// <param name="cols">Number of matrix columns</param>
		public LVMatrix(long rows, long cols)
		{
			data=null;
			this.maxSize=0;
			this.nbCols=0;
			this.nbRows=0;

			SetSize (rows, cols);
		}

		~LVMatrix ()
		{
		}

		/// <summary>
		/// Returns or sets the element at the specified row and column
		/// of the matrix.
		/// </summary>
		[ComVisible(true)]
		public double this[long row, long col]
		{
			[ComVisible(true)]
			get
			{
				// Only the array length bounds the index, so an out-of-range col can read the next
				// row.
				return data[nbCols*row+col];
			}
			[ComVisible(true)]
			set
			{
				data[nbCols*row+col]=value;
			}
		}

		/// <summary>
		/// Returns the number of columns of the matrix
		/// </summary>
		[ComVisible(true)]
		public long NbColumns
		{
			[ComVisible(true)]
			get
			{
				return nbCols;
			}
		}

		/// <summary>
		/// Returns the number of rows of the matrix
		/// </summary>
		[ComVisible(true)]
		public long NbRows
		{
			[ComVisible(true)]
			get
			{
				return nbRows;
			}
		}

		/// <summary>
		/// Finds a solution to the linear system represented by the matric.
		/// </summary>
		/// <param name="vector">The vector for which a solution is sought</param>
		/// <param name="solution">Optional array of double (set by the method)
		/// containing the solution, if one is found</param>
		/// <returns>True if a solution is found, false otherwise</returns>
		[ComVisible(true)]
		public bool Solve(double[] vector, ref double[] solution)
		{
			// Gaussian elimination with partial pivoting. Both this matrix and vector are
			// overwritten. solution is replaced before any check, so on a false return it is a
			// zero array of nbRows items.
			long maxRow=0;
			solution = new double[nbRows];
			if ((nbCols<=0) || (nbRows<=0))
			{
				return false;
			}
			if (!IsSquare())
			{
				return false;
			}
			
			// t maps a logical row to its physical row, so pivoting swaps indices instead of
			// moving data.
			long[] t = new long[nbRows];
			long i;
			for (i=0; i<nbRows; i++)
			{
				t[i]=i;
			}

			long j;
			double maxVal;
			long k;
			long tmp;
			double f;
			for (i=0; i<nbCols; i++)
			{
				maxVal=0;
				for (j=i; j<nbRows; j++)
				{
					// The largest absolute value in the column is chosen as pivot to limit
					// rounding error.
					if (Math.Abs(this[t[j],i])>Math.Abs(maxVal))
					{
						maxVal=this[t[j],i];
						maxRow=j;
					}
				}
				// Only an exact zero is rejected; a tiny pivot still passes.
				if (maxVal==0)
				{
					// System is not solvable
					return false;
				}
				if (maxRow!=i)
				{
					tmp=t[maxRow];
					t[maxRow]=t[i];
					t[i]=tmp;
				}

				for (j=i+1; j<nbRows; j++)
				{
					f=this[t[j],i]/maxVal;
					this[t[j],i]=0;
					for (k=i+1; k<nbCols; k++)
					{
						this[t[j],k]-=f*this[t[i],k];
					}
					vector[t[j]]-=f*vector[t[i]];
				}
			}

			// Back substitution in logical row order. solution[i] is the unknown for column i.
			for (i=nbRows-1; i>=0; i--)
			{
				f=0;
				for (j=i+1; j<nbCols; j++)
				{
					f+=this[t[i],j]*solution[j];
				}
				solution[i]=(vector[t[i]]-f)/this[t[i],i];
			}

			return true;
		}

		private void SetSize (long rows, long cols)
		{
			// A zero dimension only records the counts; nothing is allocated.
			if ((cols==0) || (rows==0))
			{
				nbCols=cols;
				nbRows=rows;
				return;
			}

			if ((rows*cols)>maxSize)
			{
				SetMaxSize(rows*cols);
			}

			double[] tmp;
			// A new column count changes every row's offset, so the data is copied cell by cell.
			// Growing 2x2 to 2x3 moves (1,0) from index 2 to 3, and new cells are zeroed.
			if (nbCols!=cols)
			{
				// We need to rearrange the columns
				tmp = new double[maxSize];
				for (long i=0; i<rows; i++)
				{
					for (long j=0; j<cols; j++)
					{
						if ((j<nbCols) && (i<nbRows))
						{
							tmp[i*cols+j]=data[i*nbCols+j];
						}
						else
						{
							tmp[i*cols+j]=0;
						}
					}
				}
				data = tmp;
				nbCols=cols;
				nbRows=rows;
			}
			else if (nbRows!=rows)
			{
				// We need to clear the added rows
				for (long i=nbRows; i<rows; i++)
				{
					for (long j=0; j<nbCols; j++)
					{
						data[i*nbCols+j]=0;
					}
				}
				nbRows=rows;
			}
		}

		private void SetMaxSize (long aMaxSize)
		{
			if (aMaxSize!=maxSize)
			{
				double[] tmp = data;

				if (aMaxSize>0)
				{
					data = new double[aMaxSize];
				}
				else
				{
					data=null;
				}
				maxSize=aMaxSize;

				// If the new capacity can't hold the current shape, the matrix becomes 0x0 and the
				// old data is dropped.
				if ((nbCols*nbRows<=maxSize) && (maxSize!=0))
				{
					if ((nbCols>0) && (nbRows>0))
					{
						tmp.CopyTo(data, 0);
					}
				}
				else
				{
					nbCols=0;
					nbRows=0;
				}
			}
		}

		private bool IsSquare()
		{
			if (nbRows==nbCols)
				return true;
			return false;
		}
	}
}
