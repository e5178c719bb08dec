/*
 * Root of a listFiles XML response: it wraps one FileList and a lastRev value read as a 64-bit
 * integer.
 */
using System.Xml.Serialization;

namespace PrireRex.Model
{
    [XmlRoot("listFiles")]
    public class ListFiles
    {
        [XmlElementAttribute("fileList")]
        public FileList FileList { get; set; }
        [XmlElementAttribute("lastRev")]
        public long LastRev { get; set; }
    }
}
