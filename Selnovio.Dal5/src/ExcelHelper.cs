/*
 * Points the shared SqlHelper query code at a spreadsheet file through OLE DB, using Jet 4.0 with
 * the Excel 8.0 property by default and ACE 12.0 with a header row otherwise.
 */
using System;
using System.Data.OleDb;
namespace Selnovio.Dal5
{
	public class ExcelHelper : SqlHelper
	{
		public ExcelHelper(string path, string tablename)
			: base(tablename)
		{
			//office2007后excel文件不再是一张表
			//https://msdn.microsoft.com/zh-cn/library/ms709353%28v=vs.90%29.aspx
			//不支持数据类型的自动检查
			connstr = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;data source=" + path;
			// LastIndexOf > 0 means a path that begins with the extension itself keeps the older
			// provider.
			if (path.LastIndexOf(".xlsx") > 0)
			{
				//hdr=yes首行为表头
				connstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 14.0;HDR=YES\"";
			}

			conn = new OleDbConnection(connstr);
			da = new OleDbDataAdapter();
			cmd = new OleDbCommand();
		}
	}
}
