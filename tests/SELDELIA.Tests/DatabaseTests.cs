/*
 * Exercises DBService against the SQLite file data.dll in the working directory, one area per
 * test: operation logs, custom parameters, tags, alarms, antenna info, settings, alarm history and
 * opening another database file. Each test starts from what initTables(true) leaves, writes
 * through DBService and checks what it reads back, using Row or DbSqlite.ExecuteQuery where no
 * read method exists. Several inputs hold single quotes to check that such text is stored as
 * written.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SELDELIA.models;
using SELDELIA.Util;
using Xunit;

// DbSqlite keeps one connection to data.dll in the current directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELDELIA.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one;
        /// ResetLeavesTheTablesEmpty shows that true empties the tables.
        /// </summary>
        public DatabaseTests()
        {
            DBService.initTables(true);
        }

        /// <summary>
        /// Returns the first row of a query and fails when there is none; SQLite hands count(*)
        /// back as a long, hence the 0L and 1L in the asserts.
        /// </summary>
        private static object[] Row(string sql)
        {
            return (object[])DbSqlite.ExecuteQuery(sql)[0];
        }

        [Fact]
        public void OperationLogIsSearchedFilteredAndPaged()
        {
            for (int i = 0; i < 20; i++)
            {
                DBService.recordLog("SN1", "Set parameter", "power " + i, "Success");
            }
            DBService.recordLog("SN2", "Connect", "other antenna's", "Success");
            DBService.recordLog("", "Connect", "it's for all", "Success");
            string today = DateTime.Now.ToString("yyyy-MM-dd");

            // 21 is the twenty SN1 entries plus the one with an empty serial number, which the SN1
            // search also takes in; the SN2 entry is left out, and empty filters match everything.
            Assert.Equal(21, DBService.getLogListCount("SN1", "", "", ""));
            Assert.Equal(20, DBService.getLogListCount("SN1", "power", today, today));
            // A start date of tomorrow leaves no match.
            Assert.Equal(0, DBService.getLogListCount("SN1", "", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), ""));

            var secondPage = new ObservableCollection<OperaLog>();
            // 15 is the page size and 2 the page: the 20 matches split into 15 and 5, and the
            // empty-serial entry has no "power" in its text, so every row here is SN1's.
            DBService.getLogListByPage(secondPage, 15, 2, "SN1", "power", today, today);
            Assert.Equal(5, secondPage.Count);
            Assert.All(secondPage, log => Assert.Equal("SN1", log.SeriaNum));
        }

        [Fact]
        public void CustomParameterDictionaryKeepsDefinitionsAndValues()
        {
            DBService.saveParamDic(true, "", "Gain", "ReadAndWrite", "0A01", "0B01", "Integer", "val/10", "val*10");
            DBService.saveParamDic(true, "", "Name", "ReadOnly", "0C01", "", "String", "", "");
            var list = new ObservableCollection<AntParam>();
            // "Gai" matches Gain but not Name; its ParamId is what the later calls take.
            DBService.getParamDicList(list, "SN1", "Gai");
            string id = Assert.Single(list).ParamId;

            // false with an existing id changes that definition in place instead of adding one.
            DBService.saveParamDic(false, id, "Gain's", "WriteOnly", "0A01", "0B02", "Integer", "", "val");
            DBService.saveParamValue(id, "12", "SN1");
            // The second value for the same id and serial replaces the first, so 13 is read back,
            // while SN2, with nothing saved, gets null.
            DBService.saveParamValue(id, "13", "SN1");
            AntParam param = DBService.getParamDic(id, "SN1");
            Assert.Equal("Gain's", param.ParamName);
            Assert.Equal("0B02", param.SetOID);
            Assert.Equal("13", param.ParamValue);
            Assert.Null(DBService.getParamDic(id, "SN2").ParamValue);

            DBService.deleteParamDic(id);
            list.Clear();
            DBService.getParamDicList(list, "SN1", "");
            Assert.Equal("Name", Assert.Single(list).ParamName);
            // ANT_PARAM is empty although Name is still defined, so deleting Gain also dropped the
            // values saved for it.
            Assert.Equal(0L, Row("select count(*) from ANT_PARAM")[0]);
        }

        [Fact]
        public void TagsAreSavedDeletedAndGivenAStatus()
        {
            var tags = new ObservableCollection<AntLabel>();
            for (int i = 1; i <= 4; i++)
            {
                tags.Add(new AntLabel { TagId = i + "", TagNum = "0000000" + i, TagInfo = "ANT", ProbenNum = "P" + i, TagTime = "20240101", TagStatus = "-" });
            }
            DBService.saveTags("SN1", tags);
            DBService.saveTags("SN2", new ObservableCollection<AntLabel>(tags.Take(1)));

            // The ids go in as a quoted, comma-separated list; '0' matches no tag, so only 1 and 3
            // are removed.
            DBService.deleteTags("SN1", "'0','1','3'");
            tags[1].TagStatus = "Alarm";
            // The collection still holds tags 1 and 3, which no longer exist; only tag 2's status
            // change shows when read back.
            DBService.saveTagStatus("SN1", tags);

            var read = new ObservableCollection<AntLabel>();
            DBService.getTags("SN1", read);
            Assert.Equal(new[] { "2", "4" }, read.Select(t => t.TagId));
            Assert.Equal("Alarm", read[0].TagStatus);
            // Reading into the same collection leaves just SN2's one tag, so getTags empties the
            // collection before filling it, and SN1's delete did not touch SN2's copy of tag 1.
            DBService.getTags("SN2", read);
            Assert.Single(read);
        }

        [Fact]
        public void AlarmsStartAsThreeDefaultsThenAsSaved()
        {
            var alarms = new ObservableCollection<Alarm>();
            DBService.getAlarms("SN1", alarms);
            Assert.Equal(new[] { "AMS malfunction alarm", "Tag detection alert", "Tag malfunction alarm" }, alarms.Select(a => a.AlarmMib));
            Assert.All(alarms, a => Assert.Equal("Normal", a.AlarmStatus));

            alarms.RemoveAt(0);
            alarms[1].AlarmStatus = "Alarm";
            // Saving replaces SN1's alarms with the two left; read back, they are numbered 1 and 2
            // in the order given and the second keeps its Alarm status.
            DBService.saveAlarm("SN1", alarms);
            DBService.getAlarms("SN1", alarms);
            Assert.Equal(new[] { "Tag detection alert", "Tag malfunction alarm" }, alarms.Select(a => a.AlarmMib));
            Assert.Equal(new[] { "1", "2" }, alarms.Select(a => a.AlarmId));
            Assert.Equal(new[] { "Normal", "Alarm" }, alarms.Select(a => a.AlarmStatus));
        }

        [Fact]
        public void AntennaInfoIsInsertedThenUpdated()
        {
            // An empty id inserts a row and returns it with its new AntId; passing that id back
            // updates the same row, as the count of 1 confirms.
            AntInfo first = DBService.saveAntInfo("", "127.0.0.1", "8050", "SN1", "False");
            AntInfo second = DBService.saveAntInfo(first.AntId, "127.0.0.2", "8051", "SN1", "True");
            Assert.Equal(first.AntId, second.AntId);
            Assert.Equal("True", second.PollStatus);

            DBService.updateAntInfo(first.AntId, "POWER", "30");
            Assert.Equal("30", DBService.getAntInfo(first.AntId, "").Power);
            Assert.Equal(1L, Row("select count(*) from ANT_INFO")[0]);
        }

        [Fact]
        public void LanguageAndCycleCountAreKept()
        {
            Assert.Equal("EN", DBService.getLanguage());
            Assert.Equal(25, DBService.getCycleNum());
            DBService.updateLanguage("CN");
            DBService.updateCycleNum(40);
            Assert.Equal("CN", DBService.getLanguage());
            Assert.Equal(40, DBService.getCycleNum());
        }

        [Fact]
        public void ResetLeavesTheTablesEmpty()
        {
            DBService.recordLog("SN1", "Connect", "ok", "Success");
            DBService.saveTags("SN1", new ObservableCollection<AntLabel> { new AntLabel { TagId = "1", TagNum = "1" } });
            // Resets with data present, unlike the empty tables the constructor resets.
            DBService.initTables(true);
            Assert.Equal(0, DBService.getLogListCount("", "", "", ""));
            var tags = new ObservableCollection<AntLabel>();
            DBService.getTags("SN1", tags);
            Assert.Empty(tags);
        }

        [Fact]
        public void AlarmHistoryReplacesTheAntennasRows()
        {
            var history = new ObservableCollection<AlarmHistory>
            {
                new AlarmHistory { TagNum = "0000'001", AlarmMib = "Normal -> Alarm", AlarmStatus = "01", AlarmTime = "2024-01-02 03:04:05" },
                new AlarmHistory { TagNum = "00000002", AlarmMib = "Alarm -> Normal", AlarmStatus = "00", AlarmTime = "2024-01-03 03:04:05" },
            };
            // The quote in the first tag number is stored as written, and ordering by ID returns
            // rows in insertion order.
            DBService.saveHistory("SN1", history);
            DBService.saveHistory("SN2", new ObservableCollection<AlarmHistory>(history.Take(1)));

            var rows = DbSqlite.ExecuteQuery("select TAG_NUM, ALARM_MIB, ALARM_CTIME from ALARM_HISTORY where SERIANUM='SN1' order by ID").Cast<object[]>().ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { "0000'001", "Normal -> Alarm", "2024-01-02 03:04:05" }, rows[0]);

            history.RemoveAt(0);
            // Saving SN1 again replaces its rows with the one entry left and leaves SN2's row
            // alone.
            DBService.saveHistory("SN1", history);
            Assert.Equal("00000002", Row("select TAG_NUM from ALARM_HISTORY where SERIANUM='SN1'")[0]);
            Assert.Equal(1L, Row("select count(*) from ALARM_HISTORY where SERIANUM='SN1'")[0]);
            Assert.Equal(1L, Row("select count(*) from ALARM_HISTORY where SERIANUM='SN2'")[0]);
        }

        [Fact]
        public void OpenedDatabaseFileReplacesTheCurrentOne()
        {
            DBService.recordLog("SN1", "Connect", "kept in the opened file", "Success");
            string chosen = Path.GetTempFileName();
            // GetTempFileName has already created the file, so the copy must overwrite; the copy
            // keeps the log entry that the reset then removes from data.dll.
            File.Copy("data.dll", chosen, true);
            DBService.initTables(true);

            // As File > Open does it.
            DbSqlite.DeleteDatabase("data.dll");
            // File.Copy without overwrite throws when the target exists, which is why the current
            // file is deleted first.
            File.Copy(chosen, Environment.CurrentDirectory + "/data.dll");
            // false opens the copied file without wiping it: the entry written before the copy is
            // found, and new entries can still be added.
            DBService.initTables(false);

            Assert.Equal(1, DBService.getLogListCount("", "opened file", "", ""));
            DBService.recordLog("SN1", "Connect", "after opening", "Success");
            Assert.Equal(1, DBService.getLogListCount("", "after opening", "", ""));
            File.Delete(chosen);
        }
    }
}
