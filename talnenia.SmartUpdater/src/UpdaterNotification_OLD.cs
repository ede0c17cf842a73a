/*
 * Runs a hidden form whose only visible part is a tray icon with Open Updater and Exit menu items.
 * Once a second a timer swaps the icon between two images, so it blinks. Double-click and Open
 * share one lazily created MainWindow. Exit closes that window, this form and the message loop.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Threading;

using talnenia.Common;
using talnenia.SmartUpdater.Properties;
using System.Drawing;
using System.Timers;

namespace talnenia.SmartUpdater
{
  /*
   * This is the icon in the notification tray that opens the SmartUpdater window.
   */
  public class UpdaterNotification_OLD : System.Windows.Forms.Form
  {
    // System tray.
    private NotifyIcon trayIcon;
    private System.Drawing.Icon productIcon;
    private System.Drawing.Icon productIconNew;
    private ContextMenu trayMenu;
    private Product m_product;
    private MainWindow window;
    /// <summary>
    /// Tracks which of the two icons is on screen, so each timer tick shows the other one.
    /// </summary>
    private bool productIconShowed = true;

    public UpdaterNotification_OLD(Product product)
    {
      m_product = product;
      trayMenu = new ContextMenu();
      trayMenu.MenuItems.Add("Open Updater", OnOpen);
      trayMenu.MenuItems.Add("Exit", OnExit);
      trayMenu.MenuItems[0].DefaultItem = true;

      trayIcon = new NotifyIcon();
      trayIcon.Text = "talnenia SmartUpdater";
      // Both icons are built once at 40 by 40 from resources and reused on every tick instead of
      // being recreated.
      productIcon = new System.Drawing.Icon(Resources.sm, 40, 40);
      productIconNew = new System.Drawing.Icon(Resources._new, 40, 40);
      trayIcon.Icon = productIcon;
      productIconShowed = true;

      trayIcon.ContextMenu = trayMenu;
      trayIcon.Visible = true;
      trayIcon.DoubleClick += new EventHandler(TrayIcon_DoubleClick);

      // The interval is in milliseconds, and AutoReset keeps the timer firing every second rather
      // than once.
      System.Timers.Timer timer = new System.Timers.Timer(1000);
      timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
      timer.AutoReset = true;
      timer.Enabled = true;
    }

    private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
    {
      if (productIconShowed)
      {
        trayIcon.Icon = productIconNew;
        productIconShowed = false;
      }
      else
      {
        trayIcon.Icon = productIcon;
        productIconShowed = true;
      }
    }

    void TrayIcon_DoubleClick(object sender, EventArgs e)
    {
      // The window is made on first use, as a manual check for updates.
      if (window == null) window = new MainWindow(true);
      window.Show();
    }

    protected override void OnLoad(EventArgs e)
    {
      // Hiding the form and keeping it off the taskbar leaves the tray icon as the only way to
      // reach the updater.
      Visible = false;
      ShowInTaskbar = false;
      base.OnLoad(e);
    }

    void OnOpen(object sender, EventArgs e)
    {
      // Takes the same path as a double-click, so both open the same window instance.
      if (window == null) window = new MainWindow(true);
      window.Show();
    }

    public void OnExit(object sender, EventArgs e)
    {
      // Closes the updater window, if one was opened, before this form, then ends the message loop.
      if (window != null) window.Close();
      this.Close();
      System.Windows.Forms.Application.Exit();
    }

    protected override void Dispose(bool isDisposing)
    {
      if (isDisposing)
      {
        // Release the icon resource.
        trayIcon.Dispose();
      }
      base.Dispose(isDisposing);
    }
  }

}
