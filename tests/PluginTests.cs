/*
 * Drives ODESolverPlugin through ExpressionEvaluation the way the host does, then reads back the Y
 * table that a successful call writes into the context. Every call gets a fresh Store from Context
 * and a new plug-in, so no test sees another's Y. Results are checked against the exact solution
 * y1 = (1000e^-t - e^-1000t)/999, y2 = 1000(e^-1000t - e^-t)/999.
 */
namespace IntelODESolverLibrary.Tests
{
	// Calls the plug-in as the host does, on y1' = y2, y2' = -1000*y1 - 1001*y2, y(0) = [1, 0].
	public class PluginTests
	{
		// A context with t, y0, p = [h, hm, ep, tr], f(s, v) = f and fj(s, v) = [f | J].
		private static SMath.Math.Store Context(double hm)
		{
			SMath.Math.Store context = new SMath.Math.Store();
			context.Variables["t"] = new SMath.Math.Numeric.TNumber(new double[,] { { 0 }, { 0.01 }, { 0.5 }, { 3 } });
			context.Variables["y0"] = new SMath.Math.Numeric.TNumber(new double[,] { { 1 }, { 0 } });
			context.Variables["p"] = new SMath.Math.Numeric.TNumber(new double[,] { { 0.1 }, { hm }, { 1e-7 }, { 1e-9 } });
			// a[0] is s and goes unused; a[1] is the 2x1 state column v.
			context.Functions["f"] = a => new SMath.Math.Numeric.TNumber(new double[,] { { a[1].Data[1, 0] }, { -1000 * a[1].Data[0, 0] - 1001 * a[1].Data[1, 0] } });
			// Column 1 repeats f; columns 2 and 3 hold the constant Jacobi matrix [[0, 1], [-1000,
			// -1001]].
			context.Functions["fj"] = a => new SMath.Math.Numeric.TNumber(new double[,] { { a[1].Data[1, 0], 0, 1 }, { -1000 * a[1].Data[0, 0] - 1001 * a[1].Data[1, 0], -1000, -1001 } });
			return context;
		}

		private static SMath.Manager.Term Operand(string text)
		{
			return new SMath.Manager.Term(text, SMath.Manager.TermType.Operand, 0);
		}

		// name(Y, t, y0, function(s, v), p) with its first count arguments; returns ierr, or null when not handled.
		private static string Evaluate(string name, string function, int count, SMath.Math.Store context)
		{
			SMath.Manager.Term[][] args = { new[] { Operand("Y") }, new[] { Operand("t") }, new[] { Operand("y0") }, new[] { Operand("s"), Operand("v"), new SMath.Manager.Term(function, SMath.Manager.TermType.Function, 2) }, new[] { Operand("p") } };
			SMath.Manager.Term[] result = null;
			using SMath.Manager.IPlugin plugin = new ODESolverPlugin();
			// args[..count] drops trailing arguments, and count also becomes the root's ChildCount
			// that the plug-in matches on. result is read only when the call was handled.
			return plugin.ExpressionEvaluation(new SMath.Manager.Term(name, SMath.Manager.TermType.Function, count), args[..count], ref context, ref result) ? result[0].Text : null;
		}

		[Fact]
		public void ListsTheFiveFunctionsWithTheirSlots()
		{
			using SMath.Manager.IPlugin plugin = new ODESolverPlugin();
			SMath.Manager.TermInfo[] infos = plugin.GetTermInfo("eng");
			// The order follows the plug-in constructor's loops, so each solver class must
			// contribute exactly one entry.
			Assert.Equal(new[] { "rkm9st", "rkm9mkn", "rkm9mka", "mk52lfn", "mk52lfa" }, System.Array.ConvertAll(infos, info => info.Text));
			foreach (SMath.Manager.TermInfo info in infos)
			{
				Assert.Equal(new[] { SMath.Manager.ArgumentSections.SectionOut, SMath.Manager.ArgumentSections.SectionIn, SMath.Manager.ArgumentSections.SectionIn, SMath.Manager.ArgumentSections.SectionIn, SMath.Manager.ArgumentSections.SectionFlags }, System.Array.ConvertAll(info.Arguments, argument => argument.Section));
				Assert.StartsWith("A specialized routine for solving", info.Description);
			}
		}

		[Theory]
		[InlineData("rkm9st", "f")]
		[InlineData("rkm9mkn", "f")]
		[InlineData("rkm9mka", "fj")]
		[InlineData("mk52lfn", "f")]
		[InlineData("mk52lfa", "fj")]
		public void SolvesTheStiffSystemAtEveryTimePoint(string name, string function)
		{
			SMath.Math.Store context = Context(1e-12);
			Assert.Equal("0", Evaluate(name, function, 5, context));
			double[,] y = context.Variables["Y"].Data;
			// 4 rows, one per time point; 3 columns: the time, then y1 and y2.
			Assert.Equal(new[] { 4, 3 }, new[] { y.GetLength(0), y.GetLength(1) });
			double[] times = { 0, 0.01, 0.5, 3 };
			for (int k = 0; k < times.Length; k++)
			{
				double e1 = System.Math.Exp(-times[k]), e1000 = System.Math.Exp(-1000 * times[k]);
				// Exact equality holds because the routine lands on t_end itself instead of
				// summing steps.
				Assert.Equal(times[k], y[k, 0]);
				// At t = 0 this gives (1000 - 1)/999 = 1 and y2 = 0, matching y0.
				Assert.Equal((1000 * e1 - e1000) / 999, y[k, 1], 1e-6);
				Assert.Equal(1000 * (e1000 - e1) / 999, y[k, 2], 1e-6);
			}
		}

		// On a linear system the forward-difference Jacobi matrix is all but exact, so the user's
		// matrix, read column-wise, must give the same steps and the same solution.
		[Fact]
		public void UserJacobiMatrixGivesTheSolutionOfTheNumericalOne()
		{
			SMath.Math.Store numeric = Context(1e-12), user = Context(1e-12);
			Evaluate("mk52lfn", "f", 5, numeric);
			Evaluate("mk52lfa", "fj", 5, user);
			double[,] expected = numeric.Variables["Y"].Data, actual = user.Variables["Y"].Data;
			for (int i = 0; i < expected.Length; i++)
			{
				// i / 3 and i % 3 walk the 4x3 table row by row, 12 cells in all.
				Assert.Equal(expected[i / 3, i % 3], actual[i / 3, i % 3], 1e-10);
			}
		}

		[Fact]
		public void MinimalStepAboveWhatTheToleranceAllowsFailsAndLeavesYUndefined()
		{
			// With hm = 0.05 and ep = 1e-7, the stiff term forces a rejected step whose new h
			// drops below hm, so ierr is set and SolverCall never stores Y.
			SMath.Math.Store context = Context(0.05);
			Assert.NotEqual("0", Evaluate("rkm9st", "f", 5, context));
			Assert.False(context.Variables.ContainsKey("Y"));
		}

		[Fact]
		public void CallWithFourArgumentsIsNotHandled()
		{
			Assert.Null(Evaluate("rkm9st", "f", 4, Context(1e-12)));
		}
	}
}
