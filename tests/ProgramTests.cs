/*
 * Drives the real forms and helpers against the same database to test the user row, saved
 * settings, points and read-aloud requests. NewUser deletes the user row and all points records,
 * then lets getuserinfo make the row again, so each points test starts from a fresh user with zero
 * points. The static db only reads single fields back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlneVio.CustomForm;
using AlneVio.Library;
using DataBaseHelper;
using Xunit;

namespace AlneVio.Tests
{
    public class ProgramTests
    {
        static readonly UserList db = new UserList();

        static void NewUser()
        {
            db.delete().where("myid=0").submit();
            new IntegralRecordList().delete().submit();
            new UserListExtend().getuserinfo();
        }

        static string UserField(string field)
        {
            return db.get_first_cell("select " + field + " from user_list where myid=0");
        }

        [Fact]
        public void UserRowIsMadeOnce()
        {
            NewUser();
            // A second getuserinfo must find the existing row rather than add one. The new row
            // holds zero points and this machine's hardwareid.
            new UserListExtend().getuserinfo();
            Assert.Equal("1", db.get_first_cell("select count(*) from user_list where myid=0"));
            Assert.Equal("0", UserField("totalintegral"));
            Assert.Equal(appconfig.hardwareid, UserField("hardwareid"));
        }

        [Fact]
        public void SettingsAreSavedAndApplied()
        {
            // Two saves must leave one settings row, with the second save overwriting the first
            // with the later back colour and menu states.
            new SoftConfig().delete().submit();
            MainForm form = new MainForm();
            form.rtbarticle.Font = new Font(FontFamily.GenericSerif, 15f, FontStyle.Bold | FontStyle.Italic);
            form.rtbarticle.ForeColor = Color.FromArgb(255, 10, 20, 30);
            form.softconfig.SaveConfig();
            form.rtbarticle.BackColor = Color.FromArgb(255, 200, 210, 220);
            form.menuloop.Checked = true;
            form.menuautoupdate.Checked = false;
            form.softconfig.SaveConfig();
            Assert.Equal("1", db.get_first_cell("select count(*) from softconfig"));

            // A new MainForm applies the saved settings when it is built. Colours are compared by
            // ARGB because Color equality also compares names.
            MainForm again = new MainForm();
            Assert.Equal(15f, again.rtbarticle.Font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, again.rtbarticle.Font.Style);
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), again.rtbarticle.ForeColor.ToArgb());
            Assert.Equal(Color.FromArgb(255, 200, 210, 220).ToArgb(), again.rtbarticle.BackColor.ToArgb());
            Assert.True(again.menuloop.Checked);
            Assert.False(again.menuautoupdate.Checked);
            Assert.False(again.SplitContainerBody.Panel2Collapsed);
            new SoftConfig().delete().submit();
        }

        [Fact]
        public void PointsAreRecordedAndSummedOnTheUserRow()
        {
            NewUser();
            // 30 − 20 leaves 10 on the user row. Each call also adds a record of income, outlay
            // and type id, here 2 and 3 for the two types used.
            IntegralHelper.income(30, IntegralHelper.TypeID.RemoveDeclaration);
            Assert.True(IntegralHelper.outlay(20, IntegralHelper.TypeID.ReadPunctuation));
            Assert.Equal("10", UserField("totalintegral"));
            IntegralRecordList records = new IntegralRecordList();
            records.select("income,outlay,typeid").orderby("id").query();
            Assert.Equal("30,0,2;0,20,3", string.Join(";", records.datatable.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(",", r.ItemArray))));
        }

        [Fact]
        public void ClosingTheSidebarIsPaidOnceThenFree()
        {
            NewUser();
            MainForm form = new MainForm();
            // Ten points pay for closing the sidebar: checking the box spends them down to 0 and
            // sets closesiderbar to 1, after which closing it again costs nothing.
            IntegralHelper.income(10, IntegralHelper.TypeID.CloseSiderBar);
            form.cbsidebar.Checked = true;
            Assert.True(form.SplitContainerBody.Panel2Collapsed);
            Assert.Equal("0", UserField("totalintegral"));
            Assert.Equal("1", UserField("closesiderbar"));
            form.cbsidebar.Checked = false;
            Assert.False(form.SplitContainerBody.Panel2Collapsed);
            form.cbsidebar.Checked = true;
            Assert.True(form.SplitContainerBody.Panel2Collapsed);
            Assert.Equal("0", UserField("totalintegral"));
        }

        [Fact]
        public void EachEngineBuildsItsRequestFromLanguageAndText()
        {
            MainForm form = new MainForm();
            // Each case is an engine, a language label and part of the expected URL, with the text
            // percent-encoded as UTF-8. Choosing the engine also sets reader.
            string[][] cases =
            {
                new[] { "Google", "日语", "translate.google.cn/translate_tts?ie=UTF-8&q=%e4%bd%a0%e5%a5%bd&tl=ja&total=1&idx=0&textlen=2" },
                new[] { "YouDao", "法语", "tts.youdao.com/fanyivoice?keyfrom=fanyi%2Eweb%2Eindex&le=fr&word=%e4%bd%a0%e5%a5%bd" },
                new[] { "Baidu", "英语", "tts.baidu.com/text2audio?lan=en&ie=UTF-8&spd=5&text=%e4%bd%a0%e5%a5%bd" },
            };
            foreach (string[] c in cases)
            {
                form.cbengine.SelectedItem = c[0];
                form.cblang.SelectedItem = c[1];
                form.playerlist.tts.matter = "你好";
                Assert.Contains(c[2], form.playerlist.tts.url());
                Assert.Equal(c[0], form.playerlist.reader);
            }
        }

        [Fact]
        public void TimeServiceCheckWarnsOnlyWhenNotStarted()
        {
            // systimer 0 makes Check return false and open one warning AlertForm; systimer 1 makes
            // it return true with no form. It is reset to 0 at the end because appconfig is
            // shared.
            appconfig.systimer = 0;
            Assert.False(TimeSeviceAlertForm.Check());
            AlertForm alert = Application.OpenForms.OfType<AlertForm>().Single();
            Assert.Contains("时间服务器没有正常启动", alert.txttipsinfo.Text);
            alert.Close();
            appconfig.systimer = 1;
            Assert.True(TimeSeviceAlertForm.Check());
            Assert.Empty(Application.OpenForms.OfType<AlertForm>());
            appconfig.systimer = 0;
        }
    }
}
