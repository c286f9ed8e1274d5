/*
 * Registers a solver as an SMath function named "mk52lfn". The constructor creates the Term behind
 * Info, and GetTermInfo uses that Term's text and type with a description and five argument slots:
 * one output, three inputs and one flags slot. ExpressionEvaluation passes its arguments, store
 * and result to SolverCall.Evaluate. A lambda adapts dodesol_mk52lfn, which takes no Jacobi
 * matrix, to the delegate shape that Evaluate takes. NumericEvaluation returns true without work.
 * Disposal calls only empty methods. Arguments is set to the single count 5 in the static
 * constructor.
 */
namespace IntelODESolverLibrary
{
	// Returns codes generation and describing functions.
	public partial class StiffNumericJacobianSolver : IFunction, System.IDisposable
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

        public StiffNumericJacobianSolver(int childCount)
		{
			this.info = new SMath.Manager.Term("mk52lfn", SMath.Manager.TermType.Function, childCount);
		}

		// Returns the describing information of the function.
		public virtual SMath.Manager.TermInfo GetTermInfo(string lang)
		{
			string description = null;
			SMath.Manager.ArgumentInfo[] arginfo = null;

			description = "A specialized routine for solving stiff ODE systems using the implicit method based on L-stable (5,2)-method with the numerical Jacobi matrix, which is computed by the routine.";
			arginfo = new SMath.Manager.ArgumentInfo[5];

			arginfo[0] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionOut);
			arginfo[1] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[2] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[3] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			// The last slot takes flags rather than input, so the function has one output, three
			// inputs and one flags slot. The five entries correspond to the 5 in Arguments.
			arginfo[4] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionFlags);
	
			SMath.Manager.TermInfo result = new SMath.Manager.TermInfo(this.info.Text, this.info.Type, description, SMath.Manager.FunctionSections.NoFlags, true, arginfo);

			return result;
		}

		/// <summary>
		/// The lambda drops jacmat and calls dodesol_mk52lfn with the other nine values in order.
		/// t, h and ierr are passed by ref, so values written to them reach the caller's delegate
		/// parameters.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			// Hands the call to dodesol_mk52lfn, which needs no user Jacobi matrix.
			return SolverCall.Evaluate(args, ref context, ref result, (ref t, t_end, y, rhs, jacmat, ref h, hm, ep, tr, ref ierr) => Native.Dodesol.dodesol_mk52lfn(ref t, t_end, y, rhs, ref h, hm, ep, tr, ref ierr));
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
			// Calls the true branch, which leads to the empty _Dispose. SuppressFinalize then
			// keeps the garbage collector from finalizing this object.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

        static StiffNumericJacobianSolver()
		{
			StiffNumericJacobianSolver.Arguments = new int[] { 5 };
		}
	}
}
