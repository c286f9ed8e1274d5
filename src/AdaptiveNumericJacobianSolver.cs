/*
 * Registers a solver as an SMath function named "rkm9mkn", built the same way as the other solver
 * classes here. The constructor creates the Term behind Info, and GetTermInfo reuses it for the
 * description and the five argument slots. ExpressionEvaluation hands its arguments, store and
 * result to SolverCall.Evaluate. The native routine dodesol_rkm9mkn has no Jacobi parameter, so a
 * lambda adapts it to the delegate shape that Evaluate takes. NumericEvaluation does nothing but
 * return true, and disposal runs only empty methods. Arguments is filled with the single count 5
 * by the static constructor.
 */
namespace IntelODESolverLibrary
{
	// Returns codes generation and describing functions.
	public partial class AdaptiveNumericJacobianSolver : IFunction, System.IDisposable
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

        public AdaptiveNumericJacobianSolver(int childCount)
		{
			// childCount goes straight into the Term. Info returns this same instance, and
			// GetTermInfo reads its Text and Type.
			this.info = new SMath.Manager.Term("rkm9mkn", SMath.Manager.TermType.Function, childCount);
		}

		// Returns the describing information of the function.
		public virtual SMath.Manager.TermInfo GetTermInfo(string lang)
		{
			string description = null;
			SMath.Manager.ArgumentInfo[] arginfo = null;

			description = "A specialized routine for solving ODE systems with a variable or a priori unknown stiffness; automatically chooses the explicit or implicit scheme in every step and computes the numerical Jacobi matrix when necessary.";
			// Slot 0 is the output, slots 1 to 3 are inputs, and slot 4 holds flags. This is the
			// same count of five that Arguments records.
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
		/// The lambda takes the full delegate shape, ignores jacmat, and forwards the other nine
		/// values in their original order. t, h and ierr stay ref parameters, so whatever the
		/// routine writes to them comes back through the lambda to SolverCall.Evaluate.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			// Hands the call to dodesol_rkm9mkn, which needs no user Jacobi matrix.
			return SolverCall.Evaluate(args, ref context, ref result, (ref t, t_end, y, rhs, jacmat, ref h, hm, ep, tr, ref ierr) => Native.Dodesol.dodesol_rkm9mkn(ref t, t_end, y, rhs, ref h, hm, ep, tr, ref ierr));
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
            // Dispose(true) takes the _Dispose branch, which is empty. SuppressFinalize then tells
            // the garbage collector not to run a finalizer for this object.
            this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

        static AdaptiveNumericJacobianSolver()
		{
			AdaptiveNumericJacobianSolver.Arguments = new int[] { 5 };
		}
	}
}
