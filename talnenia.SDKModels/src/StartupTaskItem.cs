/*
 * Fills a startup task's details from its raw data: after the base class deserializes, a JObject
 * payload supplies the enabled flag, author, date, path, source and version, and the path also
 * becomes the file name.
 */
using Newtonsoft.Json.Linq;
using System;
using talnenia.Controller;
using Microsoft.Practices.Prism.Logging;


namespace talnenia.SDKModels
{
    public class StartupTaskItem : StartupItemBase
    {
        #region Properties
        public string Author { get; private set; }
        public string Created { get; private set; }
        public string Path { get; private set; }
        public string Source { get; private set; }
        public string Version { get; private set; }
        #endregion

        public StartupTaskItem(object item) : base(item)
        {
        }


        public override void Deserialize()
        {
            // Runs before the JObject reads, so the assignments below win over anything the base
            // step stores in the same properties.
            base.Deserialize();
            try
            {
                // For raw data that is not a JObject, this method assigns none of these
                // properties.
                if (RawData is JObject)
                {
                    // The cast throws if enabled is absent or not boolean; the catch logs it and
                    // the later properties stay unassigned.
                    Enabled = (bool)RawData.enabled;
                    Author = RawData.author;
                    Created = RawData.date;
                    Path = RawData.path;
                    FileName = Path;
                    Source = RawData.source;
                    Version = RawData.version;
                }

            }
            catch (Exception ex) { Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low, true); }

        }
    }
}
