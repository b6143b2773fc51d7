namespace K_Visor_Libs.Controls.SearchControl
{
    /// <summary>
    /// Алгоритм поиска, который вызывающий код передает в <see cref="SearchPanel.SetSearchAlgorithm"/>.
    /// </summary>
    public interface ISearchAlgorithm
    {
        /// <summary>
        /// Переход к следующему результату (кнопки "Поиск" и "Вперед", клавиша Enter).
        /// </summary>
        void OnNextResult();

        /// <summary>
        /// Переход к предыдущему результату.
        /// </summary>
        void OnPreviousResult();

        /// <summary>
        /// Очистка результатов поиска.
        /// </summary>
        /// <param name="byClearButton"><see langword="true"/>, если нажата кнопка очистки; <see langword="false"/>, если вызван <see cref="SearchPanel.ClearText"/>.</param>
        void OnClearResults(bool byClearButton);

        /// <summary>
        /// Изменился текст в поле поиска.
        /// </summary>
        void OnSearchTextChanged();
    }
}
