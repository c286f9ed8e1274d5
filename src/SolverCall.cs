namespace IntelODESolverLibrary
{
	// Reads the arguments of name(Y, t, y0, D(s, v), p) and runs a dodesol routine from each time
	// point to the next; shared by the five functions.
	internal static class SolverCall
	{
		internal delegate void Routine(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, System.Action<double, double[], double[]> jacmat, ref double h, double hm, double ep, double tr, ref int ierr);

		private static double[] Values(SMath.Manager.Term[] expression, SMath.Math.Store context)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<double>(context.Evaluate(expression).Data));
		}

		internal static bool Evaluate(SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result, SolverCall.Routine routine)
		{
			double[] times = SolverCall.Values(args[1], context);
			double[] y = SolverCall.Values(args[2], context);
			double[] p = SolverCall.Values(args[4], context);
			int n = y.Length;
			// D(s, v): s and v are bound to the time and the state in a copy of the context; the
			// value has f in column 1 and, for the a routines, the Jacobi matrix after it.
			SMath.Manager.Term[] call = args[3];
			SMath.Math.Store local = context.Clone();
			System.Func<double, double[], double[,]> user = (t, state) =>
			{
				double[,] column = new double[n, 1];
				for (int i = 0; i < n; i++)
				{
					column[i, 0] = state[i];
				}
				local.Variables[call[0].Text] = new SMath.Math.Numeric.TNumber(t);
				local.Variables[call[1].Text] = new SMath.Math.Numeric.TNumber(column);
				return local.Evaluate(call).Data;
			};
			System.Action<double, double[], double[]> rhs = (t, state, f) =>
			{
				double[,] value = user(t, state);
				for (int i = 0; i < n; i++)
				{
					f[i] = value[i, 0];
				}
			};
			// Column-wise: a[j*n+i] = df_i/dy_j.
			System.Action<double, double[], double[]> jacmat = (t, state, a) =>
			{
				double[,] value = user(t, state);
				for (int i = 0; i < n * n; i++)
				{
					a[i] = value[i % n, i / n + 1];
				}
			};
			// One row per time point: the time, then the n components.
			double[,] table = new double[times.Length, n + 1];
			double time = times[0];
			double h = p[0];
			int ierr = 0;
			for (int k = 0; k < times.Length && ierr == 0; k++)
			{
				if (k > 0)
				{
					routine(ref time, times[k], y, rhs, jacmat, ref h, p[1], p[2], p[3], ref ierr);
				}
				table[k, 0] = time;
				for (int i = 0; i < n; i++)
				{
					table[k, i + 1] = y[i];
				}
			}
			if (ierr == 0)
			{
				context.Variables[args[0][0].Text] = new SMath.Math.Numeric.TNumber(table);
			}
			result = new SMath.Manager.Term[] { new SMath.Manager.Term(ierr.ToString(System.Globalization.CultureInfo.InvariantCulture), SMath.Manager.TermType.Operand, 0) };
			return true;
		}
	}
}
