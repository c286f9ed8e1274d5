/*
 * Registers a solver as an SMath function named "mk52lfa". The constructor builds the Term that
 * Info returns, and GetTermInfo reuses that Term to describe the function with one output, three
 * inputs and one flags slot. ExpressionEvaluation passes the call's arguments, store and result
 * array to SolverCall.Evaluate, handing it dodesol_mk52lfa directly as the solver delegate.
 * NumericEvaluation only returns true. Both Dispose branches are empty. Arguments holds the single
 * count 5, set by the static constructor.
 */
namespace IntelODESolverLibrary
{
	// Returns codes generation and describing functions.
	public partial class StiffAnalyticJacobianSolver : IFunction, System.IDisposable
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

        public StiffAnalyticJacobianSolver(int childCount)
		{
			// This Term is what Info returns. GetTermInfo copies its Text and Type instead of
			// repeating the name.
			this.info = new SMath.Manager.Term("mk52lfa", SMath.Manager.TermType.Function, childCount);
		}

		// Returns the describing information of the function.
		public virtual SMath.Manager.TermInfo GetTermInfo(string lang)
		{
			string description = null;
			SMath.Manager.ArgumentInfo[] arginfo = null;

			description = "A specialized routine for solving stiff ODE systems using the implicit method based on L-stable (5,2)-method with numerical or analytical computation of the Jacobi matrix. The user must provide a routine for this computation.";
			arginfo = new SMath.Manager.ArgumentInfo[5];

			arginfo[0] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionOut);
			arginfo[1] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[2] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[3] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[4] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionFlags);

			// The TermInfo combines this Term's text and type with the description and the five
			// ArgumentInfo entries built above.
			SMath.Manager.TermInfo result = new SMath.Manager.TermInfo(this.info.Text, this.info.Type, description, SMath.Manager.FunctionSections.NoFlags, true, arginfo);

			return result;
		}

		/// <summary>
		/// dodesol_mk52lfa is used as a method group with no wrapper, since its parameters, jacmat
		/// included, line up with the delegate that SolverCall.Evaluate takes. The result is
		/// marshalled as a one-byte bool.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			// Hands the call to dodesol_mk52lfa with the user's Jacobi matrix.
			return SolverCall.Evaluate(args, ref context, ref result, Native.Dodesol.dodesol_mk52lfa);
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
                // Called from Dispose(true). The method is empty, so disposal releases nothing
                // here.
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

        static StiffAnalyticJacobianSolver()
		{
			StiffAnalyticJacobianSolver.Arguments = new int[] { 5 };
		}
	}
}
