// A stand-in for SQL Server used only to run this project here: a TDS endpoint that Mono's
// System.Data.SqlClient connects to unchanged, handing statements to MariaDB through MySqlConnector.
// This file: the translation of the T-SQL forms this project sends into MariaDB statements
// (the session runs them with sql_mode=MSSQL, which keeps [bracket] names as they are).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	internal enum StatementKind { Sql, Call, SetRole, NoOp }

	/// <summary>One translated statement.</summary>
	internal sealed class Statement
	{
		public StatementKind Kind;
		public string Text;                   // Sql: the MariaDB text; SetRole: the role expression
		public string Procedure;              // Call: procedure name
		public List<string> Arguments;        // Call: argument texts, in order
		public bool IsSelect;
		public Dictionary<int, string> Hints; // result column ordinal -> T-SQL integer type (COUNT, CAST)
	}

	internal sealed class TranslateException : Exception
	{
		public TranslateException(string message) : base(message) { }
	}

	internal static class SqlTranslator
	{
		private enum K { Space, Str, Bracket, Quoted, Word, Num, Var, Sym }

		private struct Tok
		{
			public K Kind; public string Text;
			public Tok(K kind, string text) { Kind = kind; Text = text; }
			public bool Is(string word) { return (Kind == K.Word || Kind == K.Sym) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
			public override string ToString() { return Text; }
		}

		// SqlClient's CommandBehavior.SchemaOnly wrapper.
		private static readonly Regex FmtOnly = new Regex(@"^\s*SET\s+FMTONLY\s+OFF\s*;\s*SET\s+FMTONLY\s+ON\s*;(.*?)(\s*SET\s+FMTONLY\s+OFF\s*;?)?\s*$",
			RegexOptions.Singleline | RegexOptions.IgnoreCase);

		// Words that start a statement; any other first word of a batch is a procedure call without EXEC.
		private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "SET", "CREATE", "DROP", "ALTER", "CALL", "BEGIN", "COMMIT",
			"ROLLBACK", "DECLARE", "IF", "TRUNCATE", "SHOW", "USE", "START", "SAVEPOINT", "RELEASE", "REPLACE", "GRANT",
			"EXPLAIN", "DO", "LOCK", "UNLOCK", "PREPARE", "DEALLOCATE", "DESCRIBE", "VALUES", "WHILE", "RETURN"
		};

		// SET options SqlClient or the project sends that have no MariaDB meaning.
		private static readonly HashSet<string> IgnoredSets = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"DEADLOCK_PRIORITY", "NOCOUNT", "FMTONLY", "NO_BROWSETABLE"
		};

		private static readonly HashSet<string> IntTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"bigint", "int", "smallint", "tinyint"
		};

		/// <summary>@@DBTS: the database's last used row version, kept in the sequence dbts (NOCACHE) that the
		/// triggers stamp Version from.</summary>
		public const string Dbts = "(SELECT next_not_cached_value - 1 FROM dbts)";

		/// <summary>Translates a batch; fmtOnly tells it was wrapped in SET FMTONLY ON (metadata only).</summary>
		public static List<Statement> Translate(string sql, out bool fmtOnly)
		{
			Match m = FmtOnly.Match(sql);
			fmtOnly = m.Success;
			if (fmtOnly) sql = m.Groups[1].Value;

			var result = new List<Statement>();
			List<Tok> all = Tokenize(sql);
			var current = new List<Tok>();
			for (int i = 0; i <= all.Count; i++)
			{
				if (i < all.Count && !all[i].Is(";")) { current.Add(all[i]); continue; }
				List<Tok> sig = current.FindAll(t => t.Kind != K.Space);
				if (sig.Count > 0) result.Add(TranslateStatement(current, sig, result.Count == 0));
				current = new List<Tok>();
			}
			return result;
		}

		private static Statement TranslateStatement(List<Tok> tokens, List<Tok> sig, bool firstInBatch)
		{
			Tok first = sig[0];
			if (first.Is("SET") && sig.Count > 1 && IgnoredSets.Contains(sig[1].Text))
				return new Statement { Kind = StatementKind.NoOp };
			if (first.Is("EXEC") || first.Is("EXECUTE"))
				return TranslateCall(sig, 1);
			if (firstInBatch && (first.Kind == K.Bracket || (first.Kind == K.Word && !Keywords.Contains(first.Text))))
				return TranslateCall(sig, 0);

			var st = new Statement { Kind = StatementKind.Sql, IsSelect = first.Is("SELECT") };
			string limit = null;
			var output = new List<Tok>(tokens);
			if (st.IsSelect)
			{
				int at = output.IndexOf(first) + 1;
				int next = NextSig(output, at);
				if (next >= 0 && (output[next].Is("DISTINCT") || output[next].Is("ALL"))) next = NextSig(output, next + 1);
				if (next >= 0 && output[next].Is("TOP"))
				{
					int n = NextSig(output, next + 1), end = n;
					if (n >= 0 && output[n].Is("("))
					{
						int v = NextSig(output, n + 1);
						end = v >= 0 ? NextSig(output, v + 1) : -1;
						if (end < 0 || !output[end].Is(")")) throw new TranslateException("TOP (n) is not closed");
						n = v;
					}
					if (n < 0 || (output[n].Kind != K.Num && output[n].Kind != K.Var)) throw new TranslateException("TOP needs a number");
					limit = output[n].Text;
					output.RemoveRange(next, end - next + 1);
				}
				st.Hints = SelectHints(output.FindAll(t => t.Kind != K.Space));
				// OPTION (FAST n) and other query hints at the end of a SELECT
				int last = LastSig(output, output.Count - 1);
				if (last >= 0 && output[last].Is(")"))
				{
					int depth = 0, open = last;
					for (; open >= 0; open--)
					{
						if (output[open].Is(")")) depth++;
						else if (output[open].Is("(") && --depth == 0) break;
					}
					int option = open > 0 ? LastSig(output, open - 1) : -1;
					if (option >= 0 && output[option].Is("OPTION")) output.RemoveRange(option, output.Count - option);
				}
			}

			var sb = new StringBuilder();
			for (int i = 0; i < output.Count; i++)
			{
				Tok t = output[i];
				int next = NextSig(output, i + 1);
				if ((t.Is("dbo") || (t.Kind == K.Bracket && t.Text.Equals("[dbo]", StringComparison.OrdinalIgnoreCase)))
					&& next >= 0 && output[next].Is("."))
				{
					i = next; // schema prefix: MariaDB would take it for a database name
					continue;
				}
				if (t.Kind == K.Var && t.Text.Equals("@@DBTS", StringComparison.OrdinalIgnoreCase)) sb.Append(Dbts);
				else if (t.Is("GETDATE")) sb.Append("NOW");
				else if (t.Kind == K.Word && IntTypes.Contains(t.Text) && IsCastTarget(output, i)) sb.Append("SIGNED");
				else sb.Append(t.Text);
			}
			if (limit != null) sb.Append(" LIMIT ").Append(limit);
			st.Text = sb.ToString().Trim();
			return st;
		}

		/// <summary>EXEC name args / a bare procedure name and args: args separated by top-level commas.</summary>
		private static Statement TranslateCall(List<Tok> sig, int start)
		{
			int i = start;
			var parts = new List<string>();
			while (i < sig.Count && (sig[i].Kind == K.Word || sig[i].Kind == K.Bracket))
			{
				string part = sig[i].Kind == K.Bracket ? sig[i].Text.Substring(1, sig[i].Text.Length - 2).Replace("]]", "]") : sig[i].Text;
				if (!part.Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.Add(part);
				i++;
				if (i < sig.Count && sig[i].Is(".")) i++; else break;
			}
			if (parts.Count == 0) throw new TranslateException("EXEC without a procedure name");
			string name = string.Join(".", parts);

			var args = new List<string>();
			var arg = new StringBuilder();
			int depth = 0;
			for (; i < sig.Count; i++)
			{
				Tok t = sig[i];
				if (t.Is("(")) depth++;
				if (t.Is(")")) depth--;
				if (depth == 0 && t.Is(","))
				{
					args.Add(arg.ToString().Trim());
					arg.Clear();
					continue;
				}
				if (t.Kind == K.Var && i + 1 < sig.Count && sig[i + 1].Is("=") && arg.Length == 0)
					throw new TranslateException("named EXEC arguments (" + t.Text + " = ...) are not handled by the stand-in");
				if (t.Kind == K.Var && t.Text.Equals("@@DBTS", StringComparison.OrdinalIgnoreCase)) arg.Append(Dbts);
				else arg.Append(t.Text).Append(' ');
			}
			if (arg.Length > 0 || args.Count > 0) args.Add(arg.ToString().Trim());

			if (name.Equals("sp_setapprole", StringComparison.OrdinalIgnoreCase))
			{
				if (args.Count < 1) throw new TranslateException("sp_setapprole needs a role name");
				return new Statement { Kind = StatementKind.SetRole, Text = args[0] };
			}
			return new Statement { Kind = StatementKind.Call, Procedure = name, Arguments = args };
		}

		/// <summary>T-SQL result types of select-list items whose MariaDB type differs: COUNT(...) is int,
		/// CAST(x AS int/bigint/...) keeps its type (MariaDB's SIGNED is bigint, or int for short values).</summary>
		private static Dictionary<int, string> SelectHints(List<Tok> sig)
		{
			var hints = new Dictionary<int, string>();
			int item = 0, depth = 0, itemStart = 1;
			if (itemStart < sig.Count && (sig[itemStart].Is("DISTINCT") || sig[itemStart].Is("ALL"))) itemStart++;
			for (int i = itemStart; i <= sig.Count; i++)
			{
				bool end = i == sig.Count || (depth == 0 && (sig[i].Is("FROM") || sig[i].Is("INTO") || sig[i].Is("WHERE")
					|| sig[i].Is("GROUP") || sig[i].Is("ORDER") || sig[i].Is("UNION") || sig[i].Is("HAVING")));
				if (end || (depth == 0 && sig[i].Is(",")))
				{
					if (i == itemStart) return hints;
					if (sig[itemStart].Is("*") || (i - itemStart >= 3 && sig[itemStart + 1].Is(".") && sig[itemStart + 2].Is("*")))
						return new Dictionary<int, string>(); // a star: item numbers no longer match column ordinals
					if (sig[itemStart].Is("COUNT") && itemStart + 1 < i && sig[itemStart + 1].Is("("))
						hints[item] = "int";
					else if (sig[itemStart].Is("CAST") && itemStart + 1 < i && sig[itemStart + 1].Is("("))
					{
						int close = MatchingClose(sig, itemStart + 1);
						if (close > 0 && IntTypes.Contains(sig[close - 1].Text) && sig[close - 2].Is("AS"))
							hints[item] = sig[close - 1].Text.ToLowerInvariant();
					}
					if (end) return hints;
					item++;
					itemStart = i + 1;
					continue;
				}
				if (sig[i].Is("(")) depth++;
				else if (sig[i].Is(")")) depth--;
			}
			return hints;
		}

		private static int MatchingClose(List<Tok> sig, int open)
		{
			int depth = 0;
			for (int i = open; i < sig.Count; i++)
			{
				if (sig[i].Is("(")) depth++;
				else if (sig[i].Is(")") && --depth == 0) return i;
			}
			return -1;
		}

		private static bool IsCastTarget(List<Tok> tokens, int i)
		{
			int prev = LastSig(tokens, i - 1), next = NextSig(tokens, i + 1);
			return prev >= 0 && tokens[prev].Is("AS") && next >= 0 && tokens[next].Is(")");
		}

		private static int NextSig(List<Tok> tokens, int i)
		{
			for (; i < tokens.Count; i++) if (tokens[i].Kind != K.Space) return i;
			return -1;
		}

		private static int LastSig(List<Tok> tokens, int i)
		{
			for (; i >= 0; i--) if (tokens[i].Kind != K.Space) return i;
			return -1;
		}

		/// <summary>Splits T-SQL into strings, [names], "names", words, numbers, @variables, symbols and
		/// whitespace; comments become whitespace.</summary>
		private static List<Tok> Tokenize(string s)
		{
			var tokens = new List<Tok>();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				int start = i;
				if (char.IsWhiteSpace(c))
				{
					while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
					tokens.Add(new Tok(K.Space, " "));
				}
				else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
				{
					while (i < s.Length && s[i] != '\n') i++;
					tokens.Add(new Tok(K.Space, " "));
				}
				else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
				{
					int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
					i = end < 0 ? s.Length : end + 2;
					tokens.Add(new Tok(K.Space, " "));
				}
				else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
				{
					i = Quoted(s, c == '\'' ? i : i + 1, '\'');
					tokens.Add(new Tok(K.Str, s.Substring(start, i - start)));
				}
				else if (c == '[')
				{
					i = Quoted(s, i, ']');
					tokens.Add(new Tok(K.Bracket, s.Substring(start, i - start)));
				}
				else if (c == '"')
				{
					i = Quoted(s, i, '"');
					tokens.Add(new Tok(K.Quoted, s.Substring(start, i - start)));
				}
				else if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
				{
					i++;
					while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
					tokens.Add(new Tok(c == '@' ? K.Var : K.Word, s.Substring(start, i - start)));
				}
				else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
				{
					i++;
					while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
					tokens.Add(new Tok(K.Num, s.Substring(start, i - start)));
				}
				else
				{
					i++;
					tokens.Add(new Tok(K.Sym, c.ToString()));
				}
			}
			return tokens;
		}

		/// <summary>End of a quoted token starting at open; the closing quote doubled is an escape.</summary>
		private static int Quoted(string s, int open, char close)
		{
			int i = open + 1;
			while (i < s.Length)
			{
				if (s[i] == close)
				{
					if (i + 1 < s.Length && s[i + 1] == close) { i += 2; continue; }
					return i + 1;
				}
				i++;
			}
			throw new TranslateException("unclosed " + s[open] + " in the statement");
		}
	}
}
