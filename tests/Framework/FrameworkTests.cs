/*
 * Covers helpers of PrireRex.Framework: the SQLite helper writing to the User database file, DES
 * round trips and the error text for a bad key, zip extraction that keeps entries inside the
 * target folder, and splitting a camera id into UID and channel.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using PrireRex.Framework;
using PrireRex.Model;
using Xunit;
using File = System.IO.File;

namespace PrireRex.Tests.Framework
{
    public class FrameworkTests
    {
        [Fact]
        public void SqliteHelper_KeepsRowsInTheUserDatabase()
        {
            // A random table name keeps reruns from clashing with tables left in the same database
            // file.
            string table = "T" + Guid.NewGuid().ToString("N");
            SqliteHelper.GetDBDataTable("User", "create table " + table + " (Id integer, Name text)");
            SqliteHelper.GetDBDataTable("User", "insert into " + table + " values (1, '前门')");
            var dt = SqliteHelper.GetDBDataTable("User", "select Name from " + table + " where Id=1");
            Assert.Equal("前门", dt.Rows[0]["Name"]);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "User.db")));
        }

        [Fact]
        public void Des_RoundTripsAndTellsAShortKey()
        {
            string secret = Unitily.DesEncrypt("admin123", "PrireRex");
            Assert.NotEqual("admin123", secret);
            Assert.Equal("admin123", Unitily.DesDecrypt(secret, "PrireRex"));
            // A five-character key yields text beginning "error:" instead of an exception.
            Assert.StartsWith("error:", Unitily.DesEncrypt("admin123", "short"));
        }

        [Fact]
        public void UnZipFile_ExtractsEntriesAndSkipsThoseOutsideTheFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string zip = Path.Combine(dir, "update.zip");
            using (var zs = new ZipOutputStream(File.Create(zip)))
            {
                foreach (var name in new[] { "bin/a.txt", "../evil.txt" })
                {
                    zs.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.UTF8.GetBytes("v2");
                    zs.Write(data, 0, data.Length);
                }
            }
            string outDir = Path.Combine(dir, "out");
            // Extraction still counts as a success though "../evil.txt" is skipped. Had it been
            // written, it would land in dir, beside out, which is what the next checks look for.
            Assert.True(Unitily.UnZipFile(zip, outDir, null));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(outDir, "bin", "a.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
            // A zip that does not exist gives false.
            Assert.False(Unitily.UnZipFile(Path.Combine(dir, "none.zip"), outDir, null));
        }

        [Fact]
        public void CameraItemInfo_SplitsTheChannelFromTheUid()
        {
            var two = new CameraItemInfo("ABC123:2", "门口", "http://ddns.example/", "admin", "");
            Assert.Equal("ABC123", two.UID);
            // The channel after ':' is one-based in the id and zero-based in ChannelIndex, so ":2"
            // gives 1.
            Assert.Equal(1, two.ChannelIndex);
            // ServerURL loses the scheme and the trailing slash.
            Assert.Equal("ddns.example", two.ServerURL);
            Assert.Equal(0, new CameraItemInfo("ABC123", "", "", "", "").ChannelIndex);
            // An id with more than one ':' gets channel 0, like an id with none.
            Assert.Equal(0, new CameraItemInfo("A:B:1", "", "", "", "").ChannelIndex);
        }
    }
}
