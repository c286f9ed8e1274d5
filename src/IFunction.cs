namespace IntelODESolverLibrary 
{ 
    /// <summary>
    /// Contract each solver class implements so the host can list, describe and evaluate it as a
    /// function.
    /// </summary>
    public interface IFunction
    {
        SMath.Manager.Term Info { get; }
        SMath.Manager.TermInfo GetTermInfo(string lang);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ExpressionEvaluation(SMath.Manager.Term p0, SMath.Manager.Term[][] p1, ref SMath.Math.Store p2, ref SMath.Manager.Term[] p3);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool NumericEvaluation(SMath.Manager.Term p0, SMath.Math.Numeric.TNumber[] p1, ref SMath.Math.Numeric.TNumber p2);
    }
}
