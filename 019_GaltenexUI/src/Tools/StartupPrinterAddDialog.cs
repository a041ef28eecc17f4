using System.Collections.Generic;
using prtStatusPortMgr.SearchPrinter;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The printer search shown at start (StartupPrinterSettings.StartupPrinterSearch; Preferences turns it off).
    /// </summary>
    public class StartupPrinterAddDialog : PrinterAddDialog
    {
        public StartupPrinterAddDialog(List<SearchPrinter.ConnectionInfo> connectionList) : base(connectionList)
        {
            Text = "Printers found on the network";
        }
    }
}
