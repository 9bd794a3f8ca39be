using System;
using System.Diagnostics;

namespace De.DorraRo {
    /// <summary>
    /// Writes exceptions and warnings to the trace listeners.
    /// </summary>
    public static class LantavoTracer {
        /// <summary>
        /// Traces the type and message of the exception as an error.
        /// </summary>
        /// <param name="ex"></param>
        public static void TraceException(Exception ex) {
            TraceExceptionMessageAndType(ex);
        }

        /// <summary>
        /// Traces the message, followed by the type and message of the exception, as an error.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="message"></param>
        public static void TraceException(Exception ex, string message) {
            Trace.TraceError("{0} {1}: {2}", message, ex.GetType().FullName, ex.Message);
        }

        /// <summary>
        /// Traces the message as an error.
        /// </summary>
        /// <param name="message"></param>
        public static void TraceException(string message) {
            Trace.TraceError(message);
        }

        /// <summary>
        /// Traces the formatted message as a warning.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void TraceWarning(string format, params object[] args) {
            Trace.TraceWarning(format, args);
        }

        /// <summary>
        /// Traces the type and message of the exception as an error.
        /// </summary>
        /// <param name="ex"></param>
        public static void TraceExceptionMessageAndType(Exception ex) {
            Trace.TraceError("{0}: {1}", ex.GetType().FullName, ex.Message);
        }
    }
}
