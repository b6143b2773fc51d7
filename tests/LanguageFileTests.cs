/*
 * Checks that each shipped viewer language file decrypts to an App document with every text the
 * viewer asks for. It also checks the backslash path built for each program's language folder, and
 * the empty string that a lookup returns instead of failing.
 */
using System;
using System.IO;
using System.Xml;
using K_Visor_Libs;
using Xunit;

namespace KVisor.Tests
{
    public class LanguageFileTests
    {
        [Theory]
        [InlineData(Language.German)]
        [InlineData(Language.Russian)]
        [InlineData(Language.English)]
        public void ShippedViewerLanguageFile_DecryptsAndHoldsEveryText(Language language)
        {
            // Read by its place in the output folder: the code's backslash path resolves on Windows only.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanguagesViewer", language + ".xml");
            var document = WorkWithXml.DecryptXmlDocument(path);

            Assert.Equal("App", document.DocumentElement.Name);
            foreach (var node in new[] { "NoContent", "StartWork", "Flipped", "SelectObj", "ToReturn" })
                Assert.NotEqual("", WorkWithXml.GetNodeFromLanguageData(node, document).Trim());
        }

        [Fact]
        public void LanguageXmlPath_IsTheBackslashPathBesideTheProgram()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The base directory already ends with a separator, so plain concatenation gives the
            // full path; the viewer's files are in LanguagesViewer and the file manager's in
            // Languages.
            Assert.Equal(baseDirectory + @"LanguagesViewer\Russian.xml", WorkWithXml.GetLanguageXmlPath(KVisorAppType.Viewer, Language.Russian));
            Assert.Equal(baseDirectory + @"Languages\English.xml", WorkWithXml.GetLanguageXmlPath(KVisorAppType.FileManager, Language.English));
        }

        [Fact]
        public void NodeFromLanguageData_IsEmptyForMissingNodeOrDocument()
        {
            var document = new XmlDocument();
            document.LoadXml("<App><StartWork>Start</StartWork></App>");

            // A missing node gives an empty string, and so does a null document, rather than an
            // exception.
            Assert.Equal("", WorkWithXml.GetNodeFromLanguageData("ToReturn", document));
            Assert.Equal("", WorkWithXml.GetNodeFromLanguageData("StartWork", null));
        }
    }
}
