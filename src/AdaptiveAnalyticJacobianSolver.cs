/*
 * Registers a solver as an SMath function named "rkm9mka". The constructor builds the Term that
 * Info returns, and GetTermInfo reuses that Term's text and type when it describes the function
 * and its five argument slots. ExpressionEvaluation passes the call's arguments, store and result
 * array to SolverCall.Evaluate, together with the native dodesol_rkm9mka routine as the solver
 * delegate. NumericEvaluation does no work and returns true. Both Dispose paths end in empty
 * methods. The static Arguments array holds the single count 5, the same number of slots that
 * GetTermInfo declares.
 */
namespace IntelODESolverLibrary
{
	// Returns codes generation and describing functions.
	public partial class AdaptiveAnalyticJacobianSolver : IFunction, System.IDisposable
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

        public AdaptiveAnalyticJacobianSolver(int childCount)
		{
			// The name and childCount set here are what Info hands out, and GetTermInfo copies
			// them through this.info.Text and this.info.Type.
			this.info = new SMath.Manager.Term("rkm9mka", SMath.Manager.TermType.Function, childCount);
		}

		// Returns the describing information of the function.
		public virtual SMath.Manager.TermInfo GetTermInfo(string lang)
		{
			string description = null;
			SMath.Manager.ArgumentInfo[] arginfo = null;

			description = "A specialized routine for solving ODE systems with a variable or a priori unknown stiffness; automatically chooses the explicit or implicit scheme in every step. The user must provide a routine for numerical or analytical computation of the Jacobi matrix.";
			// Five slots: index 0 is the output, indices 1 to 3 are inputs, and index 4 takes
			// flags. This count matches the 5 stored in Arguments.
			arginfo = new SMath.Manager.ArgumentInfo[5];

			arginfo[0] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionOut);
			arginfo[1] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[2] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[3] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionIn);
			arginfo[4] = new SMath.Manager.ArgumentInfo(SMath.Manager.ArgumentSections.SectionFlags);

			SMath.Manager.TermInfo result = new SMath.Manager.TermInfo(this.info.Text, this.info.Type, description, SMath.Manager.FunctionSections.NoFlags, true, arginfo);

			return result;
		}

		/// <summary>
		/// The method group dodesol_rkm9mka is passed as it stands, so its parameter list fits the
		/// delegate shape that SolverCall.Evaluate takes, including the jacmat parameter. The bool
		/// return is marshalled as one byte.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			// Hands the call to dodesol_rkm9mka with the user's Jacobi matrix.
			return SolverCall.Evaluate(args, ref context, ref result, Native.Dodesol.dodesol_rkm9mka);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool NumericEvaluation(SMath.Manager.Term value, SMath.Math.Numeric.TNumber[] args, ref SMath.Math.Numeric.TNumber result)
		{
			// Returns true without assigning result, so result keeps the value the caller passed
			// in.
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

        static AdaptiveAnalyticJacobianSolver()
		{
			AdaptiveAnalyticJacobianSolver.Arguments = new int[] { 5 };
		}
	}
}
