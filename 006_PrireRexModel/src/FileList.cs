/*
 * Reads a FileList element: a count, plus file elements that sit directly under it and are
 * collected into one list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PrireRex.Model
{
    [XmlRoot("FileList")]
    public class FileList
    {
        [XmlElementAttribute("count")]
        public int Count { get; set; }
        [XmlElementAttribute("file")]
        public List<File> File { get; set; }
    }
}
