/*
 * Defines the contract that every solver class here implements. Info gives the SMath Term for the
 * function, GetTermInfo gives its description, and the two evaluation methods return a bool that
 * is marshalled as a single byte.
 */
namespace IntelODESolverLibrary 
{ 
    public interface IFunction
    {
        SMath.Manager.Term Info { get; }
        SMath.Manager.TermInfo GetTermInfo(string lang);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ExpressionEvaluation(SMath.Manager.Term value, SMath.Manager.Term[][] args, ref SMath.Math.Store context, ref SMath.Manager.Term[] result);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool NumericEvaluation(SMath.Manager.Term value, SMath.Math.Numeric.TNumber[] args, ref SMath.Math.Numeric.TNumber result);
    }
}
