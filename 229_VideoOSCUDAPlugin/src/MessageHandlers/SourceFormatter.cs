/*
 * Fills a composite format string with names from a source-info object, using the invariant
 * culture so the output does not depend on the machine's locale. The single-source and generic
 * variants put the source name at {0}, and the parent variant puts the parent name at {0}. The
 * two-argument variants put the source at {0} and the parent at {1}. For example, "'{0}' on
 * recording server '{1}'" with source Cam1 and parent RS1 gives "'Cam1' on recording server
 * 'RS1'". String.Format ignores unused arguments but throws FormatException for a placeholder with
 * no matching argument.
 */
using System;
using VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public static class SourceFormatter
    {
        public static string CreateSingleSourceMessage(string message, ISourceMessageInfo source)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                                message, 
                                                source.GetSource());            
        }

        public static string CreateSingleParentMessage(string message, ISourceMessageInfo source)
        {
            // Only the parent is passed, so {0} becomes the parent's name; the group receivers use
            // this to name the server.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                            message,
                                            source.GetParent());
        }

        public static string CreateSourceAndParentMessage(string message, ISourceMessageInfo source)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                            message,
                                            source.GetSource(), source.GetParent());
        }

        public static string CreateGenericMessage(string message, EventSourceMessageInfo source)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                            message,
                                            source.GetSource());
        }

        public static string CreateGenericMessageWithParent(string message, EventSourceMessageInfo source)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                            message, 
                                            source.GetSource(), source.GetParent());            
        }

        /// <summary>
        /// Uses the event source name in place of the source item, which the event receiver chooses
        /// when the source equals CUDAMessageMap.ExternalEvent.
        /// </summary>
        public static string CreateGenericMessageEventSourceName(string message, EventSourceMessageInfo source)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                            message,
                                            source.GetEventSource());            
        }
    }
}
