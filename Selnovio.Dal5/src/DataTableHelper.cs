/*
 * An in-memory backing for SqlHelper's chained calls. append, update, delete and select only set
 * the action, and where builds a DataTable.Select filter. submit then applies the pending action
 * to Table, using the fields recorded in fieldlist and dict. query copies matching rows into
 * datatable.
 */
using System;
using System.Data;
using Selnovio.Global4;

namespace Selnovio.Dal5
{
	/// <summary>
	/// 内存表：子类的createTable()建立Table，append/update/delete在submit()时作用于Table，where为DataTable筛选
	/// </summary>
	public class DataTableHelper : SqlHelper
	{
		public DataTable Table;
		string filter;

		public DataTableHelper(string tablename)
			: base(tablename)
		{
			createTable().submit();
		}

		public override SqlHelper append()
		{
			action = "append";
			return this;
		}
		public override SqlHelper update()
		{
			action = "update";
			filter = null;
			return this;
		}
		public override SqlHelper delete()
		{
			action = "delete";
			filter = null;
			return this;
		}
		public override SqlHelper select(string field)
		{
			action = "select";
			filter = null;
			return this;
		}
		public override SqlHelper where(string where)
		{
			// Conditions accumulate, so where("a=1").where("b=2") gives "a=1 and b=2". Only
			// update, delete and select reset the filter.
			filter = string.IsNullOrEmpty(filter) ? where : filter + " and " + where;
			return this;
		}

		void setfields(DataRow row)
		{
			foreach (string f in fieldlist)
			{
				// Convert.ToString turns null and DBNull into "", so those values are skipped, and
				// an update cannot blank a column.
				if (!string.IsNullOrEmpty(Convert.ToString(dict[f])))
				{
					row[f] = dict[f];
				}
			}
		}

		public override void submit()
		{
			switch (action)
			{
				case "append":
					DataRow row = Table.NewRow();
					setfields(row);
					Table.Rows.Add(row);
					// The prikey column must hold a value after Add, either from dict or as an
					// AutoIncrement column.
					autoid = Convert.ToInt64(row[prikey]);
					break;
				case "update":
					// A null filter selects every row.
					foreach (DataRow dr in Table.Select(filter))
					{
						setfields(dr);
					}
					break;
				case "delete":
					foreach (DataRow dr in Table.Select(filter))
					{
						dr.Delete();
					}
					// Deleted rows leave Table only after AcceptChanges; added and updated rows
					// keep their Added or Modified state.
					Table.AcceptChanges();
					break;
			}
			action = null;
		}

		public override SqlHelper query()
		{
			for_in_idx = 0;
			// Clone copies only the schema, and ImportRow copies rows, so edits to datatable do
			// not reach Table.
			datatable = Table.Clone();
			foreach (DataRow dr in Table.Select(filter))
			{
				datatable.ImportRow(dr);
			}
			resultcount = datatable.Rows.Count;
			return this;
		}
	}
}
