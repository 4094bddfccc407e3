/*
 * Provides an attached BindableSource string, so XAML can bind a URL to a WebBrowser. The first
 * non-empty value navigates to that URL. Later values change only the query: keys already in the
 * current address take the new values, while the new URL's path and any new keys are ignored. A
 * null or empty value clears Source.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Default value is null; every change goes through BindableSourcePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty = DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserHelper), new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser browser = o as WebBrowser;
            string uri = e.NewValue as string;
            if (browser != null)
            {
                if (!string.IsNullOrEmpty(uri))
                {
                    // The first value navigates directly. The Uri constructor throws
                    // UriFormatException for a relative or malformed string.
                    if (browser.Source == null)
                    {
                        browser.Source = new Uri(uri);
                        return;
                    }

                    var newQueryString = new Uri(uri).Query;
                    NameValueCollection queryNameValueCollection = HttpUtility.ParseQueryString(newQueryString);
                    var queryValuePairs = queryNameValueCollection.Keys.Cast<string>().ToDictionary(k => k, v => queryNameValueCollection[v]);
                    var sourceQueryString = browser.Source.Query;
                    NameValueCollection querySourceNameValueCollection = HttpUtility.ParseQueryString(sourceQueryString);
                    var querySourceValuePairs = querySourceNameValueCollection.Keys.Cast<string>().ToDictionary(k => k, v => querySourceNameValueCollection[v]);
                    // For example, current ?a=1&b=2 with new ?b=5&c=9 gives a=1, b=5; c is
                    // dropped.
                    foreach (var queryValuePair in queryValuePairs)
                    {
                        if (querySourceValuePairs.ContainsKey(queryValuePair.Key))
                        {
                            querySourceValuePairs[queryValuePair.Key] = queryValuePair.Value;
                        }
                    }

                    // ParseQueryString(string.Empty) returns a collection whose ToString writes
                    // encoded key=value pairs joined by &, which the format call relies on.
                    var newQueryNameValueCollection = HttpUtility.ParseQueryString(string.Empty);
                    foreach (var pair in querySourceValuePairs)
                    {
                        newQueryNameValueCollection[pair.Key] = pair.Value;
                    }

                    try
                    {
                        // GetLeftPart(Path) keeps scheme, host and path and drops the old query.
                        // Any exception is swallowed, leaving the previous Source in place.
                        browser.Source = new Uri(String.Format(CultureInfo.InvariantCulture, "{0}?{1}", browser.Source.GetLeftPart(UriPartial.Path), newQueryNameValueCollection));
                    }
                    catch
                    {
                        // yep, that's it eat that exception, we don't need it anyway, we're done.
                    }
                    return;
                }
                browser.Source = null;
            }
        }
    }
}
