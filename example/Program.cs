// Does the host's part: a worksheet context, the plug-in, its functions listed, then each of the
// five run on y1' = y2, y2' = -1000*y1 - 1001*y2, y(0) = [1, 0], beside the exact solution.
SMath.Math.Store context = new SMath.Math.Store();
context.Variables["t"] = new SMath.Math.Numeric.TNumber(new double[,] { { 0 }, { 0.01 }, { 0.1 }, { 1 }, { 5 } });
context.Variables["y0"] = new SMath.Math.Numeric.TNumber(new double[,] { { 1 }, { 0 } });
context.Variables["p"] = new SMath.Math.Numeric.TNumber(new double[,] { { 1e-3 }, { 1e-12 }, { 1e-7 }, { 1e-9 } });
// D(s, v) is [f | J]: column 1 the right-hand side, columns 2 and 3 its Jacobi matrix.
context.Functions["D"] = a =>
{
	double[,] v = a[1].Data;
	return new SMath.Math.Numeric.TNumber(new double[,] { { v[1, 0], 0, 1 }, { -1000 * v[0, 0] - 1001 * v[1, 0], -1000, -1001 } });
};

using SMath.Manager.IPlugin plugin = new IntelODESolverLibrary.ODESolverPlugin();
foreach (SMath.Manager.TermInfo info in plugin.GetTermInfo("eng"))
{
	System.Console.WriteLine(info.Text + "(" + string.Join(", ", System.Array.ConvertAll(info.Arguments, argument => argument.Section)) + "): " + info.Description);
}
foreach (SMath.Manager.TermInfo info in plugin.GetTermInfo("eng"))
{
	// name(Y, t, y0, D(s, v), p), each argument as the host writes it (postfix).
	SMath.Manager.Term[][] call =
	{
		new[] { new SMath.Manager.Term("Y", SMath.Manager.TermType.Operand, 0) },
		new[] { new SMath.Manager.Term("t", SMath.Manager.TermType.Operand, 0) },
		new[] { new SMath.Manager.Term("y0", SMath.Manager.TermType.Operand, 0) },
		new[] { new SMath.Manager.Term("s", SMath.Manager.TermType.Operand, 0), new SMath.Manager.Term("v", SMath.Manager.TermType.Operand, 0), new SMath.Manager.Term("D", SMath.Manager.TermType.Function, 2) },
		new[] { new SMath.Manager.Term("p", SMath.Manager.TermType.Operand, 0) },
	};
	SMath.Manager.Term[] result = null;
	context.Variables.Remove("Y");
	plugin.ExpressionEvaluation(new SMath.Manager.Term(info.Text, SMath.Manager.TermType.Function, 5), call, ref context, ref result);
	System.Console.WriteLine();
	System.Console.WriteLine(info.Text + ": ierr = " + result[0].Text + "; t, Y[2], Y[3], exact y1, exact y2:");
	double[,] y = context.Variables["Y"].Data;
	for (int k = 0; k < y.GetLength(0); k++)
	{
		double t = y[k, 0];
		double e1 = System.Math.Exp(-t), e1000 = System.Math.Exp(-1000 * t);
		System.Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,5} {1,12:G8} {2,12:G8} {3,12:G8} {4,12:G8}", t, y[k, 1], y[k, 2], (1000 * e1 - e1000) / 999, 1000 * (e1000 - e1) / 999));
	}
}
