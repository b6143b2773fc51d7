// Stand-in for the K-Visor file manager, the program that writes the categories file and is not in
// this repository. It does that part and no more: it loads a plain categories XML file and saves
// it, encrypted, where the viewer reads it.
using System;
using System.Xml;
using K_Visor_Libs;

namespace CategoriesWriter
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: CategoriesWriter <plain categories XML file>");
                return 1;
            }

            var document = new XmlDocument();
            document.Load(args[0]);

            WorkWithXml.CreateCategoriesXmlIfNotExists();
            WorkWithXml.SaveCategoriesXmlDocument(document);
            Console.WriteLine("Saved " + WorkWithXml.CategoriesXmlPath);
            return 0;
        }
    }
}
