using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Picks the view of a view model (the dialogs' "TheViewLocator" resource): an entry that a component added for the
    /// view model's type (or a base type), first for the context set on the element (<see cref="SetContext"/>), then
    /// for none; else the view of the same name without "ViewModel" (or without "Model" where the name does not end in
    /// "ViewModel"), plain or ending in View, Dialog or Window, in the view model's assembly, or by its short name also in
    /// the assemblies of views that the program adds (<see cref="AddViewAssembly"/>), where the view whose namespace shares
    /// the most leading parts with the view model's namespace (its own feature's view) comes first.
    /// </summary>
    public class ViewLocator : DataTemplateSelector, IViewLocatorController
    {
        public static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached(
            "Context", typeof(string), typeof(ViewLocator), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly Dictionary<(Type ViewModelType, string Context), Type> _entries = new Dictionary<(Type, string), Type>();
        private readonly Dictionary<Type, DataTemplate> _templates = new Dictionary<Type, DataTemplate>();
        private static readonly List<Assembly> ViewAssemblies = new List<Assembly>();

        /// <summary>
        /// Adds an assembly of views of this assembly's view models (which cannot reference it), where they are found by name.
        /// </summary>
        public static void AddViewAssembly(Assembly assembly)
        {
            ViewAssemblies.Add(assembly);
        }

        public static void SetContext(DependencyObject element, string context)
        {
            element.SetValue(ContextProperty, context);
        }

        public static string GetContext(DependencyObject element)
        {
            return (string)element.GetValue(ContextProperty);
        }

        public void AddEntry(Type viewModelType, Type viewType)
        {
            AddEntry(viewModelType, viewType, null);
        }

        public void AddEntry(Type viewModelType, Type viewType, string context)
        {
            lock (_entries)
                _entries[(viewModelType, context)] = viewType;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return null;
            Type viewType = FindViewType(item.GetType(), container == null ? null : GetContext(container));
            if (viewType == null)
                return base.SelectTemplate(item, container);
            lock (_templates)
            {
                if (!_templates.TryGetValue(viewType, out DataTemplate template))
                {
                    template = new DataTemplate { VisualTree = new FrameworkElementFactory(viewType) };
                    template.Seal();
                    _templates[viewType] = template;
                }
                return template;
            }
        }

        private Type FindViewType(Type viewModelType, string context)
        {
            lock (_entries)
            {
                for (Type type = viewModelType; type != null; type = type.BaseType)
                {
                    if (context != null && _entries.TryGetValue((type, context), out Type contextViewType))
                        return contextViewType;
                    if (_entries.TryGetValue((type, null), out Type viewType))
                        return viewType;
                }
            }

            string name = viewModelType.FullName ?? string.Empty;
            string suffix = name.EndsWith("ViewModel", StringComparison.Ordinal) ? "ViewModel" : name.EndsWith("Model", StringComparison.Ordinal) ? "Model" : null;
            if (suffix == null)
                return null;
            string baseName = name.Substring(0, name.Length - suffix.Length);
            string shortName = baseName.Substring(baseName.LastIndexOf('.') + 1);
            var candidates = new[] { baseName, baseName + "View", baseName + "Dialog", baseName + "Window" };
            Type[] types = viewModelType.Assembly.GetTypes().Concat(ViewAssemblies.SelectMany(assembly => assembly.GetTypes())).ToArray();
            return candidates.Select(candidate => viewModelType.Assembly.GetType(candidate)).FirstOrDefault(IsView)
                ?? types.Where(type => type.Name == shortName || type.Name == shortName + "View" || type.Name == shortName + "Dialog" || type.Name == shortName + "Window")
                    .Where(IsView).OrderByDescending(type => SharedNamespaceParts(viewModelType.Namespace, type.Namespace)).FirstOrDefault();
        }

        private static int SharedNamespaceParts(string first, string second)
        {
            string[] firstParts = (first ?? string.Empty).Split('.');
            string[] secondParts = (second ?? string.Empty).Split('.');
            int count = 0;
            while (count < firstParts.Length && count < secondParts.Length && firstParts[count] == secondParts[count])
                count++;
            return count;
        }

        private static bool IsView(Type type)
        {
            return type != null && typeof(FrameworkElement).IsAssignableFrom(type) && !typeof(Window).IsAssignableFrom(type);
        }
    }
}
