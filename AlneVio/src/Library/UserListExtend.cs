/*
 * Makes sure a user record exists for appconfig.myid; when the lookup finds none, it appends one
 * with zero counters, the hardware id, the current timestamp and a login count of 1.
 */
using System.Data.SqlClient;
using Selnovio.Global4;
using DataBaseHelper;

namespace AlneVio.Library
{
    public class UserListExtend : UserList
    {
        public void getuserinfo()
        {
            if (!appconfig.userobject.select().where("myid=" + appconfig.myid).get_first_rows())
            {
                appconfig.userobject.adddt().keyvalue("myid", appconfig.myid).keyvalue("totalintegral", 0).keyvalue("hardwareid",appconfig.hardwareid ).keyvalue("lastlogindt", DateTimeExtend.timestamp()).keyvalue("removedeclaration", 0).keyvalue("readpunctuation", 0).keyvalue("makelrc", 0).keyvalue("loginnum", "1").keyvalue("closesiderbar",0);
                appconfig.userobject.append().submit();
            }
        }
    }
}
