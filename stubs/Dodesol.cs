// Stand-in for the native dodesol ODE routines that the five functions hand their work to; the
// native library can't be had here. Managed, with the native argument order and meaning (n is
// y.Length; the integer and work arrays are left out): explicit steps by Merson's method,
// implicit steps by a two-stage L-stable Rosenbrock method, step size set from the error norm.
namespace Native
{
	public static class Dodesol
	{
		public static void dodesol_rkm9st(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			Dodesol.Run(0, ref t, t_end, y, rhs, null, ref h, hm, ep, tr, ref ierr);
		}

		public static void dodesol_rkm9mkn(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			Dodesol.Run(2, ref t, t_end, y, rhs, null, ref h, hm, ep, tr, ref ierr);
		}

		public static void dodesol_rkm9mka(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, System.Action<double, double[], double[]> jacmat, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			Dodesol.Run(2, ref t, t_end, y, rhs, jacmat, ref h, hm, ep, tr, ref ierr);
		}

		public static void dodesol_mk52lfn(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			Dodesol.Run(1, ref t, t_end, y, rhs, null, ref h, hm, ep, tr, ref ierr);
		}

		public static void dodesol_mk52lfa(ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, System.Action<double, double[], double[]> jacmat, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			Dodesol.Run(1, ref t, t_end, y, rhs, jacmat, ref h, hm, ep, tr, ref ierr);
		}

		// mode 0: always explicit; 1: always implicit; 2: implicit when h*||J||inf exceeds
		// Merson's stability bound.
		private static void Run(int mode, ref double t, double t_end, double[] y, System.Action<double, double[], double[]> rhs, System.Action<double, double[], double[]> jacmat, ref double h, double hm, double ep, double tr, ref int ierr)
		{
			ierr = 0;
			while (t < t_end)
			{
				double step = System.Math.Min(h, t_end - t);
				// f(t, y) serves both the Jacobi matrix and the step's first stage.
				double[] f = Dodesol.F(rhs, t, y);
				double[,] jacobian = mode == 0 ? null : Dodesol.Jacobian(t, y, f, rhs, jacmat);
				bool implicitStep = mode == 1 || (mode == 2 && step * Dodesol.NormInf(jacobian) > 3.5);
				double[] error;
				double[] next = implicitStep ? Dodesol.Rosenbrock(t, y, f, step, rhs, jacobian, out error) : Dodesol.Merson(t, y, f, step, rhs, out error);
				double norm = 0;
				for (int i = 0; i < y.Length; i++)
				{
					norm = System.Math.Max(norm, System.Math.Abs(error[i]) / (tr + ep * System.Math.Abs(y[i])));
				}
				// The estimates are of order 1 (Rosenbrock) and 4 (Merson).
				h = step * System.Math.Clamp(0.9 * System.Math.Pow(norm, implicitStep ? -0.5 : -0.2), 0.2, 5);
				if (norm <= 1)
				{
					t = step == t_end - t ? t_end : t + step;
					next.CopyTo(y, 0);
				}
				else if (h < hm)
				{
					ierr = 1;
					return;
				}
			}
		}

		private static double[] F(System.Action<double, double[], double[]> rhs, double t, double[] y)
		{
			double[] f = new double[y.Length];
			rhs(t, y, f);
			return f;
		}

		// y + h * (c[0]*k[0] + c[1]*k[1] + ...).
		private static double[] Sum(double[] y, double h, double[] c, params double[][] k)
		{
			double[] result = (double[])y.Clone();
			for (int j = 0; j < k.Length; j++)
			{
				for (int i = 0; i < result.Length; i++)
				{
					result[i] += h * c[j] * k[j][i];
				}
			}
			return result;
		}

		private static double[] Merson(double t, double[] y, double[] k1, double h, System.Action<double, double[], double[]> rhs, out double[] error)
		{
			double[] k2 = Dodesol.F(rhs, t + h / 3, Dodesol.Sum(y, h, new double[] { 1.0 / 3 }, k1));
			double[] k3 = Dodesol.F(rhs, t + h / 3, Dodesol.Sum(y, h, new double[] { 1.0 / 6, 1.0 / 6 }, k1, k2));
			double[] k4 = Dodesol.F(rhs, t + h / 2, Dodesol.Sum(y, h, new double[] { 1.0 / 8, 3.0 / 8 }, k1, k3));
			double[] k5 = Dodesol.F(rhs, t + h, Dodesol.Sum(y, h, new double[] { 0.5, -1.5, 2 }, k1, k3, k4));
			error = Dodesol.Sum(new double[y.Length], h, new double[] { 2.0 / 30, -9.0 / 30, 8.0 / 30, -1.0 / 30 }, k1, k3, k4, k5);
			return Dodesol.Sum(y, h, new double[] { 1.0 / 6, 4.0 / 6, 1.0 / 6 }, k1, k4, k5);
		}

