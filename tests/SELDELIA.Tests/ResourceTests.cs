/*
 * Scans the .cs and .xaml files under src for each resource key they read and checks that both
 * language dictionaries define every one, then checks the order in which App.xaml merges the
 * dictionaries.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace SELDELIA.Tests
{
    public class ResourceTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// CallerFilePath supplies this file's path at compile time, so src is found two
        /// directories up from it wherever the tests run.
        /// </summary>
        private static string Src([CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "src");
        }

        private static ILookup<string, string> Strings(string dictionary)
        {
            // A lookup rather than a dictionary, so a repeated x:Key shows up as two values and
            // makes the Single calls below fail.
            return XDocument.Load(Path.Combine(Src(), "Resources", dictionary)).Root.Elements()
                .ToLookup(e => (string)e.Attribute(Xaml + "Key"), e => e.Value);
        }

        [Fact]
        public void EveryKeyTheSourcesReadStandsInBothLanguages()
        {
            var keys = Directory.GetFiles(Src(), "*.*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml"))
                .SelectMany(f =>
                {
                    string text = File.ReadAllText(f);
                    // Keys come from Key("...") calls, DynamicResource references and every quoted
                    // string inside a new string[] { ... } initializer.
                    return Regex.Matches(text, @"Key\(""([^""]+)""\)|DynamicResource ([^}\s]+)").Cast<Match>()
                        .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                        .Concat(Regex.Matches(text, @"new string\[\] \{([^}]*)\}").Cast<Match>()
                            .SelectMany(m => Regex.Matches(m.Groups[1].Value, "\"([^\"]+)\"").Cast<Match>().Select(k => k.Groups[1].Value)));
                })
                .Distinct().ToList();
            // Shows the scan found keys at all; an empty list would let the check below pass with
            // nothing checked.
            Assert.Contains("dellAllMsg", keys);
            Assert.Contains("tagtime", keys);

            foreach (string dictionary in new[] { "en-us.xaml", "zh-cn.xaml" })
            {
                var strings = Strings(dictionary);
                Assert.Empty(keys.Where(k => !strings.Contains(k)));
                // dellAllMsg must hold exactly one '0' character, and versionNum must read 1.1.1
                // in both dictionaries.
                Assert.Single(strings["dellAllMsg"].Single().Where(c => c == '0'));
                Assert.Equal("1.1.1", strings["versionNum"].Single());
            }
        }

        [Fact]
        public void AppMergesBothLanguagesWithEnglishInForce()
        {
            // For a key in both, WPF uses the dictionary merged later, so listing en-us last puts
            // English in force.
            var sources = XDocument.Load(Path.Combine(Src(), "App.xaml")).Descendants(Wpf + "ResourceDictionary")
                .Select(d => (string)d.Attribute("Source")).Where(s => s != null);
            // The language switch compares these strings as they are written.
            Assert.Equal(new[] { @"Resources\zh-cn.xaml", @"Resources\en-us.xaml" }, sources);
        }
    }
}
