/*
 * Maps a folder element onto properties through XmlSerializer attributes; SearchFileList collects
 * these. createDate and lastOpTime are kept as unparsed strings, while id, parentId, fileCount and
 * rev are read as 64-bit integers.
 */
using System.Xml.Serialization;

namespace PrireRex.Model
{
    [XmlRoot("Folder")]
    public class Folder
    {
        [XmlElementAttribute("createDate")]
        public string CreateDate { get; set; }
        [XmlElementAttribute("fileCount")]
        public long FileCount { get; set; }
        [XmlElementAttribute("id")]
        public long Id { get; set; }
        [XmlElementAttribute("lastOpTime")]
        public string LastOpTime { get; set; }
        [XmlElementAttribute("name")]
        public string Name { get; set; }
        [XmlElementAttribute("parentId")]
        public long ParentId { get; set; }
        [XmlElementAttribute("rev")]
        public long Rev { get; set; }
    }
}
