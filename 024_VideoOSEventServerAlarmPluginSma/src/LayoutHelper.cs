/*
 * Sizes and fills WPF Grid layouts for a set of camera views. GetLayoutSize maps a camera count to
 * a column and row count, and CreateGridColumnsAndRows adds that many equal definitions to a Grid.
 * AddUiElementToGridAtPosition then places each element into a cell. Two Panel extensions walk
 * nested panels recursively: one clears the whole tree, and one visits leaf elements of a given
 * type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client
{
    internal static class LayoutHelper
    {
        public const int CameraMinCount = 0;
        public const int CameraMaxCount = 16;
     
        public static (int columnCount, int RowCount) GetLayoutSize(int cameraCount)
        {
            // Counts are clamped to the range 0 to 16 first, so 20 gives (4, 4) and -3 gives (1,
            // 1).
            cameraCount = System.Math.Min(cameraCount, CameraMaxCount);
            cameraCount = System.Math.Max(cameraCount, CameraMinCount);
            if (CameraCountToLayoutSize.TryGetValue(cameraCount, out var value))
                return value;
            return (1, 1);
        }
        /// <summary>
        /// Each entry holds at least as many cells as cameras, with columns equal to rows or one
        /// more; for 5 cameras, (3, 2) yields 6 cells.
        /// </summary>
        public static readonly Dictionary<int, (int ColumnCount, int RowCount)> CameraCountToLayoutSize = new Dictionary<int, (int ColumnCount, int RowCount)>()
        {
            { 0, (1, 1) }, //Used for encoded bookmarks where no camera is associated
            { 1, (1, 1) },
            { 2, (2, 1) },
            { 3, (2, 2) },
            { 4, (2, 2) },
            { 5, (3, 2) },
            { 6, (3, 2) },
            { 7, (3, 3) },
            { 8, (3, 3) },
            { 9, (3, 3) },
            { 10, (4, 3) },
            { 11, (4, 3) },
            { 12, (4, 3) },
            { 13, (4, 4) },
            { 14, (4, 4) },
            { 15, (4, 4) },
            { 16, (4, 4) }
        };

        public static void CreateGridColumnsAndRows(Grid dynamicGrid, int columnCount, int rowCount)
        {
            // Definitions are appended rather than replaced, so a grid that already has
            // definitions ends up with extra columns and rows.
            for (var i = 0; i < columnCount; i++)
            {
                var columnDefinition = new ColumnDefinition();
                dynamicGrid.ColumnDefinitions.Add(columnDefinition);
            }

            for (var i = 0; i < rowCount; i++)
            {
                var rowDefinition = new RowDefinition();
                dynamicGrid.RowDefinitions.Add(rowDefinition);
            }
        }

        public static void AddUiElementToGridAtPosition(Grid dynamicGrid, UIElement element, int columnIndex, int rowIndex)
        {
            Grid.SetRow(element, rowIndex);
            Grid.SetColumn(element, columnIndex);
            dynamicGrid.Children.Add(element);
        }

        public static void ClearChildrenTree(this Panel panel)
        {
            if (panel == null)
                return;

            // Nested panels are cleared before this one, working depth first.
            foreach (var child in panel.Children)
            {
                if (child is Panel childPanel)
                {
                    ClearChildrenTree(childPanel);
                }
            }

            panel.Children.Clear();
        }

        public static void FindChildren<T>(this Panel panel, Action<T> onChild) where T : UIElement
        {
            if (panel == null)
                return;

            foreach (UIElement child in panel.Children)
            {
                // Panels are only descended into and are never passed to onChild, and elements
                // inside containers that are not panels are not reached.
                if (child is Panel childPanel)
                {
                    FindChildren<T>(childPanel, onChild);
                }
                else
                {
                    if (child is T childAsT)
                        onChild.Invoke(childAsT);
                }
            }

        }
    }
}
