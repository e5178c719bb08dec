/*
 * Writes a throwaway config file with a few appSettings and checks how GetAppConfig reads it:
 * values are trimmed and converted, "1" and "0" become true and false, absent keys take defaults,
 * and a file that does not exist yields a plain default SysConfig.
 */
using System;
using System.IO;
using PrireRex.Core;
using PrireRex.Model;
using Xunit;

namespace PrireRex.Tests.Core
{
    public class MegoEyesTests
    {
        [Fact]
        public void GetAppConfig_ReadsTheSettingsAndFallsBackToDefaults()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            System.IO.File.WriteAllText(path, "<configuration><appSettings>"
                + "<add key=\"LoginUser\" value=\"admin\" /><add key=\"CarouselSecond\" value=\" 30 \" />"
                + "<add key=\"IsAlarmTip2\" value=\"1\" /><add key=\"IsAutoUpdate\" value=\"0\" />"
                + "</appSettings></configuration>");
            SysConfig config = GetMegoEyes.GetAppConfig(path);
            Assert.Equal("admin", config.LoginUser);
            // " 30 " must come back as 30, so surrounding spaces are expected to be ignored.
            Assert.Equal(30, config.CarouselSecond);
            Assert.True(config.IsAlarmTip2);
            Assert.False(config.IsAutoUpdate);
            Assert.Equal(5, config.AlarmCloseSecond);
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "Capture", config.PhotographPath);

            // Appending ".missing" gives a path that was never written.
            SysConfig defaults = GetMegoEyes.GetAppConfig(path + ".missing");
            Assert.Equal(new SysConfig().PhotographPath, defaults.PhotographPath);
            Assert.Equal(10, defaults.CarouselSecond);
            Assert.True(defaults.IsAutoUpdate);
            Assert.Null(defaults.LoginUser);
        }
    }
}
