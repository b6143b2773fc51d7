using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace K_Visor_Libs
{
    /// <summary>
    /// Поиск элементов в дереве WPF.
    /// </summary>
    public static class FindHelper
    {
        /// <summary>
        /// Метод, ищущий первого потомка заданного типа в визуальном и логическом деревьях.
        /// </summary>
        /// <param name="parent">Элемент, среди потомков которого идет поиск.</param>
        /// <param name="type">Тип искомого потомка.</param>
        /// <returns>Найденный потомок, либо <see langword="null"/>.</returns>
        public static DependencyObject FindChildByType(DependencyObject parent, Type type)
        {
            // Before the first layout a control's content is only its logical child, so both trees
            // are searched; a child of both, such as a panel's, is searched once.
            var children = LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>().ToList();
            if (parent is Visual)
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    if (!children.Contains(child))
                        children.Add(child);
                }

            foreach (var child in children)
            {
                if (type.IsInstanceOfType(child))
                    return child;

                var found = FindChildByType(child, type);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
