/*
 * Stores and reads all persistent data for an antenna management tool in one SQLite database:
 * system settings, an operation log, antenna records, RFID tags, current alarms, alarm history, a
 * parameter dictionary with per-antenna values, and a console log. Every method is static and goes
 * through DbSqlite. Most build SQL text by concatenation, with each string value passed through
 * Esc; saveHistory binds parameters instead. initTables has to run before anything else so that
 * the tables exist. The tag, alarm and history save methods first delete all rows for one serial
 * number and then reinsert the list, and after that they stamp a time column on the matching
 * ANT_INFO row through updateAntInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Net;
using SELDELIA.models;

namespace SELDELIA.Util
{
    /// <summary>
    /// Has no fields; all state lives in the database file that DbSqlite opens.
    /// </summary>
    class DBService
    {
        /// <summary>
        /// When reset is true, all nine tables are dropped first. After that, each table is looked
        /// up in sqlite_master and created only when the count is zero, so calling this repeatedly
        /// does not duplicate tables or seed rows.
        /// </summary>
        public static void initTables(bool reset)
        {
            if(reset) {
                // DbSqlite.ExecuteNonQuery catches and logs its own errors, so dropping a table
                // that does not exist only writes a log line and the remaining drops still run.
                DbSqlite.ExecuteNonQuery("DROP TABLE ANT_SYSTEM; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE OPERA_LOG; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE ANT_INFO; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE TAG_INFO; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE ALARM_INFO; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE ALARM_HISTORY; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE PARAM_DIC; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE ANT_PARAM; ");
                DbSqlite.ExecuteNonQuery("DROP TABLE CONSOLELOG; ");
            }

            //创建系统信息相关的表
            var rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'ANT_SYSTEM'");
            // The count(*) query returns one row with one column, wrapped as object[]. The value
            // is parsed through ToString so the boxed integer type does not matter.
            object[] o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery("CREATE TABLE ANT_SYSTEM(SYSTEM_VERSION TEXT, LANGUAGE TEXT, REGISTER_TIME TEXT, CYCLE_NUM INTEGER); ");
                // Seeds the only ANT_SYSTEM row. getLanguage and getCycleNum read just the first
                // row, and both update methods have no WHERE clause, so the table is treated as a
                // single settings record. The 25 here matches the fallback in getCycleNum.
                DbSqlite.ExecuteNonQuery("INSERT INTO ANT_SYSTEM VALUES('1.1.1', 'EN', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 25)");
            }

            //创建Console log相关的表
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'CONSOLELOG'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery("CREATE TABLE CONSOLELOG(ID TEXT, STIME TEXT, OPERA TEXT, OID TEXT); ");
            }

            //创建OMT操作记录相关的表
            //1--用户IP地址，2--操作内容，3--操作详情，4--结果（成功或失败），5--天线序列号，6--记录时间
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'OPERA_LOG'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE OPERA_LOG (LOGID INTEGER PRIMARY KEY autoincrement, IPADDRESS TEXT, CONTENT TEXT, DETAIL TEXT, RESULT TEXT, SERIANUM TEXT, CTIME TEXT);"
                    );
                // The Init entry is written only when the table is first created and reset is
                // false, so a reset rebuild leaves the new log empty.
                if(!reset)  DbSqlite.ExecuteNonQuery(
                    "INSERT INTO OPERA_LOG(IPADDRESS, CONTENT, DETAIL, RESULT, SERIANUM, CTIME) VALUES('" + GetAddressIP() + "', 'Init', 'SELDELIA Init Success', 'Success', '', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                    );
            }

            //1--IP地址，2--端口，3--序列号，4--天线型号，5--软件版本，6--频率，7--发射功率，8--轮询周期，9--时间差，10--轮询状态，11--修改时间，12--插入时间
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'ANT_INFO'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE ANT_INFO (ANTID INTEGER PRIMARY KEY autoincrement, IPADDRESS TEXT, PORT TEXT, SERIANUM TEXT, MODELNAME TEXT, VERSION TEXT, FREQUENCY TEXT, POWER TEXT, POLLCYCLE TEXT, TIME_DIFF TEXT, POLLSTATUS TEXT, MTIME TEXT, CTIME TEXT, ALARM_TIME TEXT, TAG_TIME TEXT, TAGSTATUS_TIME TEXT, HISTORY_TIME TEXT, ALARMCYCLE TEXT);"
                    );
            }

            //Tag信息
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'TAG_INFO'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                //1=Proben序列号，2--TAG序列号，3--Tag信息，4--组件条码，5--读取电子标签读取时间，6--TAG状态，7--设备序列号，8--操作时间
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE TAG_INFO (TAGID TEXT, TAG_NUM TEXT, TAG_INFO TEXT, PROBENNUM TEXT, TAG_CTIME TEXT, STATUS TEXT, SERIANUM TEXT, CTIME TEXT);"
                    );
            }


            //Alarm信息，1-ID，2-告警名称，3-状态，4-创建时间
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'ALARM_INFO'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE ALARM_INFO (ALARMID INTEGER PRIMARY KEY autoincrement, ALARM_MIB TEXT, STATUS TEXT, ALARM_CTIME TEXT, SERIANUM TEXT);"
                    );
            }

            //Alarm信息，1-ID，2-TAG信息，3-告警名称，4-状态，5-创建时间
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'ALARM_HISTORY'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE ALARM_HISTORY (ID INTEGER PRIMARY KEY autoincrement, TAG_NUM TEXT, ALARM_MIB TEXT, STATUS INTEGER, ALARM_CTIME TEXT, SERIANUM TEXT);"
                    );
            }

            //创建天线配置相关的字典表
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'PARAM_DIC'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE PARAM_DIC (PARAMID INTEGER PRIMARY KEY autoincrement, PARAM_NAME TEXT, RWTYPE TEXT, GETOID TEXT, SETOID TEXT, PARAM_TYPE TEXT, GET_RULE TEXT, SET_RULE TEXT, CTIME TEXT);"
                    );
            }

            //创建天线参数配制数据表
            rs = DbSqlite.ExecuteQuery("select count(*)  from sqlite_master where type = 'table' and name = 'ANT_PARAM'");
            o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "CREATE TABLE ANT_PARAM (PARAMID INTEGER, PARAM_VALUE TEXT, SERIANUM TEXT, CTIME TEXT);"
                    );
            }
            //CTIME 系统初始化
            if (!reset) DbSqlite.ExecuteNonQuery(
                    "INSERT INTO OPERA_LOG(IPADDRESS, CONTENT, DETAIL, RESULT, SERIANUM, CTIME) VALUES('" + GetAddressIP() + "', 'System Detection', 'System start detection', 'Success', '', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                    );
        }

        /// <summary>
        /// Walks every address that DNS resolves for the local host name and keeps the last IPv4
        /// (InterNetwork) one. Returns an empty string if there is none. The lookup runs again on
        /// every call, and recordLog makes that call for each entry.
        /// </summary>
        private static string GetAddressIP()
        {
            string AddressIP = string.Empty;
            foreach (IPAddress ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ipAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    AddressIP = ipAddress.ToString();
                }
            }
            return AddressIP;
        }

        //转义SQL字符串中的单引号
        private static string Esc(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, so it's
            // becomes it''s. A null value becomes an empty string, which means null fields are
            // stored as ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        //将逗号分隔的ID列表转换为带引号的SQL值列表
        private static string QuoteList(string values)
        {
            // Turns comma-separated IDs into a SQL value list. Items are trimmed, empty items are
            // skipped, one pair of surrounding quotes is removed and doubled quotes are undone,
            // then each item is escaped and quoted again. For example, "a, 'b',,c" becomes
            // 'a','b','c'. A null or empty input returns an empty string.
            List<string> items = new List<string>();
            foreach (string item in (values ?? "").Split(','))
            {
                string v = item.Trim();
                if (v.Length == 0) continue;
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                {
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                }
                items.Add("'" + Esc(v) + "'");
            }
            return string.Join(",", items);
        }

        #region OMT操作日志
        //新增OMT操作记录
        internal static void recordLog(string seriaNum, string content, string detail, string result)
        {
            // CTIME uses the yyyy-MM-dd HH:mm:ss format, so comparing the strings orders them the
            // same way as the times. The range filters and ORDER BY CTIME in the queries below
            // depend on this.
            DbSqlite.ExecuteNonQuery(
                "INSERT INTO OPERA_LOG(IPADDRESS, CONTENT, DETAIL, RESULT, SERIANUM, CTIME) VALUES('" + GetAddressIP() + "', '" + Esc(content) + "', '" + Esc(detail) + "', '" + Esc(result) + "', '" + Esc(seriaNum) + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                );
        }

        /// <summary>
        /// Builds exactly the same WHERE clause as getLogListByPage, so the count matches the rows
        /// that the pages cover. The "1=1" start lets every optional filter be appended with "
        /// and".
        /// </summary>
        internal static int getLogListCount(string seriaNum, string search, string stime, string etime)
        {
            //构造查询条件
            string selectStr = "select count(*)  from OPERA_LOG where 1=1 ";
            if (seriaNum != null && seriaNum != "")
            {
                // With a serial filter, rows with an empty SERIANUM are still included, such as
                // the Init and System Detection entries, which are written with ''.
                selectStr += " and (SERIANUM = '' or SERIANUM = '" + Esc(seriaNum) + "')";
            }
            if (search != null && search != "")
            {
                selectStr += " and (CONTENT like '%" + Esc(search) + "%' or DETAIL like '%" + Esc(search) + "%')";
            }
            if (stime != null && stime != "")
            {
                // stime and etime are expected to be bare dates. Appending 00:00:00 and 23:59:59
                // makes the range include both whole days, and the comparison is done on strings.
                selectStr += " and CTIME >= '" + Esc(stime) + " 00:00:00'";
            }
            if (etime != null && etime != "")
            {
                selectStr += " and CTIME <= '" + Esc(etime) + " 23:59:59'";
            }

            //查询数据库
            var rs = DbSqlite.ExecuteQuery(selectStr);
            object[] o = rs[0] as object[];
            return int.Parse(o[0].ToString());
        }

        //查询操作日志列表
        internal static void getLogListByPage(ObservableCollection<OperaLog> OperaLogList, int pagesize, int currentPage, string seriaNum, string search, string stime, string etime)
        {
            //构造查询条件
            string selectStr = "select IPADDRESS, CONTENT, DETAIL, RESULT, SERIANUM, CTIME  from OPERA_LOG where 1=1 ";
            if (seriaNum != null && seriaNum != "")
            {
                selectStr += " and (SERIANUM = '' or SERIANUM = '" + Esc(seriaNum) + "')";
            }
            if (search != null && search != "")
            {
                selectStr += " and (CONTENT like '%" + Esc(search) + "%' or DETAIL like '%" + Esc(search) + "%')";
            }
            if (stime != null && stime != "")
            {
                selectStr += " and CTIME >= '" + Esc(stime) + " 00:00:00'";
            }
            if (etime != null && etime != "")
            {
                selectStr += " and CTIME <= '" + Esc(etime) + " 23:59:59'";
            }

            //构造排序及分页
            selectStr += "  ORDER BY CTIME DESC ";
            // LIMIT takes the offset and then the count, with pages numbered from 1. For example,
            // currentPage 3 with pagesize 20 gives limit 40, 20, which returns rows 41 to 60 with
            // the newest first.
            selectStr += " limit " + ((currentPage - 1) * pagesize).ToString() + ", " + pagesize.ToString();

            //查询数据库
            var rs = DbSqlite.ExecuteQuery(selectStr);

            //迭代器赋值给列表
            foreach (object[] o in rs)
            {
                // Values are read by position in the SELECT list. A NULL column comes back as
                // DBNull, so "as string" turns it into null.
                OperaLog al = new OperaLog();
                al.IpAddress = o[0] as string;
                al.Content = o[1] as string;
                al.Detail = o[2] as string;
                al.Result = o[3] as string;
                al.SeriaNum = o[4] as string;
                al.CTime = o[5] as string;
                OperaLogList.Add(al);
            }
        }
        #endregion

        #region 天线参数配制
        /// <summary>
        /// Returns one dictionary entry together with its stored value. The LEFT JOIN keeps the
        /// entry even when no value exists, in which case the value fields are null. If no entry
        /// has this PARAMID, an empty AntParam is returned.
        /// </summary>
        internal static AntParam getParamDic(string paramId, string seriaNum)
        {
            //去指定序列号的天线参数列表
            string selectStr = "SELECT p.PARAMID, p.PARAM_NAME, p.RWTYPE, p.GETOID, p.SETOID, p.PARAM_TYPE, p.GET_RULE,p.SET_RULE, p.CTIME, a.SERIANUM, a.PARAM_VALUE, a.CTIME  from PARAM_DIC p left join ANT_PARAM a on(p.PARAMID=a.PARAMID ";
            if (seriaNum != null && seriaNum != "")
            {
                // The serial filter is placed inside the ON clause rather than WHERE. Values for
                // other serials then only fail to join and leave NULLs, instead of removing the
                // dictionary row. When seriaNum is empty, values for any serial join, and only the
                // first row is used.
                selectStr += " and a.SERIANUM = '" + Esc(seriaNum) + "'";
            }
            // The id is quoted as text. SQLite applies the INTEGER column's affinity to the text
            // operand, so '5' still matches PARAMID 5.
            selectStr += ") where 1=1 and p.PARAMID = '" + Esc(paramId) + "'";

            //查询数据库
            var rs = DbSqlite.ExecuteQuery(selectStr);
            if(rs.Count != 0)
            {
                object[] o = rs[0] as object[];
                AntParam ap = new AntParam();
                // PARAMID is an integer, so it is converted with ToString; "as string" would give
                // null here.
                ap.ParamId = o[0].ToString();
                ap.ParamName = o[1] as string;
                ap.RwType = o[2] as string;
                ap.GetOID = o[3] as string;
                ap.SetOID = o[4] as string;
                ap.ParamType = o[5] as string;
                ap.GetRule = o[6] as string;
                ap.SetRule = o[7] as string;
                ap.CTime = o[8] as string;
                ap.SeriaNum = o[9] as string;
                ap.ParamValue = o[10] as string;
                ap.ATime = o[11] as string;
                return ap;
            }
            else return new AntParam();

        }

        /// <summary>
        /// An insert lets PARAMID autoincrement and ignores paramId. An update matches on paramId
        /// and leaves CTIME as it was.
        /// </summary>
        internal static void saveParamDic(bool isAdd, string paramId, string paramName, string rwType, string getOID, string setOID, string paramType, string getRule, string setRule)
        {
            //新增
            if (isAdd)
            {
                DbSqlite.ExecuteNonQuery(
                    "INSERT INTO PARAM_DIC(PARAM_NAME, RWTYPE, GETOID, SETOID, PARAM_TYPE, GET_RULE, SET_RULE, CTIME) VALUES('" + Esc(paramName) + "', '" + Esc(rwType) + "', '" + Esc(getOID) + "', '" + Esc(setOID) + "', '" + Esc(paramType) + "', '" + Esc(getRule) + "',  '" + Esc(setRule) + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                    );
            }
            //修改
            else
            {
                DbSqlite.ExecuteNonQuery(
                    "UPDATE PARAM_DIC SET PARAM_NAME='" + Esc(paramName) + "', RWTYPE='" + Esc(rwType) + "', GETOID='" + Esc(getOID) + "', SETOID='" + Esc(setOID) + "', PARAM_TYPE='" + Esc(paramType) + "', GET_RULE='" + Esc(getRule) + "', SET_RULE='" + Esc(setRule) + "' WHERE PARAMID = '" + Esc(paramId) + "'"
                    );
            }
        }

        /// <summary>
        /// Upserts the value for one (PARAMID, SERIANUM) pair. It counts the matching rows first,
        /// then inserts or updates, and CTIME is refreshed on either path.
        /// </summary>
        internal static void saveParamValue(string paramId, string paramValue, string seriaNum)
        {
            var rs = DbSqlite.ExecuteQuery("select count(*)  from ANT_PARAM where PARAMID = '" + Esc(paramId) + "' and SERIANUM = '" + Esc(seriaNum) +"'");
            object[] o = rs[0] as object[];
            if (int.Parse(o[0].ToString()) == 0)
            {
                DbSqlite.ExecuteNonQuery(
                    "INSERT INTO ANT_PARAM(PARAMID, PARAM_VALUE, SERIANUM, CTIME) VALUES('" + Esc(paramId) + "', '" + Esc(paramValue) + "', '" + Esc(seriaNum) + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                    );
            }
            else
            {
                DbSqlite.ExecuteNonQuery(
                    "UPDATE ANT_PARAM SET PARAM_VALUE='" + Esc(paramValue) + "', CTIME = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE SERIANUM = '" + Esc(seriaNum) + "' AND PARAMID = '" + Esc(paramId) + "'"
                    );
            }
        }

        //删除某指令
        internal static void deleteParamDic(string paramId)
        {
            // Values for this parameter are deleted for every serial before the dictionary row
            // itself is removed.
            DbSqlite.ExecuteNonQuery(
                    "DELETE FROM ANT_PARAM WHERE PARAMID = '" + Esc(paramId) + "'"
                    );
            DbSqlite.ExecuteNonQuery(
                    "DELETE FROM PARAM_DIC WHERE PARAMID = '" + Esc(paramId) + "'"
                    );
        }

        /// <summary>
        /// Uses the same join and serial rule as getParamDic, but the column order differs: RWTYPE
        /// comes last. The PARAM_DIC fields use ToString, so a NULL becomes an empty string. The
        /// joined ANT_PARAM fields use "as string" and stay null when no value row exists.
        /// </summary>
        internal static void getParamDicList(ObservableCollection<AntParam> antParamList, string seriaNum, string search)
        {
            //去指定序列号的天线参数列表
            string selectStr = "SELECT p.PARAMID, p.PARAM_NAME, p.GETOID, p.SETOID, p.PARAM_TYPE, p.GET_RULE, p.SET_RULE, p.CTIME, a.SERIANUM, a.PARAM_VALUE, a.CTIME, p.RWTYPE  from PARAM_DIC p left join ANT_PARAM a on(p.PARAMID=a.PARAMID ";
            if (seriaNum != null && seriaNum != "")
            {
                selectStr += " and a.SERIANUM = '" + Esc(seriaNum) + "'";
            }
            selectStr += ") where 1=1 ";
            if (search != null && search != "")
            {
                selectStr += " and p.PARAM_NAME like '%" + Esc(search) + "%'";
            }

            //查询数据库
            var rs = DbSqlite.ExecuteQuery(selectStr);
            //迭代器赋值给列表
            foreach (object[] o in rs)
            {
                AntParam ap = new AntParam();
                ap.ParamId = o[0].ToString();
                ap.ParamName = o[1].ToString();
                ap.GetOID = o[2].ToString();
                ap.SetOID = o[3].ToString();
                ap.ParamType = o[4].ToString();
                ap.GetRule = o[5].ToString();
                ap.SetRule = o[6].ToString();
                ap.CTime = o[7].ToString();
                ap.SeriaNum = o[8] as string;
                ap.ParamValue = o[9] as string;
                ap.ATime = o[10] as string;
                ap.RwType = o[11] as string;

                antParamList.Add(ap);
            }
        }
        #endregion


        #region 系统语言设置信息
        //查询设置过的天线语言
        internal static string getLanguage()
        {
            //查询语句
            string selectStr = "SELECT LANGUAGE from ANT_SYSTEM";
            // Returns "EN" when ANT_SYSTEM has no row. A NULL LANGUAGE in the first row is
            // returned as null.
            var rs = DbSqlite.ExecuteQuery(selectStr);
            if (rs.Count == 0)
            {
                return "EN";
            }
            else
            {
                object[] o = rs[0] as object[];
                return o[0] as string;
            }
        }

        //查询轮询周期
        internal static int getCycleNum()
        {
            // Any failure falls back to 25, the same value that initTables seeds. That includes no
            // row, a NULL value, or an error that leaves ExecuteQuery with an empty list.
            try
            {
                string selectStr = "SELECT CYCLE_NUM from ANT_SYSTEM";
                var rs = DbSqlite.ExecuteQuery(selectStr);
                object[] o = rs[0] as object[];
                return int.Parse(o[0].ToString());
            }
            catch(Exception)
            {
                return 25;
            }
        }

        //修改轮询时间
        internal static void updateCycleNum(int cycleNum)
        {
            // There is no WHERE clause, so every ANT_SYSTEM row is updated. The integer is
            // appended directly as a SQL literal.
            string sqlstr = "UPDATE ANT_SYSTEM SET CYCLE_NUM =" + cycleNum;
            DbSqlite.ExecuteNonQuery(sqlstr);
        }

        //修改天线语言
        internal static void updateLanguage(string lan)
        {
            string sqlstr = "UPDATE ANT_SYSTEM SET LANGUAGE ='" + Esc(lan) + "'";
            DbSqlite.ExecuteNonQuery(sqlstr);
        }
        #endregion

        #region 天线基本信息
        //获取天线基本信息
        internal static AntInfo getAntInfo(string neId, string seriaNum)
        {
            //查询数据库
            string sqlstr = "SELECT ANTID,IPADDRESS, PORT, SERIANUM, MODELNAME, VERSION, FREQUENCY, POWER, POLLCYCLE, TIME_DIFF, POLLSTATUS,ALARM_TIME, TAG_TIME, TAGSTATUS_TIME, HISTORY_TIME, ALARMCYCLE from ANT_INFO where ANTID = '" + Esc(neId) + "' ORDER BY CTIME DESC";
            // A non-empty neId takes priority and is matched against ANTID. Only when neId is
            // empty or null is seriaNum matched against SERIANUM. Either way the row with the
            // latest CTIME wins.
            if (neId == "" || neId == null)
            {
                sqlstr = "SELECT ANTID,IPADDRESS, PORT, SERIANUM, MODELNAME, VERSION, FREQUENCY, POWER, POLLCYCLE, TIME_DIFF, POLLSTATUS,ALARM_TIME, TAG_TIME, TAGSTATUS_TIME, HISTORY_TIME, ALARMCYCLE from ANT_INFO where SERIANUM = '" + Esc(seriaNum) + "' ORDER BY CTIME DESC";
            }
            var rs = DbSqlite.ExecuteQuery(sqlstr);
            if (rs.Count == 0)
            {
                // The empty AntInfo has AntId null, and saveAntInfo relies on that to choose an
                // insert.
                return new AntInfo();
            }
            else
            {
                object[] o = rs[0] as object[];
                AntInfo ai = new AntInfo();
                // IPADDRESS and PORT (columns 1 and 2) are selected but not copied into the
                // result.
                ai.AntId = o[0].ToString();
                ai.SeriaNum = o[3] as string;
                ai.ModelName = o[4] as string;
                ai.Version = o[5] as string;
                ai.Frequency = o[6] as string;
                ai.Power = o[7] as string;
                ai.PollCycle = o[8] as string;
                ai.TimeDiff = o[9] as string;
                ai.PollStatus = o[10] as string;
                ai.AlarmTime = o[11] as string;
                ai.TagTime = o[12] as string;
                ai.TagStatusTime = o[13] as string;
                ai.HistoryTime = o[14] as string;
                ai.AlarmCycle = o[15] as string;
                return ai;
            }
        }

        //获取天线基本信息
        internal static AntInfo saveAntInfo(string neId, string ipaddress, string port, string seriaNum, string pollStatus)
        {
            //查询数据库
            var ai = getAntInfo(neId, seriaNum);
            // With no existing row, the insert fills only the address, port, serial, poll status
            // and CTIME, and leaves ANTID to autoincrement. With an existing row, the update
            // matches on ANTID and stamps MTIME.
            if (ai.AntId == "" || ai.AntId == null)
            {
                string sqlstr = "insert into ANT_INFO(IPADDRESS, PORT, SERIANUM, POLLSTATUS,CTIME) VALUES( '" + Esc(ipaddress) + "','" + Esc(port) + "','" + Esc(seriaNum) + "','" + Esc(pollStatus) + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                DbSqlite.ExecuteNonQuery(sqlstr);   
            }
            else
            {
                // AntId comes from the integer ANTID column, so it is appended without quotes.
                string sqlstr = "UPDATE ANT_INFO SET IPADDRESS ='" + Esc(ipaddress) + "', PORT ='" + Esc(port) + "', SERIANUM ='" + Esc(seriaNum) + "', POLLSTATUS ='" + Esc(pollStatus) + "', MTIME ='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where  ANTID = " + ai.AntId;
                DbSqlite.ExecuteNonQuery(sqlstr);  
            }
            // Reads the record again with the same keys, so the caller gets values as stored,
            // including the generated ANTID when a serial-only lookup finds the new row.
            return getAntInfo(neId,seriaNum);
        }

        //更新天线基本信息
        internal static void updateAntInfo(string neId, string column, string value)
        {
            // column is inserted into the SQL as it is, while only value is escaped, so callers
            // pass a real ANT_INFO column name. MTIME is stamped on every call, and the row is
            // matched on ANTID.
            string sqlstr = "UPDATE ANT_INFO SET " + column + " ='" + Esc(value) + "', MTIME ='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where  ANTID = '" + Esc(neId) + "'";
            DbSqlite.ExecuteNonQuery(sqlstr);
        }
        #endregion

        #region 天线告警信息
        //获取天线Alarm信息
        internal static void getAlarms(string curAntId, ObservableCollection<Alarm> alarmList)
        {
            //数据库中获取列表数据
            alarmList.Clear();
            // When this serial has no stored alarms, the list is filled with three default alarms,
            // all Normal. Their ids are 1, 2 and 3, computed from Count + 1 after the Clear above.
            // AlarmId is always the position in the list and never the ALARMID column.
            var rs = DbSqlite.ExecuteQuery("select ALARM_MIB, STATUS from ALARM_INFO where SERIANUM='" + Esc(curAntId) + "'");
            if (rs.Count == 0)
            {
                alarmList.Add(new Alarm { AlarmId = (alarmList.Count + 1).ToString(), AlarmMib = "AMS malfunction alarm", AlarmStatus = "Normal" });
                alarmList.Add(new Alarm { AlarmId = (alarmList.Count + 1).ToString(), AlarmMib = "Tag detection alert", AlarmStatus = "Normal" });
                alarmList.Add(new Alarm { AlarmId = (alarmList.Count + 1).ToString(), AlarmMib = "Tag malfunction alarm", AlarmStatus = "Normal" });
            }
            else
            {
                int j = 0;
                foreach (object[] o in rs) {
                    j++;
                    alarmList.Add(new Alarm { AlarmId = j.ToString(), AlarmMib = o[0] as string, AlarmStatus = o[1] as string });
                }
            }
        }

        //保存天线Alarm信息
        internal static void saveAlarm(string curAntId, ObservableCollection<Alarm> alarmList)
        {
            //清空告警列表
            DbSqlite.ExecuteNonQuery("delete from ALARM_INFO where SERIANUM='" + Esc(curAntId) + "'");

            //告警列表入库
            foreach (Alarm alarm in alarmList)
            {
                // Each insert runs in its own DbSqlite transaction after the delete above, and
                // every alarm gets the current time as ALARM_CTIME.
                DbSqlite.ExecuteNonQuery(
                         "insert into ALARM_INFO(ALARM_MIB, STATUS, ALARM_CTIME, SERIANUM) values('" + Esc(alarm.AlarmMib) + "','" + Esc(alarm.AlarmStatus) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + Esc(curAntId) + "')"
                         );
            }
            // Stamps ALARM_TIME on the ANT_INFO row whose ANTID equals curAntId, the same value
            // that is stored as SERIANUM in the alarm rows.
            updateAntInfo(curAntId, "ALARM_TIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Replaces the whole history for curAntId in the same way as saveAlarm, but with bound
        /// parameters, so these values need no Esc. The alarm's own AlarmTime is kept as
        /// ALARM_CTIME.
        /// </summary>
        internal static void saveHistory(string curAntId, ObservableCollection<AlarmHistory> historyList)
        {
            //清空历史告警列表
            DbSqlite.ExecuteNonQuery("delete from ALARM_HISTORY where SERIANUM=@seriaNum", new SQLiteParameter("@seriaNum", curAntId));

            //历史告警列表入库
            foreach (AlarmHistory history in historyList)
            {
                DbSqlite.ExecuteNonQuery(
                         "insert into ALARM_HISTORY(TAG_NUM, ALARM_MIB, STATUS, ALARM_CTIME, SERIANUM) values(@tagNum, @alarmMib, @status, @alarmTime, @seriaNum)",
                         new SQLiteParameter("@tagNum", history.TagNum), new SQLiteParameter("@alarmMib", history.AlarmMib), new SQLiteParameter("@status", history.AlarmStatus),
                         new SQLiteParameter("@alarmTime", history.AlarmTime), new SQLiteParameter("@seriaNum", curAntId)
                         );
            }
            // Stamps HISTORY_TIME on the ANT_INFO row whose ANTID is curAntId.
            updateAntInfo(curAntId, "HISTORY_TIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        #endregion

        #region Lable标签管理
        /// <summary>
        /// Clears the list and reloads it with this serial's tags. SERIANUM and CTIME are selected
        /// but not mapped onto AntLabel.
        /// </summary>
        internal static void getTags(string curAntId, ObservableCollection<AntLabel> antennaList)
        {
            antennaList.Clear();
            var rs = DbSqlite.ExecuteQuery("select TAGID, TAG_NUM, TAG_INFO, PROBENNUM, TAG_CTIME, STATUS, SERIANUM, CTIME from TAG_INFO where SERIANUM='" + Esc(curAntId) + "'");
            foreach (object[] o in rs)
            {
                antennaList.Add(new AntLabel {
                    TagId = o[0] as string,
                    ProbenNum = o[3] as string,
                    TagNum = o[1] as string,
                    TagInfo = o[2] as string,
                    TagTime = o[4] as string,
                    TagStatus = o[5] as string
                });
            }
        }

        /// <summary>
        /// Deletes all tags for curAntId and then inserts the list again. TAG_CTIME keeps each
        /// label's TagTime, while CTIME is set to the time of this save.
        /// </summary>
        internal static void saveTags(string curAntId, ObservableCollection<AntLabel> antennaList)
        {
            DbSqlite.ExecuteNonQuery("delete from TAG_INFO where SERIANUM='" + Esc(curAntId) + "'");
            foreach (AntLabel antLabel in antennaList)
            {
                DbSqlite.ExecuteNonQuery(
                    "insert into TAG_INFO(TAGID, TAG_NUM, TAG_INFO, PROBENNUM, TAG_CTIME, STATUS, SERIANUM, CTIME) values('" + Esc(antLabel.TagId) + "','" + Esc(antLabel.TagNum) + "','" + Esc(antLabel.TagInfo) + "','" + Esc(antLabel.ProbenNum) + "','" + Esc(antLabel.TagTime) + "','" + Esc(antLabel.TagStatus) + "','" + Esc(curAntId) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"
                    );
            }
            // Stamps TAG_TIME on the ANT_INFO row whose ANTID is curAntId.
            updateAntInfo(curAntId,"TAG_TIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        //删除tag
        internal static void deleteTags(string curAntId, string tagIds)
        {
            // tagIds is a comma-separated list that QuoteList turns into the IN list. Deletion is
            // limited to tags of this serial.
            DbSqlite.ExecuteNonQuery("DELETE FROM TAG_INFO WHERE TAGID in(" + QuoteList(tagIds) + ") and SERIANUM = '" + Esc(curAntId) + "'");
        }

        /// <summary>
        /// Changes only STATUS on existing rows matched by serial and TAGID. A label with no stored
        /// row makes the UPDATE affect zero rows, so nothing is inserted.
        /// </summary>
        internal static void saveTagStatus(string curAntId, ObservableCollection<AntLabel> antennaList)
        {
            foreach (AntLabel antLabel in antennaList)
            {
                DbSqlite.ExecuteNonQuery(
                "update TAG_INFO set STATUS='" + Esc(antLabel.TagStatus) + "' where SERIANUM='" + Esc(curAntId) + "' and TAGID = '" + Esc(antLabel.TagId) + "'" 
                );
            }
            // Stamps TAGSTATUS_TIME on the ANT_INFO row whose ANTID is curAntId.
            updateAntInfo(curAntId, "TAGSTATUS_TIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        #endregion

        #region console log
        /// <summary>
        /// STIME is stored as the caller passed it; no timestamp is generated here.
        /// </summary>
        internal static void saveConsoleLog(string id, string time, string opera, string oid)
        {
            DbSqlite.ExecuteNonQuery(
                "insert into CONSOLELOG(ID, STIME, OPERA, OID) values('" + Esc(id) + "','" + Esc(time) + "','" + Esc(opera) + "','" + Esc(oid) + "')"
                );
        }
        #endregion
    }
}
