// Stand-in for the worksheet host's types (SMath.*) that the plug-in, the example and the tests
// call; the real host can't be had here. Plain: terms, a real matrix, a context and a postfix
// evaluator.
namespace SMath.Manager
{
	public enum TermType { Function, Operand }

	public enum ArgumentSections { SectionOut, SectionIn, SectionFlags }

	public enum FunctionSections { NoFlags }

	// One token of an expression: a number, a name or a function with its argument count.
	public class Term
	{
		public string Text;
		public TermType Type;
		public int ChildCount;

		public Term(string text, TermType type, int childCount)
		{
			this.Text = text;
			this.Type = type;
			this.ChildCount = childCount;
		}
	}

	public class ArgumentInfo
	{
		public ArgumentSections Section;

		public ArgumentInfo(ArgumentSections section)
		{
			this.Section = section;
		}
	}

	// What a function tells the host about itself.
	public class TermInfo
	{
		public string Text;
		public TermType Type;
		public string Description;
		public FunctionSections Sections;
		public bool Enabled;
		public ArgumentInfo[] Arguments;

		public TermInfo(string text, TermType type, string description, FunctionSections sections, bool enabled, ArgumentInfo[] arguments)
		{
			this.Text = text;
			this.Type = type;
			this.Description = description;
			this.Sections = sections;
			this.Enabled = enabled;
			this.Arguments = arguments;
		}
	}

	// What the host calls on a plug-in.
	public interface IPlugin : System.IDisposable
	{
		TermInfo[] GetTermInfo(string lang);
		bool ExpressionEvaluation(Term root, Term[][] args, ref SMath.Math.Store context, ref Term[] result);
	}
}

namespace SMath.Math.Numeric
{
	// A real matrix; a scalar is 1x1.
	public class TNumber
	{
		public double[,] Data;

		public TNumber(double[,] data)
		{
			this.Data = data;
		}

		public TNumber(double value) : this(new double[,] { { value } })
		{
		}
	}
}

namespace SMath.Math
{
	// The worksheet context: variables and user functions.
	public class Store
	{
		public System.Collections.Generic.Dictionary<string, SMath.Math.Numeric.TNumber> Variables = new System.Collections.Generic.Dictionary<string, SMath.Math.Numeric.TNumber>();
		public System.Collections.Generic.Dictionary<string, System.Func<SMath.Math.Numeric.TNumber[], SMath.Math.Numeric.TNumber>> Functions = new System.Collections.Generic.Dictionary<string, System.Func<SMath.Math.Numeric.TNumber[], SMath.Math.Numeric.TNumber>>();

		public Store Clone()
		{
			Store copy = new Store();
			copy.Variables = new System.Collections.Generic.Dictionary<string, SMath.Math.Numeric.TNumber>(this.Variables);
			copy.Functions = new System.Collections.Generic.Dictionary<string, System.Func<SMath.Math.Numeric.TNumber[], SMath.Math.Numeric.TNumber>>(this.Functions);
			return copy;
		}

		// Evaluates a postfix expression: an operand pushes a number or a variable's value, a
		// function pops its argument count of values and pushes the user function's result.
		public SMath.Math.Numeric.TNumber Evaluate(SMath.Manager.Term[] expression)
		{
			System.Collections.Generic.List<SMath.Math.Numeric.TNumber> stack = new System.Collections.Generic.List<SMath.Math.Numeric.TNumber>();
			foreach (SMath.Manager.Term term in expression)
			{
				double number;
				if (term.Type == SMath.Manager.TermType.Function)
				{
					int first = stack.Count - term.ChildCount;
					SMath.Math.Numeric.TNumber[] args = stack.GetRange(first, term.ChildCount).ToArray();
					stack.RemoveRange(first, term.ChildCount);
					stack.Add(this.Functions[term.Text](args));
				}
				else if (double.TryParse(term.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				{
					stack.Add(new SMath.Math.Numeric.TNumber(number));
				}
				else
				{
					stack.Add(this.Variables[term.Text]);
				}
			}
			return stack[stack.Count - 1];
		}
	}
}
