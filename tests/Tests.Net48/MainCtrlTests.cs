using System;
using System.IO;
using MainCtrl;
using MainCtrl.Common;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Tests.Net48
{
    public class MainCtrlTests
    {
        [Fact]
        public void RunningDataDB_OpensWithThePasswordUnderMono()
        {
            string path = Path.Combine(Path.GetTempPath(), "RunningDataDB-" + Guid.NewGuid().ToString("N") + ".db");
            using (var db = new SqliteConnection($"Data Source={path};Password={CommonLiterals.DatabasePassword};Pooling=False"))
            {
                db.Open();
                var command = db.CreateCommand();
                command.CommandText = "create table device_information (MACAddress TEXT); insert into device_information values ($mac)";
                command.Parameters.AddWithValue("$mac", "0011AABBCCDD");
                command.ExecuteNonQuery();
            }

            var dbOperator = DashBoardDBOperator.CreateInstance(path);
            Assert.True(dbOperator.SelectDeviceInfo(DashBoardDBCommandCreator.CulumnNameMACAddress, out var rows));
            Assert.Equal("0011AABBCCDD", Assert.Single(rows)[DashBoardDBCommandCreator.CulumnNameMACAddress]);
            dbOperator.Close();

            using (var plain = new SqliteConnection($"Data Source={path};Pooling=False"))
            {
                plain.Open();
                var command = plain.CreateCommand();
                command.CommandText = "select count(*) from device_information";
                Assert.Throws<SqliteException>(() => command.ExecuteScalar());
            }
            File.Delete(path);
        }
    }
}
