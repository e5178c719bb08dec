/*
 * Maps one file element of an XML response onto properties through XmlSerializer attributes.
 * createDate and lastOpTime are kept as unparsed strings, while id, rev and size are read as
 * 64-bit integers.
 */
using System.Xml.Serialization;

namespace PrireRex.Model
{
    [XmlRoot("File")]
    public class File
    {
        [XmlElementAttribute("createDate")]
        public string CreateDate { get; set; }
        [XmlElementAttribute("id")]
        public long Id { get; set; }
        [XmlElementAttribute("lastOpTime")]
        public string LastOpTime { get; set; }
        [XmlElementAttribute("md5")]
        public string Md5 { get; set; }
        [XmlElementAttribute("mediaType")]
        public int MediaType { get; set; }
        [XmlElementAttribute("name")]
        public string Name { get; set; }
        [XmlElementAttribute("rev")]
        public long Rev { get; set; }
        [XmlElementAttribute("size")]
        public long Size { get; set; }
    }
}
