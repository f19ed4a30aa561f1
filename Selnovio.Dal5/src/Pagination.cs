/*
 * Renders numbered page links for a SqlHelper that has already paged its results. loop_page reads
 * curpage, totalpage and page_param from that helper and appends one filled template per page in
 * the current window. display then writes the accumulated html.
 */
using System;
using Selnovio.Global4;

namespace Selnovio.Dal5
{
	public class Pagination
	{
		SqlHelper sqlhelper;
		public string html;
		public int loop_step = 5;

		public Pagination(SqlHelper sqlhelper)
		{
			this.sqlhelper = sqlhelper;
		}

		public void display()
		{
			html.Write();
		}

		public void loop_page(string temphtml, string curpageclass)
		{
			// Window start, e.g. curpage 10 with loop_step 5: 10/5=2, minus 1 for the exact
			// multiple, times 5, plus 1 gives pages 6 to 10.
			int count = sqlhelper.curpage / loop_step;
			if (sqlhelper.curpage % loop_step == 0)
			{
				count -= 1;
			}
			if (count <= 0)
			{
				count = 0;
			}
			count *= loop_step;
			count += 1;
			int max = count + loop_step - 1;
			if (max > sqlhelper.totalpage)
			{
				max = sqlhelper.totalpage;
			}
			for (int i = count; i <= max; i++)
			{
				html += temphtml.Replace("{curpage}", i.ToString()).Replace("{page_param}", sqlhelper.page_param.ToString()).Replace("{curpageclass}", sqlhelper.curpage == i ? "class='" + curpageclass + "'" : "");
			}
		}
	}
}
