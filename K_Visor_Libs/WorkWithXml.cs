using System;
using System.IO;
using System.Text;
using System.Xml;
using K_Visor_Libs.SecurityService;

namespace K_Visor_Libs
{
    /// <summary>
    /// Класс для работы с XML категорий.
    /// </summary>
    public class WorkWithXml
    {
        /// <summary>
        /// Путь к файлу с категориями
        /// </summary>
        public static string CategoriesXmlPath
        {
            // The file lives in the per-user roaming application data folder.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\BI-vision\K-Visor\Categories.xml"; }
        }

        /// <summary>
        /// Метод, вызывающий метод по шифрованию документа, и сохраняющий документ по адресу, хранящемуся в переменной <see cref="CategoriesXmlPath"/>
        /// </summary>
        /// <param name="categoriesDocument">XML документ, содержащий категории пользователя.</param>
        public static void SaveCategoriesXmlDocument(XmlDocument categoriesDocument)
        {
            EncryptXmlDocument(categoriesDocument, CategoriesXmlPath);
        }

        /// <summary>
        /// Метод, возвращающий документ с категориями.
        /// </summary>
        /// <returns>XML документ, содержащий категории</returns>
        public static XmlDocument GetCategoriesXmlDocument()
        {
            return DecryptXmlDocument(CategoriesXmlPath);
        }

        /// <summary>
        /// Метод для создания XML файла с категориями по умолчанию, если он отсутствует.
        /// </summary>
        public static void CreateCategoriesXmlIfNotExists()
        {
            // This creates the containing folder as a side effect; the return value is ignored
            // because it is false for a missing file.
            PathValidator.ValidatePath(CategoriesXmlPath);
            if (!File.Exists(CategoriesXmlPath))
            {
                using (StreamWriter sw = File.CreateText(CategoriesXmlPath))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                    sb.AppendLine(@"<Categories xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" bot=""100"" mid=""150"" top=""210"" angle=""10"" inverse=""0"" language=""0"" hints=""0"" turnon=""0"" action=""0"" seq=""0"" time=""0"" actionO=""0"" seqO=""0"">");
                    sb.AppendLine(@"</Categories>");
                    // The default document is written encrypted, so it goes through the same
                    // DecryptXmlDocument path as a saved one.
                    sw.Write(CryptoService.EncryptString(sb.ToString()));
                }
            }
        }

        /// <summary>
        /// Метод, возвращающий путь к файлу, содержащему рсурсы для данного языка
        /// </summary>
        /// <param name="appType">Тип приложения, для которого подключается данный файл</param>
        /// <param name="language">Язык, чей файл надо подключить</param>
        public static string GetLanguageXmlPath(KVisorAppType appType, Language language)
        {
            // For an unlisted app type or language the matching part stays empty, and the result
            // then points at the base directory or a folder rather than a file.
            string languagesFolder = string.Empty;
            switch (appType)
            {
                case KVisorAppType.FileManager:
                    languagesFolder = @"Languages\";
                    break;
                case KVisorAppType.Viewer:
                    languagesFolder = @"LanguagesViewer\";
                    break;
            }

            string languageFileName = string.Empty;
            switch (language)
            {
                case Language.German:
                    languageFileName = "German.xml";
                    break;
                case Language.Russian:
                    languageFileName = "Russian.xml";
                    break;
                case Language.English:
                    languageFileName = "English.xml";
                    break;
            }
            // The path is resolved against the application base directory, not the current working
            // directory.
            return AppDomain.CurrentDomain.BaseDirectory + languagesFolder + languageFileName;
        }

        /// <summary>
        /// Метод, возвращающий XML документ, хранящий ресурсы приложения на данном языке
        /// </summary>
        /// <param name="appType">Тип приложения, для которого подключается данный файл</param>
        /// <param name="language">Язык, чей файл надо подключить</param>
        public static XmlDocument GetLanguageXmlDocument(KVisorAppType appType, Language language)
        {
            return DecryptXmlDocument(GetLanguageXmlPath(appType, language));
        }

        /// <summary>
        /// Метод, шифрующий XML документ согласно ключам, хранящимся в классе <see cref="SecurityKeys"/>
        /// </summary>
        /// <param name="document">XML документ</param>
        /// <param name="filePath">Место, куда будет записываться зашированный файл</param>
        public static void EncryptXmlDocument(XmlDocument document, String filePath)
        {
            // A null document is ignored, leaving any existing file untouched.
            if (document == null)
                return;

            // The file is overwritten; if encryption throws, the stream is never closed.
            StreamWriter sw = File.CreateText(filePath);
            sw.Write(CryptoService.EncryptString(document.OuterXml));
            sw.Close();
        }

        /// <summary>
        /// Метод, дешифрующий XML документ согласно ключам, хранящимся в классе <see cref="SecurityKeys"/>
        /// </summary>
        /// <param name="xmlPath">Место, откуда будет считываться зашированный файл</param>
        public static XmlDocument DecryptXmlDocument(String xmlPath)
        {
            // The reader detects the file's encoding from its byte order mark.
            StreamReader objReader = new StreamReader(xmlPath, true);
            string encryptedInput = objReader.ReadToEnd();
            objReader.Close();
            string decryptedInput = CryptoService.DecryptString(encryptedInput);

            XmlDocument document = new XmlDocument();
            // With no resolver set, external DTDs and entities in the decrypted text are not
            // fetched.
            document.XmlResolver = null;
            document.LoadXml(decryptedInput);

            return document;
        }

        /// <summary>
        /// Метод, возвращающий строку, содержащую данные из XML файла
        /// </summary>
        /// <param name="nodeName">Имя XML узла, хранящего данные</param>
        /// <param name="languageData">Файл, в котором следует искать данные</param>
        public static string GetNodeFromLanguageData(string nodeName, XmlDocument languageData)
        {
            if (languageData == null)
                return "";

            // The search covers the whole document depth-first and returns the first node whose
            // name matches, so a name that appears twice always resolves to the earlier one.
            XmlNode node = FindNode(languageData.ChildNodes, nodeName);
            if (node == null)
                return "";

            // An empty string means either no document or no such node; callers cannot tell these
            // apart from a node whose text is empty.
            return node.InnerText;
        }

        /// <summary>
        /// Поиск XML узла с указанным именем
        /// </summary>
        /// <param name="list">Подузел, в котором будет искаться данный узел</param>
        /// <param name="nodeName">Имя искомого узла</param>
        /// <returns>Возвращает узел, в случае неудачного поиска вернет <see langword="null"/></returns>
        private static XmlNode FindNode(XmlNodeList list, string nodeName)
        {
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    // The name comparison is case-sensitive and includes any namespace prefix.
                    if (node.Name.Equals(nodeName))
                        return node;

                    if (node.HasChildNodes)
                    {
                        XmlNode tempNode = FindNode(node.ChildNodes, nodeName);
                        if (tempNode != null)
                            return tempNode;
                    }
                }
            }
            return null;
        }
    }
}
