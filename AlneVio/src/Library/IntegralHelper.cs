/*
 * Keeps the user's point balance as a string under "totalintegral" in appconfig.userobject. income
 * adds to that balance and outlay subtracts from it. Each change is logged as a row in
 * IntegralRecordList with the amount, the user id and a type code. summarizing then writes the new
 * total to the user table.
 */
using System;
using DataBaseHelper;
using Selnovio.Global4;
using Selnovio.Dal5;


namespace AlneVio.Library
{
    /// <summary>
    /// 积分处理帮助类
    /// </summary>
    public class IntegralHelper:IntegralRecordList
    {
        /// <summary>
        /// 积分类型ID
        /// </summary>
        public enum TypeID
        {
            /// <summary>
            /// These numbers are written as the typeid column, so renumbering changes the meaning
            /// of rows already stored.
            /// </summary>
            CloseSiderBar=1,
            RemoveDeclaration=2,
            ReadPunctuation=3
        }
        /// <summary>
        /// 增加积分
        /// </summary>
        /// <param name="value">增加值</param>
        public static void income(int value,TypeID typeid)
        {
            
            // The balance goes string to int to string, for example "10" plus 5 stores "15".
            appconfig.userobject["totalintegral"]= Convert.ToString(Convert.ToInt32(appconfig.userobject["totalintegral"])+value);
            IntegralRecordList irl = new IntegralRecordList();
            irl.adddt().keyvalue("income", value).keyvalue("myid", appconfig.myid).keyvalue("typeid", (int)typeid);
            irl.append().submit();
            summarizing();
        }
        /// <summary>
        /// 减少积分
        /// </summary>
        /// <param name="value">减少的值</param>
        /// <returns>返回是否有足够的积分来完成本次减少的需要</returns>
        public static bool outlay(int value,TypeID typeid)
        {
           
            // A strict less-than lets an exact balance be spent, for example 5 minus 5 leaves "0".
            if(Convert.ToInt32(appconfig.userobject["totalintegral"])<value){
                // On a shortfall nothing is recorded or written, and the task form opens only if
                // the dialog returns OK.
                if(System.Windows.Forms.MessageBox.Show("您可用积分【"+appconfig.userobject["totalintegral"]+"】积分，不能完成本次【"+value+"】积分的要求，请通过做任务来获取积分")==System.Windows.Forms.DialogResult.OK){
                    
                                    ClickLinkTaskForm clicklinktaskform = new ClickLinkTaskForm();
                                    clicklinktaskform.Show();


                                }
                return false;
            }
            appconfig.userobject["totalintegral"] = Convert.ToString(Convert.ToInt32(appconfig.userobject["totalintegral"]) - value);
            IntegralRecordList irl = new IntegralRecordList();
            irl.adddt().keyvalue("outlay", value).keyvalue("myid", appconfig.myid).keyvalue("typeid", (int)typeid);
            irl.append().submit();
            summarizing();     
            return true;
        }
        /// <summary>
        /// 总结用户的积分数到user表里面
        /// </summary>
        private static void summarizing()
        {
            UserList ul = new UserList();
            ul.keyvalue("totalintegral", appconfig.userobject["totalintegral"]);
            // The row is chosen by appending appconfig.myid to the where text.
            ul.update().where("myid=" + appconfig.myid).submit();
        }
    }
}
