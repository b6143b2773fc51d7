namespace K_Visor_Libs
{
    /// <summary>
    /// Приложение K-Visor, для которого подключаются языковые файлы.
    /// </summary>
    public enum KVisorAppType
    {
        FileManager,
        Viewer
    }
}
