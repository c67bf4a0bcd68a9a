/*
 * Declares a serializable exception for failures to delete a printer, with the usual message,
 * inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace DriverInstallWizard.Printer
{
    [Serializable]
    public class DeletePrinterException : Exception
    {
        public DeletePrinterException() { }

        public DeletePrinterException(string message) : base(message) { }

        public DeletePrinterException(string message, Exception inner) : base(message, inner) { }

        protected DeletePrinterException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
