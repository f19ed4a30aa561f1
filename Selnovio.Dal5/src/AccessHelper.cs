/*
 * Builds a SqlHelper that talks to a database file over OLE DB. The constructor uses the Jet 4.0
 * provider unless the path contains ".accdb" after its first character, in which case it uses ACE
 * 12.0. append sets onappend as the submit hook, so the identity of the inserted row lands in
 * autoid.
 */
using System;
using System.Data.OleDb;
namespace Selnovio.Dal5
{
	public class AccessHelper : SqlHelper
	{
		public AccessHelper(string path, string tablename)
			: base(tablename)
		{
			connstr = "Provider=Microsoft.Jet.OLEDB.4.0;data source=" + path;
			//Microsoft.Jet.OLEDB.4.0//64位系统不兼容
			//Microsoft.ACE.OLEDB.12.0//64带安装驱动 12不向下兼容，除非每次使用mdb都先转换数据库路径
			if (path.LastIndexOf(".accdb") > 0)
			{
				connstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Persist Security Info=False;";
			}

			conn = new OleDbConnection(connstr);
			da = new OleDbDataAdapter();
			cmd = new OleDbCommand();
		}

		//带自动编号字段的append方法
		public override SqlHelper append()
		{
			onsubmit = onappend;
			return base.append();
		}
		public override void onappend()
		{
			cmd.CommandText = "select @@IDENTITY";
			// Runs inside submit while the connection from the insert is still open, so the
			// identity query sees that insert.
			object o = cmd.ExecuteScalar();
			if (o != System.DBNull.Value)
			{
				autoid = Convert.ToInt64(o);
			}
		}
	}
}
