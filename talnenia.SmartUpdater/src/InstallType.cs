/*
 * Install modes read from the entitlement response: 1 installs silently, 2 installs with a UI.
 */
using Microsoft.Win32;
using System.Security.Cryptography;
using talnenia.Common;
using System.Windows;
using System.Security.AccessControl;

namespace talnenia.SmartUpdater
{
    public enum InstallType
    {
        InstallSilently = 1,
        InstallWithUI,
    }
}
