/*
 * Builds a SQL WHERE fragment plus its positional string arguments for the data-access query
 * methods. Each AddWhere call appends one clause made of the column, an operator and ?
 * placeholders, and adds the matching values to Args in the same order. GetQuery joins all clauses
 * with AND, or with OR when IsAndType is false, so one condition cannot mix the two.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.Database
{
	public class WhereCondition
	{
		public enum TypeExpression
		{
			GreaterThan,
			GreaterThanOrEqual,
			LessThan,
			LessThanOrEqual,
			Equal,
			NotEqual,
			Is,
			IsNot,
			In,
			Like,
			/// <summary>
			/// These aliases share Equal's value, so the switches below handle them through the
			/// Equal case.
			/// </summary>
			EqualsComplete = Equal,
			EQUALTO = Equal,
			IsEqual = Equal
		}

		/// <summary>
		/// Clauses and Args line up only in order: an In clause adds one entry here but one Args
		/// entry per value.
		/// </summary>
		public List<string> WhereClause { get; private set; }

		public List<string> Args { get; private set; }

		public bool IsAndType { get; set; }

		public WhereCondition()
		{
			WhereClause = new List<string>();
			Args = new List<string>();
			IsAndType = true;
		}

		public WhereCondition(string column, TypeExpression exprType, string value)
		{
			WhereClause = new List<string>();
			Args = new List<string>();
			// Column text is inserted as given, unquoted. Example: ("age", GreaterThan, "30")
			// gives "age>?" with arg "30"; Is gives "x IS ?".
			string whereString = column + GetExpressionSql(exprType) + "?" + GetEndingExpressionSql(exprType);
			WhereClause.Add(whereString);
			Args.Add(value);
			IsAndType = true;
		}

		public void AddWhere(string column, TypeExpression exprType, string value)
		{
			string whereString = column + GetExpressionSql(exprType) + "?" + GetEndingExpressionSql(exprType);
			WhereClause.Add(whereString);
			Args.Add(value);
		}

		public void AddWhere<T>(Expression<Func<T, string>> column, TypeExpression exprType, string value)
		{
			AddWhere(MembersOf<T>.GetName(column), exprType, value);
		}

		public void AddWhere(string column, TypeExpression exprType, int value)
		{
			// The number is stored in its string form and passed as a string.
			AddWhere(column, exprType, value.ToString());
		}

		public void AddWhere(string column, TypeExpression exprType, IEnumerable<string> args)
		{
			var bindStr = string.Empty;
			var n = 0;
			// Example: three values give "code IN (?,?,?)" and no values give "code IN ()". args
			// is enumerated twice, once here for placeholders and once for Args.
			foreach (object value in args)
			{
				if (n > 0)
				{
					bindStr += ",";
				}
				bindStr += "?";
				n++;
			}
			var whereString = column + GetExpressionSql(exprType) + bindStr + GetEndingExpressionSql(exprType);
			WhereClause.Add(whereString);

			foreach (var arg in args)
			{
				Args.Add(arg);
			}
		}

		public string GetQuery()
		{
			var sb = new StringBuilder();
			sb.Append(" WHERE ");
			int n = 0;
			var length = WhereClause.Count;
			if (length < 1)
			{
				// An empty condition gives an empty string, so callers append nothing; otherwise
				// the result starts with a space so it can follow a table name directly.
				return string.Empty;
			}

			foreach (var where in WhereClause)
			{
				if (n != 0)
				{
					if (IsAndType)
					{
						sb.Append(" AND ");
					}
					else
					{
						sb.Append(" OR ");
					}
				}
				sb.Append(where);
				n++;
			}
			return sb.ToString();
		}

		private string GetExpressionSql(TypeExpression exprType)
		{
			switch (exprType)
			{
				case TypeExpression.GreaterThan:
					return ">";
				case TypeExpression.GreaterThanOrEqual:
					return ">=";
				case TypeExpression.LessThan:
					return "<";
				case TypeExpression.LessThanOrEqual:
					return "<=";
				case TypeExpression.Equal:
					return "=";
				case TypeExpression.NotEqual:
					return "!=";
				case TypeExpression.Is:
					return " IS ";
				case TypeExpression.IsNot:
					return " IS NOT ";
				case TypeExpression.In:
					return " IN (";
				case TypeExpression.Like:
					return " LIKE ";
				default:
					// Reached only for values outside the enum, such as a cast integer.
					throw new NotSupportedException("Cannot get SQL for: " + exprType);
			}
		}

		private string GetEndingExpressionSql(TypeExpression exprType)
		{
			switch (exprType)
			{
				case TypeExpression.GreaterThan:
				case TypeExpression.GreaterThanOrEqual:
				case TypeExpression.LessThan:
				case TypeExpression.LessThanOrEqual:
				case TypeExpression.Equal:
				case TypeExpression.NotEqual:
				case TypeExpression.Is:
				case TypeExpression.IsNot:
				case TypeExpression.Like:
					return string.Empty;
				case TypeExpression.In:
					return ")";
				default:
					throw new NotSupportedException("Cannot get SQL for: " + exprType);
			}
		}
	}
}
