using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using QlsCftWrapperInterface;
using UtilitiesWideSharedMethods;

namespace QL111StatusMonitor
{
    /// <summary>
    /// Runs on its own thread: polls the printer's status and hands each result, or the reason it
    /// could not be read, to the form through the form's delegates.
    /// </summary>
    public class PrinterPollingWorker
    {
        /// <summary>
        /// Time between two polls, in milliseconds.
        /// </summary>
        private const int iPollInterval = 1000;

        private StatusMonitorForm m_form;
        private volatile bool m_bStopRequested = false;
        private IntPtr m_hPort = IntPtr.Zero;

        public PrinterPollingWorker(StatusMonitorForm form)
        {
            m_form = form;
        }

        /// <summary>
        /// Asks the loop to end; it releases the port on the way out.
        /// </summary>
        public void RequestStop()
        {
            m_bStopRequested = true;
        }

        public void DoWork()
        {
            while (!m_bStopRequested)
            {
                Poll();
                for (int i = 0; i < iPollInterval / 100 && !m_bStopRequested; i++)
                {
                    Thread.Sleep(100);
                }
            }
            ReleasePort();
        }

        /// <summary>
        /// One poll: connects if need be, reads the status and builds its texts.
        /// </summary>
        private void Poll()
        {
            if (string.IsNullOrEmpty(Session.printer.Name) || string.IsNullOrEmpty(Session.printer.PortName))
            {
                Report(m_form.m_connectionFailureDelegate, ConnectionResult.MissingPrinterOrPortInfo);
                return;
            }
            if (QlsCftWrapper.IsThisARemotePrinter(Session.printer.Name) == 1)
            {
                Report(m_form.m_connectionFailureDelegate, ConnectionResult.RemotePrintingNotSupported);
                return;
            }
            if (m_hPort == IntPtr.Zero)
            {
                m_hPort = QlsCftWrapper.QCW_CreatePortHandle(Session.printer.Name, Session.printer.PortName);
                if (m_hPort == IntPtr.Zero)
                {
                    Report(m_form.m_connectionFailureDelegate, ConnectionResult.UnableToConnect);
                    return;
                }
            }

            QLSCFT_PRINTER_STATUS structStatus = new QLSCFT_PRINTER_STATUS();
            int iHeavyColorMode = 0;
            if (QlsCftWrapper.GetPrinterStatus(m_hPort, ref structStatus) != 0)
            {
                // The port is opened afresh on the next poll.
                ReleasePort();
                Report(m_form.m_connectionFailureDelegate, ConnectionResult.ErrorTryingToConnect);
                return;
            }
            QlsCftWrapper.GetHeavyColorMode(m_hPort, ref iHeavyColorMode);

            List<string> listMain = GetStatusTexts(ref structStatus, STATUSTEXTTYPE.MAIN);
            Report(m_form.m_printerStatusDelegate, structStatus, listMain.Count > 0 ? listMain[0] : string.Empty,
                   GetStatusTexts(ref structStatus, STATUSTEXTTYPE.WARNING),
                   GetStatusTexts(ref structStatus, STATUSTEXTTYPE.ERROR),
                   GetStatusTexts(ref structStatus, STATUSTEXTTYPE.FATAL), iHeavyColorMode);
        }

        /// <summary>
        /// Every text of one type for this status, in the session's language.
        /// </summary>
        private List<string> GetStatusTexts(ref QLSCFT_PRINTER_STATUS structStatus, STATUSTEXTTYPE eType)
        {
            List<string> listTexts = new List<string>();
            StringBuilder sbText = new StringBuilder(256);
            while (QlsCftWrapper.GetStatusText(ref structStatus, Session.eLanguage, eType, listTexts.Count, sbText, sbText.Capacity) == 0)
            {
                listTexts.Add(sbText.ToString());
            }
            return listTexts;
        }

        /// <summary>
        /// Runs the delegate on the form's thread, unless a stop was asked for: the form may be
        /// going away.
        /// </summary>
        private void Report(Delegate method, params object[] args)
        {
            if (!m_bStopRequested)
            {
                m_form.Invoke(method, args);
            }
        }

        private void ReleasePort()
        {
            if (m_hPort != IntPtr.Zero)
            {
                QlsCftWrapper.QCW_DeletePortHandle(m_hPort);
                m_hPort = IntPtr.Zero;
            }
        }
    }
}
