using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K_Visor_Libs.Controls.SearchControl
{ 
    /// <summary>
    /// Панель поиска для K-Visor.
    /// </summary>
    public partial class SearchPanel
    {
        /// <summary>
        /// Перечисление кнопок навигации по результатам поиска.
        /// </summary>
        public enum NavigationButton
        {
            /// <summary>
            /// Доступны кнопки вперед и назад.
            /// </summary>
            Both,
            /// <summary>
            /// Доступна только кнопка назад.
            /// </summary>
            Previous,
            /// <summary>
            /// Доступна только кнопка вперед.
            /// </summary>
            Next
        }

        /// <summary>
        /// Событие нажатия на кнопку "Поиск".
        /// </summary>
        private event MouseButtonEventHandler _searchMouseDown;

        /// <summary>
        /// Событие нажатия на кнопку "Поиск"
        /// </summary>
        public event MouseButtonEventHandler Search
        {
            // Every public event handler is attached to the inner control and also recorded in a
            // private delegate, so the panel can raise the handler itself or detach it later.
            add
            {
                _searchMouseDown += value;
                SearchButton.MouseDown += value;
            }
            remove
            {
                _searchMouseDown -= value;
                SearchButton.MouseDown -= value;
            }
        }

        /// <summary>
        /// Событие клавиша поднята в поле поиска.
        /// </summary>
        private event KeyEventHandler _searchBoxPreviewKeyUp;

        /// <summary>
        /// Событие клавиша поднята в поле поиска
        /// </summary>
        public event KeyEventHandler SearchBoxPreviewKeyUp
        {
            add
            {
                _searchBoxPreviewKeyUp += value;
                SearchTextBox.PreviewKeyUp += value;
            }
            remove
            {
                _searchBoxPreviewKeyUp -= value;
                SearchTextBox.PreviewKeyUp -= value;
            }
        }

        /// <summary>
        /// Событие: меняется текст в поле поиска.
        /// </summary>
        private event TextChangedEventHandler _searchBoxTextChanged;

        /// <summary>
        /// Событие: меняется текст в поле поиска
        /// </summary>
        public event TextChangedEventHandler SearchTextChanged
        {
            add
            {
                _searchBoxTextChanged += value;
                SearchTextBox.TextChanged += value;
            }
            remove
            {
                _searchBoxTextChanged -= value;
                SearchTextBox.TextChanged -= value;
            }
        }

        /// <summary>
        /// Событие: нажатие мыши на кнопку очистки поля ввода.
        /// </summary>
        private event MouseButtonEventHandler _clearSearchMouseDown;

        /// <summary>
        /// Событие: нажатие мыши на кнопку очистки поля ввода
        /// </summary>
        public event MouseButtonEventHandler ClearResults
        {
            add
            {
                _clearSearchMouseDown += value;
                ClearSearchButton.MouseDown += value;
            }
            remove
            {
                _clearSearchMouseDown -= value;
                ClearSearchButton.MouseDown -= value;
            }
        }

        /// <summary>
        /// Событие: нажатие левой кнопки навигации по результатам.
        /// </summary>
        private event MouseButtonEventHandler _previousResultMouseDown;

        /// <summary>
        /// Событие: нажатие левой кнопки навигации по результатам
        /// </summary>
        public event MouseButtonEventHandler PreviousResult
        {
            add
            {
                _previousResultMouseDown += value;
                PrevResultButton.MouseDown += value;
            }
            remove
            {
                _previousResultMouseDown -= value;
                PrevResultButton.MouseDown -= value;
            }
        }

        /// <summary>
        /// Событие: нажатие правой кнопки навигации по результатам.
        /// </summary>
        private event MouseButtonEventHandler _nextResultMouseDown;

        /// <summary>
        /// Событие: нажатие правой кнопки навигации по результатам
        /// </summary>
        public event MouseButtonEventHandler NextResult
        {
            add
            {
                _nextResultMouseDown += value;
                NextResultButton.MouseDown += value;
            }
            remove
            {
                _nextResultMouseDown -= value;
                NextResultButton.MouseDown -= value;
            }
        }


        /// <summary>
        /// This brush is restored when the red error border is turned off.
        /// </summary>
        private readonly SolidColorBrush _textBoxBorderBrush = new SolidColorBrush(Color.FromRgb(124, 135, 147));
        
        public SearchPanel()
        {
    
            InitializeComponent();
            // The padding set here reserves room for the clear button, which overlaps the right
            // end of the text box.
            SetRedBorder(false);
            // Default handlers are attached first, so on each event they run before any handlers
            // added later.
            SubscribeOnDefaultEvents();
        }

        /// <summary>
        /// Текст в строке поиска
        /// </summary>
        public string SearchText
        {
            get { return SearchTextBox.Text; }
            set { SearchTextBox.Text = value; }
        }

        /// <summary>
        /// Метод, нажимающий на кнопку очистки поля поиска
        /// </summary>
        public void ClearText()
        {
            // This raises the clear handlers directly with a null sender, so OnClearResults in the
            // search algorithm receives false.
            if (_clearSearchMouseDown != null)
                _clearSearchMouseDown(null, null);
        }

        /// <summary>
        /// Показывает, активен ли данный контрол или нет.
        /// </summary>
        public new bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                // When enabled again, only the search button is restored; the navigation buttons
                // stay dimmed until the caller turns them back on.
                if (!value) ActivityPreviousNavigation = ActivityNextNavigation = AvailabilitySearchButton = false;
                else
                {
                    AvailabilitySearchButton = true;
                }
            }
        }

        /// <summary>
        /// Установка красной подсветки поля поиска в случае неудачного поиска.
        /// </summary>
        /// <param name="enable">Высвечивать красной подсветкой или нет поле поиска.</param>
        public void SetRedBorder(bool enable)
        {
            SearchTextBox.BorderBrush = enable ? Brushes.Red : _textBoxBorderBrush;
            // The 5 extra pixels keep the text from running under the clear button image.
            double offset = ClearSearchButton.Width + 5;
            SearchTextBox.BorderThickness = new Thickness(enable ? 1.1 : 1);
            SearchTextBox.Padding = enable ? new Thickness(1.1, 1.1, 1.1 + offset, 1.1) : new Thickness(1, 1, offset, 1);
        }

        /// <summary>
        /// Доступна ли кнопка навигации "Назад".
        /// </summary>
        public bool ActivityPreviousNavigation
        {
            get
            {
                // Availability is stored only as opacity: 1 means active, 0.5 means inactive; any
                // other opacity value reads as inactive.
                return PrevResultButton.Opacity.Equals(1);
            }
            set
            {
                PrevResultButton.Opacity = value ? 1 : 0.5;
            }
        }

        /// <summary>
        /// Доступна ли кнопка навигации "Вперед".
        /// </summary>
        public bool ActivityNextNavigation
        {
            get
            {
                return NextResultButton.Opacity.Equals(1);
            }
            set
            {
                NextResultButton.Opacity = value ? 1 : 0.5;
            }
        }

        /// <summary>
        /// Доступна ли кнопка "Поиск".
        /// </summary>
        public bool AvailabilitySearchButton
        {
            get
            {
                return SearchButton.Opacity.Equals(1);
            }
            set
            {
                SearchButton.Opacity = value ? 1 : 0.5;
            }
        }

        /// <summary>
        /// Метод, отписывающий все обработчики событий панели поиска.
        /// </summary>
        private void UnsubscribeFromAllEvents()
        {
            // Each recorded handler is removed one by one through the public event, so it is
            // detached from both the private field and the inner control; the inner control
            // matches single handlers only, not a combined delegate.
            if (_searchMouseDown != null)
                foreach (MouseButtonEventHandler handler in _searchMouseDown.GetInvocationList())
                    Search -= handler;
            if (_searchBoxPreviewKeyUp != null)
                foreach (KeyEventHandler handler in _searchBoxPreviewKeyUp.GetInvocationList())
                    SearchBoxPreviewKeyUp -= handler;
            if (_searchBoxTextChanged != null)
                foreach (TextChangedEventHandler handler in _searchBoxTextChanged.GetInvocationList())
                    SearchTextChanged -= handler;
            if (_clearSearchMouseDown != null)
                foreach (MouseButtonEventHandler handler in _clearSearchMouseDown.GetInvocationList())
                    ClearResults -= handler;
            if (_previousResultMouseDown != null)
                foreach (MouseButtonEventHandler handler in _previousResultMouseDown.GetInvocationList())
                    PreviousResult -= handler;
            if (_nextResultMouseDown != null)
                foreach (MouseButtonEventHandler handler in _nextResultMouseDown.GetInvocationList())
                    NextResult -= handler;
        }

        /// <summary>
        /// Назначить алгоритм поиска (без установки тегов).
        /// </summary>
        /// <remarks>В результате выполнения метода на кнопку "Поиск" будут назначены стандартные обработчики, а все прежние обработчики событий будут отписаны.</remarks>
        /// <param name="algorithm">Интерфейс ISearchAlgorithm с назначенным алгоритмом поиска.</param>
        /// <param name="searchPanelLabels">Подсказки к кнопкам.</param>
        public void SetSearchAlgorithm(ISearchAlgorithm algorithm, SearchPanelLabels searchPanelLabels = null)
        {
            if (searchPanelLabels != null)
            {
                NextResultButton.ToolTip = searchPanelLabels.NextButtonTooltip;
                PrevResultButton.ToolTip = searchPanelLabels.PreviousButtonTooltip;
                ClearSearchButton.ToolTip = searchPanelLabels.ClearButtonTooltip;
            }

            // Removing everything also removes the default handlers, so they are added again
            // before the algorithm's handlers.
            UnsubscribeFromAllEvents();
            SubscribeOnDefaultEvents();
            // The search button and Enter in the text box both move to the next result.
            Search += (sender, args) => algorithm.OnNextResult();
            // OnClearResults receives true only for a click on the clear button itself; the value
            // is false when ClearText raises the event.
            ClearResults += (sender, args) => algorithm.OnClearResults(sender == ClearSearchButton);
            PreviousResult += (sender, args) => algorithm.OnPreviousResult();
            NextResult += (sender, args) => algorithm.OnNextResult();
            SearchTextChanged += (sender, args) => algorithm.OnSearchTextChanged();
        }

        /// <summary>
        /// Метод, возвращающий панель к изначальному стильному варианту.
        /// </summary>
        public void ReturnToDefaultVisualStyle()
        {
            SetRedBorder(false);
            ActivityPreviousNavigation = false;
            ActivityNextNavigation = false;
        }

        private void SubscribeOnDefaultEvents()
        {
            SearchBoxPreviewKeyUp += DefaultOnSearchBoxPreviewKeyUp;
            SearchTextChanged += DefaultOnSearchTextChanged;
            ClearResults += DefaultOnClearResults;
        }

        private void DefaultOnSearchBoxPreviewKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            // Enter raises the search handlers directly with null arguments, the same as a search
            // button click.
            if (keyEventArgs.Key == Key.Return && _searchMouseDown != null)
                _searchMouseDown(null, null);
        }

        private void DefaultOnSearchTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // The clear button is hidden while the field is empty, but only through opacity, so it
            // can still be clicked.
            ClearSearchButton.Opacity = SearchTextBox.Text.Equals("") ?  0 : 1;
        }

        private void DefaultOnClearResults(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            SearchTextBox.Text = "";
            ActivityPreviousNavigation = false;
            ActivityNextNavigation = false;
        }
    }
}
