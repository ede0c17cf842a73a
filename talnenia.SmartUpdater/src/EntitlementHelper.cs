/*
 * Asks the entitlement service whether a newer build of the product exists and returns the answer
 * as a task: the update URL when the service reports a higher version, otherwise an empty string.
 * CheckForUpdate creates the shared TaskCompletionSource, attaches the two handlers to the
 * EntitlementManager singleton and sends the request. Whichever handler runs completes the task.
 * The success handler also keeps the response in ProductEntitlement, which UpdateProductInfo reads
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Xml.Serialization;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.EntitlementLib;
using talnenia.Common;
using System.Threading.Tasks;

namespace talnenia.SmartUpdater
{
  /*
   * EntitlementHelper deals exclusively with getting information from the Entitlement Service.
   */
  public class EntitlementHelper
  {
    private Product m_Product;
    private EntitlementResponseMessage ProductEntitlement;
    /// <summary>
    /// Replaced on every CheckForUpdate call, and the handlers complete whichever source is
    /// current; TrySetResult lets only the first result count.
    /// </summary>
    private TaskCompletionSource<string> taskSource;

    public EntitlementHelper(Product product)
    {
      m_Product = product;
    }

    #region Check for updates
    public Task<string> CheckForUpdate()
    {
      taskSource = new TaskCompletionSource<string>();

      // Without a serial number no request is sent, and the task completes at once with an empty
      // string, meaning no update.
      if (string.IsNullOrEmpty(m_Product.SerialNumber))
      {
        taskSource.TrySetResult("");
        return taskSource.Task;
      }

      try
      {
        EntitlementManager entMgr = EntitlementManager.Instance;
        entMgr.Initialize(m_Product.EntitlementUrl);
        entMgr.GetEntitlementsEvent += CheckEntitlementForUpdate;
        entMgr.ErrorEvent += CheckForUpdateErrorResponse;

        EntitlementRequest entReq = new EntitlementRequest
        {
          MACAddress = "",
          EmailAddress = "",
          SerialNumber = m_Product.SerialNumber,  //<--  We should always have valid serial number at this point.
          ECommId = m_Product.ECommId,
          ProductId = m_Product.ProductId
        };

        entMgr.GetEntitlement(entReq);

        entMgr.GetEntitlementsEvent -= CheckEntitlementForUpdate;
        entMgr.ErrorEvent -= CheckForUpdateErrorResponse;
      }
      catch (Exception e)
      {
        // Any failure while setting up or sending the request also yields an empty string rather
        // than a faulted task.
        taskSource.TrySetResult("");
        UpdaterUtil.Log(e.ToString());
      }
      return taskSource.Task;
    }

    private void CheckEntitlementForUpdate(object o, EventArgs<EntitlementResponseMessage> entResMsg)
    {
      try
      {
        ProductEntitlement = entResMsg.Item;

        // The comparison uses the ProductVersion of the running assembly's file, not a version
        // held in m_Product.
        string versionNumber = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;

        m_Product.InstallType = (InstallType)ProductEntitlement.InstallType;

        string updateUrl = "";
        string entitlementVersion = "";

        // An empty BaseUpdateUrl leaves nothing to download from, so the versions are not compared
        // and the result stays empty.
        if (ProductEntitlement.BaseUpdateUrl.Length > 0)
        {
          entitlementVersion = ProductEntitlement.ProductVersion;
          UpdaterUtil.Log("Current Version: " + versionNumber + " Entitlement version: " + entitlementVersion);

          if (IsNewVersion(versionNumber, entitlementVersion))
          {
            UpdaterUtil.Log("Newer version found.");
            updateUrl = ProductEntitlement.BaseUpdateUrl;
          }
        }

        if (taskSource != null)
        {
          taskSource.TrySetResult(updateUrl);
        }
      }
      catch (Exception e)
      {
        if (taskSource != null)
        {
          taskSource.TrySetResult("");
        }
        UpdaterUtil.Log("CheckEntitlementForUpdate " + e.ToString());
      }
    }

    private bool IsNewVersion(string executableVersion, string entitlementVersion)
    {
      // Version compares each component as a number, so for 1.2.0 against 1.10.0, 10 > 2 and the
      // entitlement counts as newer. A string that is not a valid version throws here, and the
      // caller's catch turns that into an empty result.
      Version v1 = new Version(executableVersion);
      Version v2 = new Version(entitlementVersion);
      return (v2.CompareTo(v1) > 0);
    }

    private void CheckForUpdateErrorResponse(object o, EventArgs<Dictionary<string, string>> errors)
    {
      string errorKeys = "";
      foreach (string key in errors.Item.Keys)
      {
        // Joins every key and value into one text for the log; the caller gets only an empty
        // string, not the error details.
        errorKeys += key + ": " + errors.Item[key] + "\n\r";
      }

      if (taskSource != null)
      {
        taskSource.TrySetResult("");
      }

      UpdaterUtil.Log(errorKeys);
    }
    #endregion

    /// <summary>
    /// Reads ProductEntitlement, so a successful response must have been handled first.
    /// </summary>
    public void UpdateProductInfo()
    {
      talnenia.Common.UpdaterUtil.UpdateProductInfoFile(new Product
      {
        ProductId = ProductEntitlement.ProductId,
        Version = ProductEntitlement.ProductVersion,
        SerialNumber = ProductEntitlement.SerialNumber
      });
    }
  }
}
