/*
 * Case-insensitive match of a string against a pattern or a list of terms. In a string pattern, %
 * matches any run of characters and \% matches a literal percent. A string array requires every
 * non-blank term to occur somewhere in the input. Null operands, or a left side that is not a
 * string, give false.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionLike : ExpressionCompare
	{
		public ExpressionLike(Expression where, Expression what)
            : base(where, what)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			object lo = Left.Evaluate(rootObject, hint);
			object ro = Right.Evaluate(rootObject, hint);
			if(lo == null || ro == null)return false;
			if(lo.GetType() == typeof(string))
			{
				if(ro.GetType() == typeof(string))return Like((string)lo, (string)ro);
				if(ro.GetType() == typeof(string[]))return Like((string)lo, (string[]) ro);
			}
			return false;
		}

		private bool Like(string left, string[] right)
		{
			if (left == null || right == null)
				return false;

			left = left.ToUpper();
			// Terms are trimmed and upper-cased, and blank ones are skipped, so an empty or
			// all-blank array matches any string.
			foreach (string str in right)
			{
				string rightItem = str.Trim().ToUpper();
				if (rightItem == "")
					continue;
				if (left.IndexOf(rightItem) == -1)
					return false;
			}

			return true;
		}

		private bool Like(string left, string right)
		{
			if (left == null || right == null)
				return false;

			left = left.ToUpper();
			right = right.ToUpper();

			// Escaped percent signs are swapped for a char-zero placeholder so the split ignores
			// them, and each segment restores them before it is compared.
			char f = Convert.ToChar(0);
			right = right.Replace("\\%", f.ToString());

			while(right.IndexOf("%%")>=0)right=right.Replace("%%","%");
		
			int lr = 0;
			
			string [] rights = right.Split('%');
			if(rights.Length == 0)return false;
			// With no wildcard, the whole pattern must equal the input.
			if(rights.Length == 1)return left == rights[0].Replace( f, '%' );
			if(rights[0] != "" && !left.StartsWith( rights[0].Replace( f, '%' )))return false;
			if(rights[rights.Length-1]!="" && !left.EndsWith(rights[rights.Length-1].Replace( f, '%' )))return false;

			// Segments must appear in order, each search starting just after the previous match.
			// For example, ABCDE against A%C%E finds A at 0, C at 2 and E at 4, so it matches.
			for(int i=0;i<rights.Length;i++)
			{
				string r = rights[i];
				if(r.Length == 0) continue;
				r = r.Replace( f, '%' );
				int z = left.IndexOf( r, lr );
				if(z == -1)return false;
				lr = z + r.Length;
			}
			return true;
		}

		public override Expression CreateCopy()
		{
            return new ExpressionLike(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
