// Stand-in for the maker's Welririx core (results, data services, business component base):
// only the members the catalog module calls, doing the real work on PostgreSQL through Npgsql.
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using Npgsql;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Core
{
	public enum ResultSeverity { Success, NoDataFound, Warning, Error }

	/// <summary>Outcome of a call: a code, a severity and a message; + keeps the worse of two.</summary>
	public class Result
	{
		public static readonly Result Success = new Result(0, ResultSeverity.Success, null);
		public static readonly Result NoDataFound = new Result(0, ResultSeverity.NoDataFound, "No data found.");
		public long Code;
		public ResultSeverity Severity;
		public string Message;

		public Result(long code, ResultSeverity severity, string message, Exception ex = null)
		{
			Code = code;
			Severity = severity;
			Message = ex == null ? message : message + ": " + ex.Message;
		}

		public bool IsSuccess => Severity < ResultSeverity.Error;
		public bool HasFailed => !IsSuccess;
		public bool IsNoDataFound => Severity == ResultSeverity.NoDataFound;

		public static Result operator +(Result a, Result b) => b.Severity > a.Severity ? b : a;
	}

	/// <summary>A failed Result thrown as an exception.</summary>
	public class ResultException : Exception
	{
		public Result Result;

		public ResultException(Result result) : base(result.Message)
		{
			Result = result;
		}
	}

	/// <summary>Creates components and applets by type name from the loaded assemblies.</summary>
	public static class ServerApplication
	{
		public static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);

		public static IComponent NewComponent(string name, IComponent parent, User user)
		{
			IComponent c = (IComponent) Activator.CreateInstance(FindType(name));
			c.Owner = parent;
			return c;
		}
	}
}

namespace Welririx.Core.AccessControl
{
	/// <summary>Sign-in stand-in: the signed-in employee is the "Employee" setting of Web.config.</summary>
	public class User
	{
		public string Employee => ConfigurationManager.AppSettings["Employee"];
	}
}

namespace Welririx.Core.Data
{
	public enum ComparisonOperator { Equals, EqualsTo }

	/// <summary>One equality condition of a search.</summary>
	public interface IDOperative
	{
		string Column { get; }
		object Value { get; }
	}

	/// <summary>Condition on a common id "Entity.Col.Path": the search view's column "Col.Path".</summary>
	public class IDOperativeByCommonID : IDOperative
	{
		public string Column { get; }
		public object Value { get; }

		public IDOperativeByCommonID(string module, string commonId, ComparisonOperator op, object value)
		{
			Column = commonId.Substring(commonId.IndexOf('.') + 1);
			Value = value;
		}
	}

	/// <summary>The conditions of a search.</summary>
	public class DBOperativeCollection : ArrayList
	{
	}

	/// <summary>A component tree's PostgreSQL connection and its open transaction, if any.</summary>
	public class DataProvider
	{
		internal NpgsqlConnection Connection;
		internal NpgsqlTransaction Transaction;

		internal static NpgsqlConnection Open()
		{
			NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.AppSettings["ConnectionString"]);
			con.Open();
			return con;
		}

		public Result Begin()
		{
			Connection?.Dispose();
			Connection = Open();
			Transaction = Connection.BeginTransaction();
			return Result.Success;
		}

		public Result End(bool commit)
		{
			if (Transaction == null)
				return Result.Success;
			try
			{
				if (commit)
					Transaction.Commit();
				else
					Transaction.Rollback();
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(6001, ResultSeverity.Error, "Transaction failed", ex);
			}
			finally
			{
				Transaction = null;
				Connection.Dispose();
				Connection = null;
			}
		}
	}

	/// <summary>Runs SQL with positional parameters @p0.. on a provider, inside its open transaction.</summary>
	public static class DataServices
	{
		public static Result ExecSQL(DataProvider provider, string sql, object[] parameters, ref DataSet ds)
		{
			NpgsqlConnection con = provider.Connection ?? DataProvider.Open();
			try
			{
				NpgsqlCommand cmd = new NpgsqlCommand(sql, con, provider.Transaction);
				for (int i = 0; parameters != null && i < parameters.Length; i++)
					cmd.Parameters.AddWithValue("p" + i, parameters[i] ?? DBNull.Value);
				ds = new DataSet();
				new NpgsqlDataAdapter(cmd).Fill(ds);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(6000, ResultSeverity.Error, "Database error", ex);
			}
			finally
			{
				if (con != provider.Connection)
					con.Dispose();
			}
		}
	}
}

namespace Welririx.Core.Business
{
	/// <summary>A business component: owns, or shares with its owner, a provider and its transaction.</summary>
	public interface IComponent
	{
		IComponent Owner { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		DataProvider GetProvider();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
		Result Add();
	}

	/// <summary>Base of the business components.</summary>
	public abstract class Component : IComponent
	{
		private DataProvider m_Provider;
		public IComponent Owner { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }

		public DataProvider GetProvider() => Owner != null ? Owner.GetProvider() : m_Provider ?? (m_Provider = new DataProvider());
		public Result BeginTransaction() => GetProvider().Begin();
		public Result CommitTransaction() => GetProvider().End(true);
		public Result RollBackTransaction() => GetProvider().End(false);
		public virtual Result Add() => Result.Success;

		/// <summary>Runs SQL on this component's provider; throws a ResultException when it fails.</summary>
		protected DataTable Query(string sql, params object[] args)
		{
			DataSet ds = null;
			Result r = DataServices.ExecSQL(GetProvider(), sql, args, ref ds);
			if (r.HasFailed)
				throw new ResultException(r);
			return ds.Tables.Count > 0 ? ds.Tables[0] : null;
		}
	}

	/// <summary>A collection of components that share their owner's provider.</summary>
	public class ComponentCollection : Component, IEnumerable
	{
		protected ArrayList Items = new ArrayList();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();

		public Result Remove(IComponent c)
		{
			Items.Remove(c);
			return Result.Success;
		}

		public Result Clear()
		{
			Items.Clear();
			return Result.Success;
		}
	}
}
