/*
 * Checks ExportDataUtil's CSV quoting and dotted property lookup, and reads a small update feed
 * through XmlReader in the same call order checkUpdate uses.
 */
using System.IO;
using SELDELIA.models;
using SELDELIA.Util;
using Xunit;

namespace SELDELIA.Tests
{
    public class ExportAndUpdateTests
    {
        [Fact]
        public void CsvFieldIsQuotedOnOneLine()
        {
            // Inner quotes are doubled, the field is wrapped in quotes and the trailing CR LF is
            // dropped, keeping the field on one line.
            Assert.Equal("\"say \"\"hi\"\"\"", ExportDataUtil.FormatCsvField("say \"hi\"\r\n"));
        }

        [Fact]
        public void PropertyIsFoundAlongADottedPath()
        {
            var row = new { Tag = new AntLabel { TagNum = "00000001" } };
            Assert.Equal("00000001", ExportDataUtil.GetProperty(row, "Tag.TagNum"));
            // A path naming no property yields an empty string rather than an error.
            Assert.Equal("", ExportDataUtil.GetProperty(row, "Tag.Missing"));
        }

        [Fact]
        public void UpdateFeedIsReadAsCheckUpdateReadsIt()
        {
            string feed = Path.GetTempFileName();
            // The comment before entry checks that the "*" in ExchangeNodeElement selects the
            // first element, not the first child node.
            File.WriteAllText(feed, "<update><!-- latest --><entry><version>1.2.0</version><detail>Fixes</detail><path>http://localhost/SELDELIA.zip</path></entry></update>");
            SELDELIA.XmlReader.LoadXml(feed);
            var node = SELDELIA.XmlReader.ExchangeNodeElement(SELDELIA.XmlReader.GetXmlDocumentRoot());
            Assert.Equal("1.2.0", SELDELIA.XmlReader.GetXmlNodeInnerText(node, "version"));
            Assert.Equal("Fixes", SELDELIA.XmlReader.GetXmlNodeInnerText(node, "detail"));
            Assert.Equal("http://localhost/SELDELIA.zip", SELDELIA.XmlReader.GetXmlNodeInnerText(node, "path"));

            File.WriteAllText(feed, "<update><entry><version>1.2.0</version></entry></update>");
            SELDELIA.XmlReader.LoadXml(feed);
            node = SELDELIA.XmlReader.ExchangeNodeElement(SELDELIA.XmlReader.GetXmlDocumentRoot());
            // A missing child element reads as an empty string.
            Assert.Equal("", SELDELIA.XmlReader.GetXmlNodeInnerText(node, "detail"));
            File.Delete(feed);
        }
    }
}
