/*
 * Registers a solver as an SMath function named "rkm9st". The constructor stores the Term that
 * Info returns, and GetTermInfo reuses that Term's text and type when it builds the description
 * and five argument slots. ExpressionEvaluation sends the call to SolverCall.Evaluate. Because
 * dodesol_rkm9st takes no Jacobi matrix, a lambda wraps it so it fits the delegate shape that
 * Evaluate takes. NumericEvaluation returns true and does nothing else. The Dispose overloads call
 * only empty private methods. The static constructor sets Arguments to the single count 5,
 * matching the slot count.
 */
namespace IntelODESolverLibrary
{
	// Returns codes generation and describing functions.
	public partial class MersonExplicitSolver : IFunction, System.IDisposable
	{
		// Token decleration.
        private SMath.Manager.Term info;

		// Function declerations.

		private void _Dispose()
		{
		}

		public virtual SMath.Manager.Term Info
		{
			get
			{
				return this.info;
			}
		}

        private void _DisposeUnmanaged()
		{
		}

        // Constructors.

        public MersonExplicitSolver(int childCount)
		{
			// Info and GetTermInfo both read from this Term, so the name and child count given
			// here are the ones SMath sees.
			this.info = new SMath.Manager.Term("rkm9st", SMath.Manager.TermType.Function, childCount);
		}

		// Returns the describing information of the function.
		public virtual SMath.Manager.TermInfo GetTermInfo(string lang)
		{
			string description = null;
			SMath.Manager.ArgumentInfo[] arginfo = null;

			description = "A specialized routine for solving non-stiff and middle-stiff ODE systems using the explicit method, which is based on the 4th order Merson’s method and the 1st order multistage method of up to and including 9 stages with stability control.";
			arginfo = new SMath.Manager.ArgumentInfo[5];

			arginfo[0] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionOut);
			arginfo[1] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[2] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			// Indices 1 to 3 are the inputs, 0 is the output, and 4 is the flags slot. Five
			// entries in all, equal to the 5 in Arguments.
			arginfo[3] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[4] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionFlags);

			SMath.Manager.TermInfo result = new SMath.Manager.TermInfo(this.info.Text, this.info.Type, description, SMath.Manager.FunctionSections.NoFlags, true, arginfo);

			return result;
		}

		/// <summary>
		/// Inside the lambda, jacmat is received but not passed on. The remaining values go to
		/// dodesol_rkm9st in the order the delegate gives them, with t, h and ierr kept by ref.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			// Hands the call to dodesol_rkm9st, which needs no user Jacobi matrix.
			return SolverCall.Evaluate(args, ref context, ref result, (ref t, t_end, y, rhs, jacmat, ref h, hm, ep, tr, ref ierr) => Native.Dodesol.dodesol_rkm9st(ref t, t_end, y, rhs, ref h, hm, ep, tr, ref ierr));
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool NumericEvaluation(SMath.Manager.Term value, SMath.Math.Numeric.TNumber[] args, ref SMath.Math.Numeric.TNumber result)
		{
			return true;
		}

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isDisposing)
		{
			if (isDisposing)
			{
                this._Dispose();
			}
			else
			{
                this._DisposeUnmanaged();
			}
		}

		// Global function-level data.

		public static int[] Arguments;

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Runs once before the class is first used, so Arguments is set before any code reads it.
        /// </summary>
        static MersonExplicitSolver()
		{
			MersonExplicitSolver.Arguments = new int[] { 5 };
		}
	}
}
