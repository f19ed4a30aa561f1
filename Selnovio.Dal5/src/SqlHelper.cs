/*
 * Abstract query builder and runner shared by the provider helpers. It keeps one sql string that
 * fluent calls build up: select, append, update and delete restart it and clear _where, then
 * where, orderby and groupby add to its end. query, submit and get_first_cell run that string
 * through the conn, cmd and da objects that each subclass creates. Field values live in the
 * inherited dictionary: for_in_rows copies result rows into it, and append and update read it
 * back. Paging methods count rows, read curpage and page_param from the dictionary, restrict sql
 * to one page and write a new page_param token.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnovio.Global4;

namespace Selnovio.Dal5
{
	public abstract class SqlHelper : DictionaryExtend
	{
		public delegate void EeventHandle();
		public enum JsonFormat
		{
			obj = 1,
			arr = 2
		}

		public string action;
		public string tablename;
		protected string connstr;
		public string sql;

		public System.Data.DataTable datatable;

		protected System.Data.Common.DbConnection conn;
		protected System.Data.Common.DbDataAdapter da;
		protected System.Data.Common.DbCommand cmd;
		protected System.Data.Common.DbTransaction tran;


		public EeventHandle onsubmit;


		public void empty_event() { }
		/// <summary>
		/// Hides the base indexer to give string values; a null value comes back as null instead of
		/// failing on ToString.
		/// </summary>
		public string this[string field]
		{
			get
			{
				return base[field] == null ? null : base[field].ToString();
			}
			set
			{
				base[field] = value;
			}
		}
		/// <summary>
		/// Key column for get_prev_rows and get_next_rows.
		/// </summary>
		public string prikey = "id";
		/// <summary>
		/// Set by a subclass's onappend after an insert; keeps its previous value when the identity
		/// query yields DBNull.
		/// </summary>
		public long autoid = 0;

		public int pagesize = 10;
		public int curpage = 1;
		public long totalrows = 0;
		/// <summary>
		/// Set by get_total_rows as ceiling(totalrows / pagesize), e.g. 21 rows at 10 per page
		/// gives 3.
		/// </summary>
		public int totalpage = 0;

		/// <summary>
		/// Whether sql already has a where clause, so the next condition is joined with a connector
		/// instead of opening a new clause.
		/// </summary>
		protected bool _where = false;
		/// <summary>
		/// Fields set through columnvalue; update writes their values unquoted, as SQL expressions.
		/// </summary>
		List<string> columnvaluelist = new List<string>();

		/// <summary>
		/// Token of the form min_max_page, written by set_page_param; get_page_param parses the
		/// copy found in the dictionary.
		/// </summary>
		public string page_param;
		public long pagemin = 0;
		public long pagemax = 0;
		/// <summary>
		/// Row distance from the token's page to the requested page, (curpage - token page) *
		/// pagesize: from page 2 to 5 at 10 per page gives 30, and backwards gives a negative
		/// value.
		/// </summary>
		public int offset = 0;
		/// <summary>
		/// When true, get_page_param ignores request values and starts at page 1 with no key range.
		/// </summary>
		public bool page_param_reset = false;

		/// <summary>
		/// Rows in datatable after the last query; get_page_desc lowers it as it drops rows.
		/// </summary>
		public int resultcount = 0;
		public int for_in_idx = 0;


		public SqlHelper(string host, string username, string password, string database)
		{
		}
		public SqlHelper(string tablename)
		{
			this.tablename = tablename;
		}

		/// <summary>
		/// Quotes a value as a SQL string literal, turning each embedded single quote into
		/// &amp;#39; so the literal stays closed.
		/// </summary>
		string formatvalue(object value)
		{
			return "'" + value.ToString().Replace("'", "&#39;") + "'";
		}

		public SqlHelper adddt()
		{
			adddt(DateTime.Now);
			return this;
		}
		public SqlHelper adddt(ulong value)
		{
			return adddt(value.timestamp());
		}
		public SqlHelper adddt(string dt)
		{
			return adddt(dt.timestamp());
		}
		/// <summary>
		/// Stores date and time as two separate fields; the ulong and string overloads convert
		/// through timestamp() first.
		/// </summary>
		public SqlHelper adddt(DateTime dt)
		{
			keyvalue("date", dt.date()).keyvalue("time", dt.time());
			return this;
		}
		public SqlHelper addguid()
		{
			addguid(Guid.NewGuid());
			return this;
		}
		public SqlHelper addguid(Guid guid)
		{
			keyvalue("guid", guid.ToString());
			return this;
		}

		/// <summary>
		/// Sets a field and marks it raw: update writes it as given, while append still quotes it
		/// through formatvalue.
		/// </summary>
		public SqlHelper columnvalue(string field, object value)
		{
			keyvalue(field, value);
			columnvaluelist.Add(field);
			return this;
		}
		/// <summary>
		/// Builds an insert from fieldlist without running it, leaving out fields whose value
		/// converts to an empty string; e.g. name='a' and note='' give insert into t(name)
		/// values('a'). Call submit afterwards.
		/// </summary>
		public virtual SqlHelper append()
		{
			_where = false;
			List<string> key = new List<string>();
			List<string> val = new List<string>();
			foreach (string f in fieldlist)
			{
				if (string.IsNullOrEmpty(Convert.ToString(dict[f])))
				{
					continue;
				}
				key.Add(f);
				val.Add(formatvalue(dict[f]));
			}
			sql = "insert into " + tablename + "(" + key.Join() + ") values(" + val.Join() + ")";
			return this;
		}
		public virtual void onappend()
		{
		}

		/// <summary>
		/// Builds the set list with the same empty-value rule and no where clause, so add where
		/// before submit to limit which rows change.
		/// </summary>
		public virtual SqlHelper update()
		{
			_where = false;
			List<string> update_string = new List<string>();
			foreach (string f in fieldlist)
			{
				if (string.IsNullOrEmpty(Convert.ToString(dict[f])))
				{
					continue;
				}
				//不更安安全过滤,因为此时的值已经过过滤了的
				update_string.Add(f + "=" + (columnvaluelist.Contains(f) ? dict[f] : formatvalue(dict[f])));
			}
			sql = "update " + tablename + " set " + update_string.Join();
			return this;
		}
		public virtual void onupdate()
		{
		}

		/// <summary>
		/// Without a following where, the statement covers the whole table.
		/// </summary>
		public virtual SqlHelper delete()
		{
			_where = false;
			sql = "delete from " + tablename;
			return this;
		}

		/// <summary>
		/// True when the first cell converts to a non-empty string; no rows gives null and DBNull
		/// gives "", so both return false.
		/// </summary>
		public bool isexist(string sql)
		{
			return !string.IsNullOrEmpty(get_first_cell(sql));
		}
		public bool isexist()
		{
			return isexist(sql);
		}

		/// <summary>
		/// Appends the raw condition text, opening with where the first time after a statement
		/// start and with and afterwards.
		/// </summary>
		public virtual SqlHelper where(string where)
		{
			if (_where)
			{
				sql += " and ";
			}
			else
			{
				sql += " where ";
				_where = true;
			}
			sql += where;
			return this;
		}
		public SqlHelper where(string key, string value)
		{
			where(key, "=", value);
			return this;
		}
		public SqlHelper where(string key, string relation, string value)
		{
			where(key, relation, value, "and");
			return this;
		}
		/// <summary>
		/// Same joining rule with a caller-chosen connector; the pieces are joined without spaces,
		/// so where("id", "&gt;", "5") adds " where id&gt;5".
		/// </summary>
		public SqlHelper where(string key, string relation, string value, string join)
		{
			if (_where)
			{
				sql = sql + " " + join + " " + key + relation + value;
			}
			else
			{
				_where = true;
				sql = sql + " where " + key + relation + value;
			}
			return this;
		}

		public virtual void submit()
		{
			submit(sql);
		}
		/// <summary>
		/// Calls onsubmit before closing, so a hook can query on the same open connection; on error
		/// it closes and rethrows with the SQL text in front of the message.
		/// </summary>
		public virtual void submit(string sql)
		{
			try
			{
				cmd.CommandText = sql;
				cmd.Connection = conn;
				conn.Open();
				cmd.ExecuteScalar();
				if (onsubmit != null)
				{
					onsubmit();
				}
				conn.Close();
			}
			catch (Exception ex)
			{
				conn.Close();
				throw new Exception(sql + "," + ex.Message);
			}
		}

		public void Dispose()
		{
			if (conn != null)
			{
				conn.Dispose();
			}
		}

		public virtual SqlHelper query()
		{
			return query(sql);
		}
		/// <summary>
		/// Keeps only the first table of the filled DataSet and resets for_in_idx so for_in_rows
		/// restarts at row 0; failures close the connection and rethrow with the SQL text.
		/// </summary>
		public SqlHelper query(string sql)
		{
			try
			{
				for_in_idx = 0;
				DataSet ds = new DataSet();
				cmd.CommandText = sql;
				cmd.Connection = conn;
				conn.ConnectionString = connstr;
				conn.Open();
				da.SelectCommand = cmd;
				da.Fill(ds);
				datatable = ds.Tables[0];
				resultcount = datatable.Rows.Count;
				conn.Close();
			}
			catch (Exception ex)
			{
				conn.Close();
				throw new Exception(sql + "," + ex.Message);
			}
			return this;
		}
		public virtual SqlHelper select()
		{
			return select("*");
		}
		/// <summary>
		/// The field list is raw text, e.g. select("id,name").
		/// </summary>
		public virtual SqlHelper select(string field)
		{
			_where = false;
			sql = "select " + field + " from " + tablename;
			return this;
		}

		public string get_first_cell()
		{
			return get_first_cell(sql);
		}
		/// <summary>
		/// No rows makes ExecuteScalar return null, which converts to an empty string.
		/// </summary>
		public string get_first_cell(string sql)
		{
			try
			{
				conn.Open();
				cmd.CommandText = sql;
				cmd.Connection = conn;
				object rtn = cmd.ExecuteScalar();
				conn.Close();
				return Convert.ToString(rtn);
			}
			catch (Exception ex)
			{
				conn.Close();
				throw new Exception(sql + "," + ex.Message);
			}
		}

		/// <summary>
		/// Adds to the end of sql, so call it after all where calls.
		/// </summary>
		public SqlHelper orderby(string orderby)
		{
			sql = sql + " order by " + orderby;
			return this;
		}
		public SqlHelper groupby(string groupby)
		{
			sql = sql + " group by " + groupby;
			return this;
		}
		public virtual bool get_first_rows()
		{
			return get_first_rows(sql);
		}
		/// <summary>
		/// Loads the first result row into the dictionary; false when the query returns no rows.
		/// </summary>
		public bool get_first_rows(string sql)
		{
			return query(sql).for_in_rows();
		}
		public SqlHelper get_total_rows()
		{
			return get_total_rows(sql);
		}
		/// <summary>
		/// Only the sql parameter is rewritten, so the sql field stays as it was. The lazy pattern
		/// swaps everything from "select " up to the first "from " for a count: 'select id,name
		/// from t where x=1' becomes 'select count(*) from t where x=1'. Grouped queries are
		/// wrapped so groups are counted; 25 rows at 10 per page give totalpage 3.
		/// </summary>
		public SqlHelper get_total_rows(string sql)
		{
			if (string.IsNullOrEmpty(sql))
			{
				throw new Exception("SQL语句不能为空！");
			}
			sql = Regex.Replace(sql, "select .+?from ", "select count(*) from ");
			if (sql.IndexOf("group by") > -1)
			{
				sql = "select count(*) FROM (" + sql + ") as temp";
			}
			totalrows = Convert.ToInt64(get_first_cell(sql));
			totalpage = Convert.ToInt32(Math.Ceiling(totalrows * 1.0 / pagesize));
			return this;
		}

		/// <summary>
		/// Puts a condition right after "from tablename": an existing where becomes and, then the
		/// new where is inserted, so 'from t where a=1' becomes 'from t where c and a=1'. Nothing
		/// changes if the exact text is already in sql.
		/// </summary>
		public SqlHelper where_replace(string where)
		{
			if (sql.IndexOf(where) == -1)
			{
				sql = sql.Replace("from " + tablename + " where", "from " + tablename + " and ").Replace("from " + tablename, "from " + tablename + " where " + where);
			}
			return this;
		}
		/// <summary>
		/// Keyset paging on a descending key using top. It fetches the first page, the same key
		/// range again (offset 0), keys below pagemin (forward) or keys above pagemax (backward,
		/// ascending). A jump fetches max(pagesize, |offset|) rows and drops the first |offset| -
		/// pagesize: from page 2 to 4 at 10 per page, top 20, drop 10, keep 10. The result is
		/// re-sorted descending, and its first and last keys become pagemax and pagemin.
		/// </summary>
		public virtual SqlHelper get_page_desc(string sortkey)
		{
			// Must run before get_page_param, which clamps curpage to totalpage.
			get_total_rows();
			get_page_param();
			//跳页时取到目标页为止，查询后去掉前面的页
			sql = Regex.Replace(sql, @"^select", "select top " + Math.Max(pagesize, Math.Abs(offset)));

			if (pagemax == 0 && pagemin == 0 && offset == 0)
			{
				sql = sql + " order by " + sortkey + " desc";
			}
			else
			{
				if (offset == 0)
				{
					where_replace(sortkey + " between " + pagemin + " and " + pagemax);
				}
				else if (offset > 0)
				{
					where_replace(sortkey + "<" + pagemin);
					sql = sql + " order by " + sortkey + " desc";
				}
				else
				{
					where_replace(sortkey + ">" + pagemax);
					sql = sql + " order by " + sortkey + " asc";
				}
			}

			query();
			// resultcount shrinks with each dropped row so the min/max lookups below index rows
			// that still exist.
			for (int skip = Math.Abs(offset) - pagesize; skip > 0 && resultcount > 0; skip--, resultcount--)
			{
				datatable.Rows.RemoveAt(0);
			}
			data_table_sort(sortkey + " desc");
			if (resultcount > 0)
			{
				pagemax = Convert.ToInt64(datatable.Rows[0][sortkey]);
				pagemin = Convert.ToInt64(datatable.Rows[resultcount - 1][sortkey]);
			}
			page_param = "";
			set_page_param();
			return this;
		}
		public SqlHelper get_page_desc(string sortkey, int pagesize)
		{
			this.pagesize = pagesize;
			return get_page_desc(sortkey);
		}

		/// <summary>
		/// Fetches the top pagesize * curpage rows, so page 3 at 10 per page leaves all 30 rows in
		/// datatable.
		/// </summary>
		public virtual SqlHelper get_page_custom(string orderby)
		{
			get_total_rows();
			get_page_param();
			sql = Regex.Replace(sql, @"^select", "select top " + (pagesize * curpage));
			sql = sql + " order by " + orderby;
			query();
			set_page_param();
			return this;
		}
		public SqlHelper get_page_custom(string orderby, int pagesize)
		{
			this.pagesize = pagesize;
			return get_page_custom(orderby);
		}

		/// <summary>
		/// Base version returns without building or running any query.
		/// </summary>
		public virtual SqlHelper get_page_asc(string sortkey)
		{
			return this;
		}
		public SqlHelper get_page_asc(string sortkey, int pagesize)
		{
			this.pagesize = pagesize;
			return get_page_asc(sortkey);
		}

		public bool get_prev_rows(string id)
		{
			return get_prev_rows(id, null);
		}
		/// <summary>
		/// Adds a where that picks the row with the largest prikey below id, optionally within
		/// condition, and loads it; the select must already be in sql, and id and condition are
		/// inserted as text.
		/// </summary>
		public bool get_prev_rows(string id, string condition)
		{
			if (!string.IsNullOrEmpty(condition))
			{
				condition = " and " + condition;
			}
			return where(prikey + "=(select max(" + prikey + ") from " + tablename + " where " + prikey + "<" + id + condition + ")").query().for_in_rows();
		}

		public bool get_next_rows(string id)
		{
			return get_next_rows(id, null);
		}
		/// <summary>
		/// Mirror of get_prev_rows: picks the smallest prikey above id.
		/// </summary>
		public bool get_next_rows(string id, string condition)
		{
			if (!string.IsNullOrEmpty(condition))
			{
				condition = " and " + condition;
			}
			return where(prikey + "=(select min(" + prikey + ") from " + tablename + " where " + prikey + ">" + id + condition + ")").query().for_in_rows();
		}

		public virtual bool get_around_desc(string sortkey)
		{
			return true;
		}

		/// <summary>
		/// curpage is clamped into 1..totalpage, and the upper clamp runs last, so totalpage 0
		/// gives 0. A token such as '41_50_2' with curpage 4 at 10 per page sets pagemin 41,
		/// pagemax 50 and offset 20; a token with fewer than three parts throws.
		/// </summary>
		protected SqlHelper get_page_param()
		{
			if (page_param_reset)
			{
				pagemax = 0;
				pagemin = 0;
				curpage = 1;
				return this;
			}

			if (!string.IsNullOrEmpty(this["curpage"]))
			{
				curpage = Convert.ToInt32(this["curpage"]);
				if (curpage <= 1)
				{
					curpage = 1;
				}
				if (curpage >= totalpage)
				{
					curpage = totalpage;
				}
			}

			if (!string.IsNullOrEmpty(this["page_param"]))
			{
				string[] arr = this["page_param"].Split('_');
				pagemin = Convert.ToInt64(arr[0]);
				pagemax = Convert.ToInt64(arr[1]);
				int tmp_curpage = Convert.ToInt32(arr[2]);
				offset = (curpage - tmp_curpage) * pagesize;
			}
			return this;
		}
		protected SqlHelper set_page_param()
		{
			page_param = pagemin + "_" + pagemax + "_" + curpage;
			return this;
		}

		/// <summary>
		/// Replaces datatable with a sorted copy, using DataView sort syntax such as "id desc";
		/// resultcount is unchanged.
		/// </summary>
		public SqlHelper data_table_sort(string sort)
		{
			DataView dv = new DataView(datatable);
			dv.Sort = sort;
			datatable = dv.ToTable();
			return this;
		}

		//简化各种数据源的迭代
		public bool for_in_rows()
		{
			// Each call copies the next row's columns into the dictionary; at the end it resets to
			// 0 and returns false, so a while loop over it can be run again.
			if (for_in_idx >= resultcount)
			{
				for_in_idx = 0;
				return false;
			}
			DataRow row = datatable.Rows[for_in_idx++];
			foreach (DataColumn column in datatable.Columns)
			{
				keyvalue(column.ColumnName, row[column.ColumnName]);
			}
			return true;
		}
		public bool for_in_rows(int idx)
		{
			for_in_idx = idx;
			return for_in_rows();
		}

		public virtual SqlHelper Factory(string identity)
		{
			return this;
		}
		/// <summary>
		/// Needs datatable from an earlier query; returns the column's .NET type name, such as
		/// Int64.
		/// </summary>
		public override string gettype(string field)
		{
			return datatable.Columns[field].DataType.Name;
		}

		/// <summary>
		/// key and idx are column ordinals; a later row with the same key overwrites an earlier
		/// one.
		/// </summary>
		public SqlHelper toDict(int key, int idx)
		{
			foreach (DataRow row in datatable.Rows)
			{
				dict[Convert.ToString(row[key])] = Convert.ToString(row[idx]);
			}
			return this;
		}

		public string toJson()
		{
			return toJson(JsonFormat.obj, 0);
		}
		/// <summary>
		/// Wraps the table in an envelope with the paging fields; page_param is emitted as a JSON
		/// string and the counts as numbers.
		/// </summary>
		public string toJson(JsonFormat jsonformat)
		{
			string data = "";
			if (jsonformat == JsonFormat.arr)
			{
				data = datatable.toArray();
			}
			else
			{
				data = datatable.toObject();
			}
			return "{\"data\":" + data + ",\"totalrows\":" + totalrows + ",\"resultcount\":" + resultcount + ",\"page_param\":\"" + page_param + "\",\"curpage\":" + curpage + ",\"totalpage\":" + totalpage + "}";
		}
		public string toJson(JsonFormat jsonformat, int idx)
		{
			string data = "";
			if (jsonformat == JsonFormat.arr)
			{
				data = datatable.toArray(idx);
			}
			else
			{
				data = datatable.toObject(idx);
			}
			return "{\"data\":" + data + ",\"totalrows\":" + totalrows + ",\"resultcount\":" + resultcount + ",\"page_param\":\"" + page_param + "\",\"curpage\":" + curpage + ",\"totalpage\":" + totalpage + "}";
		}

		public virtual SqlHelper createDataBase()
		{
			return this;
		}

		/// <summary>
		/// Puts the definitions before every ')' and removes the leading comma, so 'create table if
		/// not exists t()' with ('id int','name text') becomes '...t(id int,name text)'.
		/// </summary>
		public SqlHelper tableField(params string[] fieldInfo)
		{
			sql = sql.Replace(")", "," + string.Join(",", fieldInfo) + ")").Replace("(,", "(");
			return this;
		}

		public virtual SqlHelper createTable()
		{
			sql = "create table if not exists " + tablename + "()";
			return this;
		}
		public virtual SqlHelper alterTable()
		{
			sql = "alter table " + tablename + "()";
			return this;
		}
		public SqlHelper dropTable()
		{
			sql = "drop table if exists " + tablename;
			return this;
		}

		/// <summary>
		/// The index name is tablename_idxname, so the same idxname can be reused on different
		/// tables.
		/// </summary>
		public SqlHelper createIndex(string idxname, string idxfield)
		{
			//害怕跨数据源sql不兼容drop index if exists
			//unique有时候需要在update来确定合法
			sql = "create index if not exists " + tablename + "_" + idxname + " on " + tablename + "(" + idxfield + ")";
			return this;
		}
		public SqlHelper createIndexUnique(string idxname, string idxfield)
		{
			sql = "create unique index if not exists " + tablename + "_" + idxname + " on " + tablename + "(" + idxfield + ")";
			return this;
		}

		/// <summary>
		/// Runs a select with an extra count column and reads the field by name from the first row;
		/// any error, including an unknown column, returns false.
		/// </summary>
		public bool fieldisexits(string field)
		{
			try
			{
				cmd.CommandText = "select *,count(*) as fieldisexitscheckfield from " + tablename;
				cmd.Connection = conn;
				conn.Open();
				using (System.Data.Common.DbDataReader dr = cmd.ExecuteReader())
				{
					dr.Read();
					string o = Convert.ToString(dr[field]);
				}
				conn.Close();
				return true;
			}
			catch (Exception)
			{
				conn.Close();
				return false;
			}
		}
	}
}
