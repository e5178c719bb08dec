/*
 * Root of a searchFileList XML response: folder and file elements appear inline and are split into
 * two lists, alongside one count.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PrireRex.Model {
    [XmlRoot("searchFileList")]
    public class SearchFileList {
        [XmlElementAttribute("count")]
        public int Count { get; set; }
        [XmlElementAttribute("folder")]
        public List<Folder> Folder { get; set; }
        [XmlElementAttribute("file")]
        public List<File> Files { get; set; }

    }
}
