using System;
using System.IO;
using System.Text.RegularExpressions;

namespace K_Visor_Libs
{
    public class PathValidator
    {
        /// <summary>
        /// Метод для проверки и создания пути файла.
        /// </summary>
        /// <param name="path">Входной путь для проверки.</param>
        /// <param name="makeCorrections">Следует ли создавать при необходимости директорию? По умолчанию <value>true</value>. </param>
        /// <returns>Возвращает флаг правильности переданного пути: <value>true</value> - путь правильный, <value>false</value> - путь некорректный</returns>
        public static bool ValidatePath(string path, bool makeCorrections = true)
        {
            try
            {
                // A path counts as valid only if it already exists as a directory or a file.
                if (!Directory.Exists(path) && !File.Exists(path))
                {
                    if (makeCorrections)
                    {
                        // A path with an extension is treated as a file, so only its parent folder
                        // is created; a path without one is created as a folder itself.
                        string newPath = Path.HasExtension(path) ? Path.GetDirectoryName(path) : path;
                        // Any exception, including the one thrown here, is caught below and turned
                        // into false.
                        if (string.IsNullOrWhiteSpace(newPath))
                            throw new Exception("Файла \"" + path + "\" не существует");
                        else if (!string.IsNullOrEmpty(newPath))
                            Directory.CreateDirectory(newPath);
                    }
                    // This still returns false even after the directory was created, so callers
                    // must check existence again themselves.
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Метод, убирающий из имени каталога лишние и недопустимые символы, вроде звездочки и т.д.
        /// </summary>
        /// <param name="name">Имя каталога, которое надо валидировать.</param>
        /// <returns>Валидное имя каталога. Если параметр <paramref name="name"/> имеет значение <see langword="null"/>, то возвращается строка с именем по умолчанию.</returns>
        public static string MakeValidFileName(string name)
        {
            if (name == null)
                return "NoName";
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            // The first group replaces a run of invalid characters followed by trailing dots at
            // the end of the name; the second replaces each remaining run with a single
            // underscore, so "a*?b." becomes "a_b_".
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            return Regex.Replace(name, invalidRegStr, "_");
        }
    }
}
