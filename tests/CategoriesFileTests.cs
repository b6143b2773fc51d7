/*
 * Checks that creating the categories file writes its default root, and that a saved document is
 * read back rather than overwritten by a second create. The user's existing file is kept as bytes
 * and restored in the finally block, so the test can run on a machine that already has one.
 */
using System;
using System.IO;
using K_Visor_Libs;
using Xunit;

namespace KVisor.Tests
{
    public class CategoriesFileTests
    {
        [Fact]
        public void CategoriesFile_IsCreatedWithDefaultsAndReadsBackWhatIsSaved()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // On Linux the application data folder is XDG_CONFIG_HOME; the backslashes of the
            // code's path are then part of one file name, which lies in the temporary folder.
            if (Path.DirectorySeparatorChar != '\\')
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            string path = WorkWithXml.CategoriesXmlPath;
            byte[] existing = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                // Deleted so that the create call below has to write a fresh default file instead
                // of keeping this one.
                if (existing != null)
                    File.Delete(path);

                WorkWithXml.CreateCategoriesXmlIfNotExists();
                var document = WorkWithXml.GetCategoriesXmlDocument();
                var root = document.ChildNodes[1];
                Assert.Equal("Categories", root.Name);
                Assert.Equal("0", root.Attributes["language"].Value);
                // Checks by position that the fourteenth attribute written is named seqO, so the
                // order of the default attributes is part of what this test fixes.
                Assert.Equal("seqO", root.Attributes[13].Name);
                // The main window opens the language file of the default language.
                var language = (Language)int.Parse(root.Attributes["language"].Value);
                Assert.EndsWith(@"LanguagesViewer\German.xml", WorkWithXml.GetLanguageXmlPath(KVisorAppType.Viewer, language));

                root.Attributes["time"].Value = "30";
                root.AppendChild(document.CreateElement("Category"));
                WorkWithXml.SaveCategoriesXmlDocument(document);
                // A create call on a file that already exists must leave it alone: the asserts
                // below find the time of 30 and the appended Category, which a fresh default file
                // would not have.
                WorkWithXml.CreateCategoriesXmlIfNotExists();

                var saved = WorkWithXml.GetCategoriesXmlDocument().ChildNodes[1];
                Assert.Equal("30", saved.Attributes["time"].Value);
                Assert.Equal("Category", saved.FirstChild.Name);
            }
            finally
            {
                // Puts back the file that was there before the test, or removes the one the test
                // created; the temporary folder goes last.
                if (existing != null)
                    File.WriteAllBytes(path, existing);
                else
                    File.Delete(path);
                Directory.Delete(folder, true);
            }
        }
    }
}
