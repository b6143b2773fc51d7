namespace K_Visor_Libs.Controls.SearchControl
{
    /// <summary>
    /// Класс, содержащий подсказки к кнопкам на панели поиска.
    /// </summary>
    public class SearchPanelLabels
    {
        /// <summary>
        /// Подсказка для кнопки "Далее".
        /// </summary>
        public string NextButtonTooltip { get; set; }

        /// <summary>
        /// Подсказка для кнопки "Очистить".
        /// </summary>
        public string ClearButtonTooltip { get; set; }

        /// <summary>
        /// Подсказка для кнопки "Назад".
        /// </summary>
        public string PreviousButtonTooltip { get; set; }

        /// <summary>
        /// Конструктор класса подсказок для кнопок на панели поиска.
        /// </summary>
        /// <param name="nextButtonTooltip">Подсказка для кнопки "Далее".</param>
        /// <param name="previousButtonTooltip">Подсказка для кнопки "Назад".</param>
        /// <param name="clearButtonTooltip">Подсказка для кнопки "Очистить".</param>
        public SearchPanelLabels(string nextButtonTooltip, string previousButtonTooltip, string clearButtonTooltip)
        {
            // The constructor order is next, previous, clear, which differs from the order of the
            // properties.
            NextButtonTooltip = nextButtonTooltip;
            PreviousButtonTooltip = previousButtonTooltip;
            ClearButtonTooltip = clearButtonTooltip;
        }
    }
}
