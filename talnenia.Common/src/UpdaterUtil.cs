/*
 * Keeps the updater's product list XML, downloads the update package, unpacks it, copies files and
 * appends to the updater log. All paths come from the updater folder in TalneniaFolderPaths and
 * from the names in SmartUpdaterConstants. IsSingleInstance is the only method that sets the
 * shared m_mutex, and once it is set Log locks on it. Most methods catch their own failures, log
 * them and report through a bool or a null result, but GetProductsList and the XML load in
 * UpdateProductInfoFile let parse errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;

namespace talnenia.Common
{
    public static class UpdaterUtil
    {
        /// <summary>
        /// Set only when this process creates the named mutex, and the field keeps that Mutex
        /// object alive. Log takes a Monitor lock on this object, which serializes writers inside
        /// this process only and never waits on the OS mutex.
        /// </summary>
        private static Mutex m_mutex;

        /// <summary>
        /// Reads the file as a stream. Each Product start element appends a new Product, and the
        /// field elements after it fill in the last one, so
        /// &lt;Product&gt;&lt;Version&gt;1.0&lt;/Version&gt;&lt;/Product&gt; gives one product with
        /// Version "1.0". A field element that comes before any Product makes Last throw, and badly
        /// formed Guid text makes new Guid throw; neither is caught here.
        /// </summary>
        public static List<Product> GetProductsList(string ProductsXML)
        {
            List<Product> ProductList = new List<Product>();
            using (XmlTextReader reader = new XmlTextReader(ProductsXML))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, external entities and DTDs are not fetched.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        // Names are matched case-sensitively, and elements with other names are
                        // skipped.
                        switch (reader.Name)
                        {
                            case "Product":
                                {
                                    Product product = new Product();
                                    ProductList.Add(product);
                                    break;
                                }
                            case "ProductId":
                                {
                                    // ReadString returns the element's text and moves the reader
                                    // past it.
                                    ProductList.Last<Product>().ProductId = new Guid(reader.ReadString());
                                    break;
                                }
                            case "ExecutablePath":
                                {
                                    ProductList.Last<Product>().ExecutablePath = reader.ReadString();
                                    break;
                                }
                            case "ExecutableFileName":
                                {
                                    ProductList.Last<Product>().ExecutableFileName = reader.ReadString();
                                    break;
                                }
                            case "Version":
                                {
                                    ProductList.Last<Product>().Version = reader.ReadString();
                                    break;
                                }
                            case "SerialNumber":
                                {
                                    ProductList.Last<Product>().SerialNumber = reader.ReadString();
                                    break;
                                }
                            case "ECommId":
                                {
                                    ProductList.Last<Product>().ECommId = new Guid(reader.ReadString());
                                    break;
                                }
                            case "EntitlementUrl":
                                {
                                    ProductList.Last<Product>().EntitlementUrl = reader.ReadString();
                                    break;
                                }
                        }
                    }
                }
            }
            return ProductList;
        }

        /// <summary>
        /// For each child of the root whose ProductId text parses to product.ProductId, this
        /// overwrites that child's Version, ProductId and SerialNumber with the product's values.
        /// Empty strings and an empty Guid are left out. Because the match is on the same id,
        /// rewriting ProductId only changes its text to Guid.ToString form, for example "{ABC…}"
        /// becomes lowercase without braces. A missing file is logged and nothing happens; only
        /// failures in Save are caught.
        /// </summary>
        public static void UpdateProductInfoFile(Product product)
        {
            string ProductsListXmlfile = Path.Combine(TalneniaFolderPaths.SmartUpdaterFolder, SmartUpdaterConstants.ProductsListXML);
            if (!File.Exists(ProductsListXmlfile))
            {
                Log("Product Info XML missing: " + ProductsListXmlfile);
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(ProductsListXmlfile);

            foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
            {
                foreach (XmlNode node in childNode.ChildNodes)
                {
                    Guid guid;
                    // This skips every node except a ProductId that parses and equals the wanted
                    // id.
                    if (node.Name != "ProductId" || !Guid.TryParse(node.InnerText, out guid) || guid != product.ProductId) continue;
                    foreach (XmlNode node3 in childNode.ChildNodes)
                    {
                        if (node3.Name == "Version" && !string.IsNullOrEmpty(product.Version))
                        {
                            node3.InnerText = product.Version;
                        }
                        if (node3.Name == "ProductId")
                        {
                            guid = product.ProductId;
                            if (guid != new Guid())
                            {
                                node3.InnerText = product.ProductId.ToString();
                            }
                        }
                        if ((node3.Name == "SerialNumber") && !string.IsNullOrEmpty(product.SerialNumber))
                        {
                            node3.InnerText = product.SerialNumber;
                        }
                    }
                }
            }
            try
            {
                doc.Save(ProductsListXmlfile);
            }
            catch (Exception exception)
            {
                Log("UpdaterUtil UpdateProductInfoFile Exception: " + exception.ToString());
            }
        }

        /// <summary>
        /// Returns false only when the download throws. A null or empty URL downloads nothing and
        /// still returns true.
        /// </summary>
        public static bool DownloadUpdate(string updateUrl)
        {
            string updaterFile = Path.Combine(TalneniaFolderPaths.SmartUpdaterFolder, SmartUpdaterConstants.talneniaUpdaterFile);
            bool downloadStatus = false;
            try
            {
                DownloadUpdatePackage(updateUrl, updaterFile);
                downloadStatus = true;
            }
            catch
            {
                downloadStatus = false;
            }
            return downloadStatus;
        }

        private static void DownloadUpdatePackage(string updateUrl, string updaterFile)
        {
            if (!string.IsNullOrEmpty(updateUrl))
            {
                // Removes the previous package before the new download is written to the same
                // fixed path.
                if (File.Exists(updaterFile))
                {
                    File.Delete(updaterFile);
                }
                DownloadClientFile(updateUrl, updaterFile);
            }
        }

        /// <summary>
        /// Makes up to three attempts and logs each failure. Success sets the counter to 3 to end
        /// the loop. For example, fail, fail, succeed writes two log lines and returns; a third
        /// failure rethrows that exception with its stack intact.
        /// </summary>
        private static void DownloadClientFile(string URL, string updaterFile)
        {
            WebClient client = new WebClient();
            int NumberOfRetries = 0;
            while (NumberOfRetries < 3)
            {
                try
                {
                    client.DownloadFile(URL, updaterFile);
                    NumberOfRetries = 3;
                }
                catch (Exception ex)
                {
                    NumberOfRetries++;
                    Log("UpdaterUtil DownloadClientFile Failed: " + ex.ToString());
                    if (NumberOfRetries == 3) throw;
                }
            }
        }

        /// <summary>
        /// Returns true only when opening the named mutex throws and this call then creates it,
        /// initially owned. Any exception from OpenExisting counts as "not running yet", and an
        /// existing mutex gives false.
        /// </summary>
        public static bool IsSingleInstance()
        {
            try
            {
                Mutex.OpenExisting("{F64F9C3F-2C14-4693-9CBF-61932B6ABC68}");
            }
            catch
            {
                m_mutex = new Mutex(true, "{F64F9C3F-2C14-4693-9CBF-61932B6ABC68}");
                return true;
            }
            return false;
        }

        public static bool UnZip(string zipFile, string destPath)
        {
            // Extraction always goes into a fresh _unpacked folder, because ExtractToDirectory
            // throws when a target file already exists.
            string unzipFolder = Path.Combine(destPath, "_unpacked");
            try
            {
                if (!File.Exists(zipFile))
                {
                    throw new FileNotFoundException();
                }
                if (Directory.Exists(unzipFolder))
                {
                    // DeleteFolder swallows its own errors, so files it leaves behind make the
                    // extraction fail and return false.
                    DeleteFolder(new DirectoryInfo(unzipFolder));
                }
                Directory.CreateDirectory(unzipFolder);
                ZipFile.ExtractToDirectory(zipFile, unzipFolder);
            }
            catch (Exception ex)
            {
                Log("UpdaterUtil UnZip Failed: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works depth-first and clears ReadOnly on each folder and file, because Delete fails on
        /// read-only entries. A failure is logged at the level where it happens, and the outer
        /// folders still try their own Delete.
        /// </summary>
        public static void DeleteFolder(DirectoryInfo di)
        {
            try
            {
                di.Attributes &= ~FileAttributes.ReadOnly;
                foreach (DirectoryInfo info in di.EnumerateDirectories())
                {
                    DeleteFolder(info);
                }
                foreach (FileInfo info2 in di.EnumerateFiles())
                {
                    info2.Attributes &= ~FileAttributes.ReadOnly;
                }
                di.Delete(true);
            }
            catch (Exception ex)
            {
                Log("UpdaterUtil DeleteFolder Failed: " + ex.ToString());
            }
        }

        /// <summary>
        /// Copies fileName from the source folder to the destination folder, replacing any copy
        /// already there. If the delete fails it is logged, and the copy that then fails is
        /// swallowed, so the caller sees no error.
        /// </summary>
        public static void CopyFile(string source, string destination, string fileName)
        {
            source = Path.Combine(source, fileName);
            destination = Path.Combine(destination, fileName);
            if (File.Exists(destination))
            {
                try
                {
                    File.Delete(destination);
                }
                catch (Exception ex)
                {
                    Log("UpdaterUtil CopyFile Exception: " + ex.ToString());
                }
            }
            try
            {
                File.Copy(source, destination);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends one line, in the form of a current-culture timestamp then ": " then the message,
        /// to the updater log. The folder is created outside the try, so a failure there reaches
        /// the caller.
        /// </summary>
        public static void Log(string message)
        {
            string updateLogFolder = TalneniaFolderPaths.SmartUpdaterFolder;
            if (!Directory.Exists(updateLogFolder))
            {
                Directory.CreateDirectory(updateLogFolder);
            }
            string UpdateLogFile = Path.Combine(updateLogFolder, SmartUpdaterConstants.SmartUpdaterLogFile);
            try
            {
                if (m_mutex != null)
                {
                    lock (m_mutex)
                    {

                        File.AppendAllText(UpdateLogFile, DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                    }
                }
                else
                {
                    File.AppendAllText(UpdateLogFile, DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // The message that failed is lost. Clearing ReadOnly here only lets later calls
                // write.
                if (File.Exists(UpdateLogFile))
                {
                    FileAttributes fileAttributes = File.GetAttributes(UpdateLogFile);
                    if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fileAttributes &= ~FileAttributes.ReadOnly;
                        File.SetAttributes(UpdateLogFile, fileAttributes);
                    }
                }
            }
        }

        public static void Log(string message, Exception ex)
        {
            Log(message + " : " + ex.ToString());
        }

        /// <summary>
        /// Returns the first product in the list, or null when the file is missing or holds no
        /// Product element.
        /// </summary>
        public static Product GetProduct()
        {
            string ProductsXML = Path.Combine(TalneniaFolderPaths.SmartUpdaterFolder, SmartUpdaterConstants.ProductsListXML);
            List<Product> products = new List<Product>();
            if (File.Exists(ProductsXML))
            {
                products = GetProductsList(ProductsXML);
            }
            if (products.Count > 0)
            {
                return products[0];
            }
            return null;
        }
    }
}
