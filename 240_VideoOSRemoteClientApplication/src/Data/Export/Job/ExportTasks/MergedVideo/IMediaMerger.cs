/*
 * The merged media work of an export: DoWork runs it, Cancel asks it to stop and Dispose releases
 * it. Dispose is an ordinary member here, because the interface does not extend IDisposable, so an
 * IMediaMerger variable cannot be used in a using statement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.MergeTool;
using VideoOS.MergeTool.Concatenate;
using VideoOS.MergeTool.Options;
using VideoOS.MergeTool.Overlay;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// Implemented by <see cref="MergedMediaConcatenate"/>.
    /// </summary>
    public interface IMediaMerger
    {
        void DoWork();

        void Cancel();

        void Dispose();
    }
}
