namespace K_Visor_Libs
{
    /// <summary>
    /// Язык интерфейса. Значение хранится в файле категорий числом (атрибут language).
    /// </summary>
    public enum Language
    {
        German,
        Russian,
        English,
        /// <summary>
        /// Язык не задан
        /// </summary>
        Undefined
    }
}
