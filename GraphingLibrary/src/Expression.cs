using System;
using System.Collections.Generic;
using System.Globalization;

namespace GraphingLibrary
{
	/// <summary>
	/// A function of x read from text: numbers, x, pi, e, deg, + - * / % ^, unary minus,
	/// parentheses and the functions of FormMain.strFunctions, in any letter case. ^ binds tighter
	/// than unary minus and groups to the right (-x^2 is -(x^2), 2^3^2 is 2^9). A text that cannot
	/// be read gives IsValid false and evaluates to NaN.
	/// </summary>
	public class Expression : IEvaluatable
	{
		static Dictionary<string, Func<double, double>> functions = new Dictionary<string, Func<double, double>> {
			{ "abs", Math.Abs }, { "floor", Math.Floor }, { "round", Math.Round },
			{ "sign", v => double.IsNaN(v) ? v : Math.Sign(v) },
			{ "sqrt", Math.Sqrt }, { "exp", Math.Exp }, { "ln", Math.Log }, { "log", Math.Log10 },
			{ "sin", Math.Sin }, { "cos", Math.Cos }, { "tan", Math.Tan },
			{ "arcsin", Math.Asin }, { "arccos", Math.Acos }, { "arctan", Math.Atan },
			{ "sinh", Math.Sinh }, { "cosh", Math.Cosh }, { "tanh", Math.Tanh },
			{ "arcsinh", v => Math.Log(v + Math.Sqrt(v * v + 1)) },
			{ "arccosh", v => Math.Log(v + Math.Sqrt(v * v - 1)) },
			{ "arctanh", v => 0.5 * Math.Log((1 + v) / (1 - v)) },
			// The one-argument power is the inverse of log, as exp is of ln.
			{ "pow", v => Math.Pow(10, v) },
			{ "sec", v => 1 / Math.Cos(v) }, { "cosec", v => 1 / Math.Sin(v) }, { "cot", v => 1 / Math.Tan(v) },
			{ "sech", v => 1 / Math.Cosh(v) }, { "csch", v => 1 / Math.Sinh(v) }, { "coth", v => 1 / Math.Tanh(v) } };

		string text;
		string s;
		int pos;
		Func<double, double> function;

		public Expression(string text)
		{
			this.text = text;
			s = (text ?? "").ToLower().Replace(" ", "");
			try
			{
				function = Sum();
				// Anything left over, such as an extra ')', makes the whole text invalid.
				if (pos < s.Length)
					function = null;
			}
			catch (FormatException)
			{
				function = null;
			}
		}

		public bool IsValid
		{
			get { return function != null; }
		}

		public double Evaluate(double x)
		{
			return function == null ? double.NaN : function(x);
		}

		public override string ToString()
		{
			return text;
		}

		// sum = product {(+|-) product}
		Func<double, double> Sum()
		{
			Func<double, double> a = Product();
			while (pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
			{
				Func<double, double> l = a;
				char op = s[pos++];
				Func<double, double> r = Product();
				if (op == '+') a = x => l(x) + r(x);
				else a = x => l(x) - r(x);
			}
			return a;
		}

		// product = unary {(*|/|%) unary}
		Func<double, double> Product()
		{
			Func<double, double> a = Unary();
			while (pos < s.Length && (s[pos] == '*' || s[pos] == '/' || s[pos] == '%'))
			{
				Func<double, double> l = a;
				char op = s[pos++];
				Func<double, double> r = Unary();
				if (op == '*') a = x => l(x) * r(x);
				else if (op == '/') a = x => l(x) / r(x);
				else a = x => l(x) % r(x);
			}
			return a;
		}

		// unary = (-|+) unary | primary [^ unary]
		Func<double, double> Unary()
		{
			if (pos < s.Length && (s[pos] == '-' || s[pos] == '+'))
			{
				bool minus = s[pos++] == '-';
				Func<double, double> u = Unary();
				return minus ? (x => -u(x)) : u;
			}
			Func<double, double> a = Primary();
			if (pos < s.Length && s[pos] == '^')
			{
				pos++;
				Func<double, double> r = Unary();
				return x => Math.Pow(a(x), r(x));
			}
			return a;
		}

		// primary = number | ( sum ) | x | pi | e | deg | function ( sum )
		Func<double, double> Primary()
		{
			if (pos >= s.Length)
				throw new FormatException();
			int start = pos;
			if (char.IsDigit(s[pos]) || s[pos] == '.')
			{
				while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
					pos++;
				double v = double.Parse(s.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
				return x => v;
			}
			if (s[pos] == '(')
				return Parenthesis();
			while (pos < s.Length && char.IsLetter(s[pos]))
				pos++;
			string name = s.Substring(start, pos - start);
			Func<double, double> f;
			if (functions.TryGetValue(name, out f) && pos < s.Length && s[pos] == '(')
			{
				Func<double, double> a = Parenthesis();
				return x => f(a(x));
			}
			switch (name)
			{
				case "x": return x => x;
				case "pi": return x => Math.PI;
				case "e": return x => Math.E;
				case "deg": return x => Math.PI / 180;
			}
			throw new FormatException();
		}

		Func<double, double> Parenthesis()
		{
			pos++;
			Func<double, double> a = Sum();
			if (pos >= s.Length || s[pos] != ')')
				throw new FormatException();
			pos++;
			return a;
		}
	}
}
