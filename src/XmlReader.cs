/*
 * Reads the update feed for checkUpdate: LoadXml keeps the document found at a path or URL, and
 * the other members walk it from the root to the entry that holds version, detail and path.
 */
using System.Xml;

namespace SELDELIA
{
    static class XmlReader
    {
        private static XmlDocument document;

        /// <summary>
        /// 加载指定路径或地址的xml文件
        /// </summary>
        public static void LoadXml(string url)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(url);
            document = doc;
        }

        /// <summary>
        /// 获取根节点
        /// </summary>
        public static XmlElement GetXmlDocumentRoot()
        {
            return document.DocumentElement;
        }

        /// <summary>
        /// 获取根节点下的第一个子元素
        /// </summary>
        public static XmlNode ExchangeNodeElement(XmlElement root)
        {
            return root.SelectSingleNode("*");
        }

        /// <summary>
        /// 获取指定名称子元素的文本，没有时返回空
        /// </summary>
        public static string GetXmlNodeInnerText(XmlNode node, string name)
        {
            XmlNode child = node[name];
            return child == null ? "" : child.InnerText;
        }
    }
}