		// (I - g*h*J) k1 = f(t, y); (I - g*h*J) k2 = f(t + h, y + h*k1) - 2*k1;
		// y + h*(3/2 k1 + 1/2 k2), against the first-order y + h*k1.
		private static double[] Rosenbrock(double t, double[] y, double[] f, double h, System.Action<double, double[], double[]> rhs, double[,] jacobian, out double[] error)
		{
			int n = y.Length;
			double gamma = 1 + 1 / System.Math.Sqrt(2);
			double[,] w = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					w[i, j] = (i == j ? 1 : 0) - gamma * h * jacobian[i, j];
				}
			}
			double[] k1 = Dodesol.Solve(w, f);
			double[] k2 = Dodesol.Solve(w, Dodesol.Sum(Dodesol.F(rhs, t + h, Dodesol.Sum(y, h, new double[] { 1 }, k1)), 1, new double[] { -2 }, k1));
			error = Dodesol.Sum(new double[n], h, new double[] { 0.5, 0.5 }, k1, k2);
			return Dodesol.Sum(y, h, new double[] { 1.5, 0.5 }, k1, k2);
		}

		// J[i, j] = df_i/dy_j, from jacmat (column-wise) or by forward differences.
		private static double[,] Jacobian(double t, double[] y, double[] f, System.Action<double, double[], double[]> rhs, System.Action<double, double[], double[]> jacmat)
		{
			int n = y.Length;
			double[] a = new double[n * n];
			if (jacmat != null)
			{
				jacmat(t, y, a);
			}
			else
			{
				for (int j = 0; j < n; j++)
				{
					double[] shifted = (double[])y.Clone();
					double d = 1.5e-8 * System.Math.Max(1, System.Math.Abs(y[j]));
					shifted[j] += d;
					double[] fd = Dodesol.F(rhs, t, shifted);
					for (int i = 0; i < n; i++)
					{
						a[j * n + i] = (fd[i] - f[i]) / d;
					}
				}
			}
			double[,] jacobian = new double[n, n];
			for (int i = 0; i < n * n; i++)
			{
				jacobian[i % n, i / n] = a[i];
			}
			return jacobian;
		}

		private static double NormInf(double[,] a)
		{
			double norm = 0;
			for (int i = 0; i < a.GetLength(0); i++)
			{
				double row = 0;
				for (int j = 0; j < a.GetLength(1); j++)
				{
					row += System.Math.Abs(a[i, j]);
				}
				norm = System.Math.Max(norm, row);
			}
			return norm;
		}

		// Gaussian elimination with partial pivoting; a and b are left unchanged.
		private static double[] Solve(double[,] a, double[] b)
		{
			int n = b.Length;
			double[,] m = (double[,])a.Clone();
			double[] x = (double[])b.Clone();
			for (int c = 0; c < n; c++)
			{
				int p = c;
				for (int r = c + 1; r < n; r++)
				{
					if (System.Math.Abs(m[r, c]) > System.Math.Abs(m[p, c]))
					{
						p = r;
					}
				}
				for (int j = 0; j < n; j++)
				{
					(m[c, j], m[p, j]) = (m[p, j], m[c, j]);
				}
				(x[c], x[p]) = (x[p], x[c]);
				for (int r = c + 1; r < n; r++)
				{
					double factor = m[r, c] / m[c, c];
					for (int j = c; j < n; j++)
					{
						m[r, j] -= factor * m[c, j];
					}
					x[r] -= factor * x[c];
				}
			}
			for (int r = n - 1; r >= 0; r--)
			{
				for (int j = r + 1; j < n; j++)
				{
					x[r] -= m[r, j] * x[j];
				}
				x[r] /= m[r, r];
			}
			return x;
		}
	}
}
