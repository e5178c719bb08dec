/*
 * Checks the cloud-recording client for two cameras. One has a recording order: it lists the day's
 * recordings and gets a download address for each file id. The other has none: it is refused at
 * every step with the same message.
 */
using System;
using PrireRex.Core;
using PrireRex.Model;
using Xunit;

namespace PrireRex.Tests.Core
{
    /// <summary>Runs against the stand-in cloud-recording servers (stubs/cloud) through http_proxy.</summary>
    public class CloudSeviceTests
    {
        [Fact]
        public void CloudFileList_GivesTheDaysRecordingsAndTheirDownloadUrl()
        {
            var cloud = new GetCloudSevice("HMC100001");
            Assert.True(cloud.getCouldState("HMC100001"));

            // The range runs from today's midnight to 23:59:59, so only recordings dated today
            // count, and two are expected.
            CloudResult list = cloud.getCloudFileList("HMC100001", DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 1, 2000);
            Assert.Equal(1, list.Code);
            Assert.Equal(2, list.FileCount);
            // Names follow the pattern "TYY", start as yyyyMMddHHmmss, "_", end as HHmmss, ".mp4".
            // A file from 08:00:00 to 08:10:00 today is today's yyyyMMdd followed by
            // 080000_081000.mp4.
            Assert.All(list.FileList, f => Assert.StartsWith("TYY" + DateTime.Today.ToString("yyyyMMdd"), f.Name));

            CloudResultURL url = cloud.getDownFileURL(list.FileList[0].Id.ToString());
            Assert.Equal(1, url.Code);
            Assert.Equal("http://download.cloud.189.cn/downloadFile.action?fileId=" + list.FileList[0].Id, url.URL);
        }

        [Fact]
        public void CloudWithoutOrder_TellsWhyAndGivesNoFiles()
        {
            var cloud = new GetCloudSevice("HMC100002");
            Assert.False(cloud.getCouldState("HMC100002"));
            Assert.Equal("云存储订购开通失败,请联系客服", cloud.strMsg);

            CloudResult list = cloud.getCloudFileList("HMC100002", DateTime.Today, DateTime.Today.AddDays(1), 1, 2000);
            Assert.Equal(-1, list.Code);
            Assert.Equal(cloud.strMsg, list.Message);
            CloudResultURL url = cloud.getDownFileURL("7000001");
            Assert.Equal(-1, url.Code);
            Assert.Null(url.URL);
        }
    }
}
