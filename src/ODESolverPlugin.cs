namespace IntelODESolverLibrary
{
	// The plug-in the host loads: lists, routes to and disposes the five functions.
	public class ODESolverPlugin : SMath.Manager.IPlugin
	{
		private System.Collections.Generic.List<IFunction> functions = new System.Collections.Generic.List<IFunction>();

		public ODESolverPlugin()
		{
			// One function object for every argument count its class declares.
			foreach (int count in MersonExplicitSolver.Arguments)
			{
				this.functions.Add(new MersonExplicitSolver(count));
			}
			foreach (int count in AdaptiveNumericJacobianSolver.Arguments)
			{
				this.functions.Add(new AdaptiveNumericJacobianSolver(count));
			}
			foreach (int count in AdaptiveAnalyticJacobianSolver.Arguments)
			{
				this.functions.Add(new AdaptiveAnalyticJacobianSolver(count));
			}
			foreach (int count in StiffNumericJacobianSolver.Arguments)
			{
				this.functions.Add(new StiffNumericJacobianSolver(count));
			}
			foreach (int count in StiffAnalyticJacobianSolver.Arguments)
			{
				this.functions.Add(new StiffAnalyticJacobianSolver(count));
			}
		}

		public SMath.Manager.TermInfo[] GetTermInfo(string lang)
		{
			return this.functions.ConvertAll(function => function.GetTermInfo(lang)).ToArray();
		}

		// Handled only by the function whose name and argument count match the call.
		public bool ExpressionEvaluation(SMath.Manager.Term root, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result)
		{
			foreach (IFunction function in this.functions)
			{
				if (function.Info.Text == root.Text && function.Info.ChildCount == root.ChildCount)
				{
					return function.ExpressionEvaluation(root, args, ref context, ref result);
				}
			}
			return false;
		}

		public void Dispose()
		{
			foreach (IFunction function in this.functions)
			{
				((System.IDisposable)function).Dispose();
			}
		}
	}
}
