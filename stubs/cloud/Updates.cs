// Stand-in for the product's update download http://updates.example/AutoUpdater/update.zip: a zip
// holding only the VersionInfo.xml of the version the stand-in's auto-update check announces.
using System.IO;
using System.IO.Compression;
using System.Web;

namespace Cloud
{
    public class Updates : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("AutoUpdater/VersionInfo.xml").Open()))
            {
                lock (Store.Sync)
                    writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><VersionInfo mainVersion=\"" + Store.MainVersion + "\"></VersionInfo>");
            }
            context.Response.ContentType = "application/zip";
            context.Response.BinaryWrite(zip.ToArray());
        }
    }
}
