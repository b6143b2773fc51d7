using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace K_Visor_Libs.Controls
{
    /// <summary>
    /// Логика взаимодействия для StylizedButton.xaml
    /// </summary>
    public partial class StylizedButton
    {
        /// <summary>
        /// Свойство-зависимость текста кнопки
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(StylizedButton), new PropertyMetadata(SourcePropertyChanged));

        /// <summary>
        /// Цвет текста в ненажатом состоянии
        /// </summary>
        private static readonly SolidColorBrush NormalStateForeground;

        /// <summary>
        /// Эффект для тени
        /// </summary>
        private static readonly DropShadowEffect ShadowEffect;

        public StylizedButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Текст кнопки, показываемый стилизованной надписью
        /// </summary>
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Конструктор, инициализирующий вспомогательные переменные
        /// </summary>
        static StylizedButton()
        {
            NormalStateForeground = new SolidColorBrush(Color.FromRgb(93, 24, 108));
            ShadowEffect = new DropShadowEffect
            {
                Color = Colors.White, 
                Direction = -90, 
                Opacity = 0.3, 
                BlurRadius = 0, 
                ShadowDepth = 1 
            };
        }

        /// <summary>
        /// Метод, стилизующий текст в кнопке, когда было присвоено значение параметру source
        /// </summary>
        /// <param name="sender">Ссылка на верхний элемент иерархии</param>
        /// <param name="args">Параметры события свойства-зависимости</param>
        private static void SourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The button's content is replaced with a styled label that shows the new value of the
            // source property.
            Label label = new Label()
            {
                Effect = ShadowEffect,
                Foreground = NormalStateForeground,
                Content = args.NewValue
            };
            ((StylizedButton)sender).Content = label;
        }

        /// <summary>
        /// Метод, изменяющий цвет и тень для текста в кнопке
        /// </summary>
        /// <param name="activeColorForeground">Активный цвет поля?</param>
        /// <param name="showShadow">Показывать ли тень</param>
        private void ChangeTextStyle(bool activeColorForeground, bool showShadow = true)
        {
            // Styling applies only when the content is a label created by SourcePropertyChanged;
            // any other content is left as it is.
            var label = this.Content as Label;
            if (label == null)
                return;
            label.Foreground = activeColorForeground ? Brushes.White : NormalStateForeground;
            label.Effect = showShadow ? ShadowEffect : null;
        }

        /// <summary>
        /// При входе мыши в область кнопки
        /// </summary>
        /// <param name="e">Параметры мыши</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // While hovered the text is white with no shadow; on leave and press it returns to the
            // normal color with a shadow.
            ChangeTextStyle(true, false);
        }

        /// <summary>
        /// При выходе мыши в область кнопки
        /// </summary>
        /// <param name="e">Параметры мыши</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ChangeTextStyle(false);
        }

        /// <summary>
        /// При нажатии на поле кнопки
        /// </summary>
        /// <param name="e">Параметры мыши</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            ChangeTextStyle(false);
        }

        /// <summary>
        /// При отпускании поля кнопки
        /// </summary>
        /// <param name="e">Параметры мыши</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            ChangeTextStyle(true);
        }
    }
}
