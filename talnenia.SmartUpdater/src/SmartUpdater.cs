using System.Security.Cryptography;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.Permissions;


namespace talnenia.SmartUpdater
{
    // Event handler
    public delegate void StatusEventHandler(string status, int progress);
}
