/*
 * Pairs an id with export property data; the constructor creates ExportProperty, so it starts
 * non-null.
 */
using System;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    public class ExportProperties
    {
        public Guid Id { get; set; }
        public ExportProperty ExportProperty { get; set; }

        public ExportProperties()
        {
            ExportProperty = new ExportProperty();
        }
    }
}
