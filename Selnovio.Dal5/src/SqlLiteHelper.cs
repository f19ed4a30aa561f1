/*
 * Adapts SqlHelper to SQLite. The connection string uses UTF-16, creates the file if it is absent
 * and takes an optional password. append hooks last_insert_rowid into autoid. The paging overrides
 * replace top-and-drop with limit skip,count clauses. get_page_desc and get_page_asc follow the
 * base keyset scheme: the previous page's key bounds limit the rows, a jump skips |offset| -
 * pagesize rows, and the new bounds are read from the sorted result.
 */
using System;
using System.Data.SQLite;

namespace Selnovio.Dal5
{
	public class SqlLiteHelper : SqlHelper
	{
		protected string dbpath = null;

		public SqlLiteHelper(string path, string tablename)
			: this(path, null, tablename)
		{

		}
		public SqlLiteHelper(string path, string password, string tablename)
			: base(tablename)
		{
			dbpath = path;
			conn = new SQLiteConnection();
			SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
			sb.DataSource = path;
			sb.FailIfMissing = false;
			sb.UseUTF16Encoding = true;
			if (!string.IsNullOrEmpty(password))
			{
				sb.Password = password;
			}
			connstr = conn.ConnectionString = sb.ToString();
			da = new SQLiteDataAdapter();
			cmd = new SQLiteCommand();
			cmd.CommandTimeout = 60;
		}

		public override SqlHelper createDataBase()
		{
			SQLiteConnection.CreateFile(dbpath);
			return this;
		}

		public override SqlHelper append()
		{
			onsubmit = onappend;
			return base.append();
		}
		public override void onappend()
		{
			// Runs on the connection still open from submit's insert, so the id returned is that
			// row's.
			cmd.CommandText = ";select last_insert_rowid();";
			object o = cmd.ExecuteScalar();
			//http://www.sqlite.org/c3ref/last_insert_rowid.html
			if (o != System.DBNull.Value)
			{
				autoid = Convert.ToInt64(o);
			}
		}
		public override SqlHelper get_page_desc(string sortkey)
		{
			get_total_rows();
			get_page_param();

			//处理跳页，max和min无法计算，所以用offset替代
			if (pagemax == 0 && pagemin == 0 && offset == 0)
			{
				sql = sql + " order by " + sortkey + " desc limit " + pagesize;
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
					// From page 2 to 4 at 10 per page, offset 20 gives limit 10,10, which skips
					// page 3 below pagemin and returns page 4.
					sql = sql + " order by " + sortkey + " desc limit " + (Math.Abs(offset - pagesize)) + "," + pagesize;
				}
				else
				{
					where_replace(sortkey + ">" + pagemax);
					// Going back, offset -20 gives limit 10,10 over ascending keys above pagemax;
					// the later descending sort restores display order.
					sql = sql + " order by " + sortkey + " asc limit " + (Math.Abs(offset + pagesize)) + "," + pagesize;
				}
			}

			query().data_table_sort(sortkey + " desc");
			if (resultcount > 0)
			{
				pagemax = Convert.ToInt64(datatable.Rows[0][sortkey]);
				pagemin = Convert.ToInt64(datatable.Rows[resultcount - 1][sortkey]);
			}
			set_page_param();
			return this;
		}
		/// <summary>
		/// Skips (curpage - 1) * pagesize rows, so page 3 at 10 per page uses limit 20,10; curpage
		/// 0 from an empty table makes take -10, which is raised to 0.
		/// </summary>
		public override SqlHelper get_page_custom(string orderby)
		{
			get_total_rows();
			get_page_param();
			long take = (curpage - 1) * pagesize;
			if (take < 0)
			{
				take = 0;
			}
			sql = sql + " order by " + orderby + " limit " + take + "," + pagesize;
			query();
			set_page_param();
			return this;
		}
		/// <summary>
		/// Ascending mirror of get_page_desc: moving forward reads keys above pagemax, moving back
		/// reads keys below pagemin in descending order.
		/// </summary>
		public override SqlHelper get_page_asc(string sortkey)
		{
			get_total_rows();
			get_page_param();

			//处理跳页，max和min无法计算，所以用offset替代
			if (pagemax == 0 && pagemin == 0 && offset == 0)
			{
				sql = sql + " order by " + sortkey + " limit " + pagesize;
			}
			else
			{
				if (offset == 0)
				{
					where_replace(sortkey + " between " + pagemin + " and " + pagemax);
				}
				else if (offset > 0)
				{
					where_replace(sortkey + ">" + pagemax);
					sql = sql + " order by " + sortkey + " asc limit " + (Math.Abs(offset - pagesize)) + "," + pagesize;
				}
				else
				{
					where_replace(sortkey + "<" + pagemin);
					sql = sql + " order by " + sortkey + " desc limit " + (Math.Abs(offset + pagesize)) + "," + pagesize;
				}
			}

			// After the ascending sort, the first row holds pagemin and the last row pagemax.
			query().data_table_sort(sortkey + " asc");
			if (resultcount > 0)
			{
				pagemin = Convert.ToInt64(datatable.Rows[0][sortkey]);
				pagemax = Convert.ToInt64(datatable.Rows[resultcount - 1][sortkey]);
			}
			set_page_param();
			return this;
		}
		//一定要加表的前缀
		public override bool get_around_desc(string sortkey)
		{
			//注意sqlhelper默认将所有请求参数接入了hashtable
			get_page_param();

			// Runs whatever sql already holds and loads its first row; get_page_param only
			// refreshes the paging fields here.
			return query().for_in_rows();
		}
	}
}
