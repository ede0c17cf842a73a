using System;
using Microsoft.CSharp.RuntimeBinder;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    ///
    /// Página de arquivos
    ///
    public class PageFileItem
    {
        public Int64 Size 
        {
            get;
            private set;
        }

        public Int64 Free 
        {
            get;
            private set;
        }

        public String Path 
        {
            get;
            private set;
        }
        ///
        /// Construtor da Página de Arquivos
        ///
        /// Página de arquivos
        public PageFileItem(dynamic file)
        {
            // Each value comes from the dynamic JSON member of the same name. A missing member or
            // a null token makes the Int64 conversion throw at run time.
            Size = file.size;
            Free = file.free;
            Path = file.path;
        }
    }
    ///
    /// Fixo de memória
    ///
    public class MemSlotItem
    {
        public String FormFactor 
        {
            get;
            private set;
        }

        public String DeviceLocator 
        {
            get;
            private set;
        }

        public String Manufacturer 
        {
            get;
            private set;
        }

        public Int32 Speed 
        {
            get;
            private set;
        }

        public String Type 
        {
            get;
            private set;
        }

        public Int32 Size 
        {
            get;
            private set;
        }
        ///
        /// Construtor de Fixo de Memória
        ///
        /// Slot de memória
        public MemSlotItem(dynamic slot)
        {
            // Properties are filled straight from the lower-case, underscored JSON members. A
            // missing member or a mistyped token throws from the runtime binder, not here.
            FormFactor = slot.form_factor;
            DeviceLocator = slot.device_locator;
            Manufacturer = slot.manufacturer;
            // Speed and Size are Int32. A JSON integer above Int32.MaxValue (2147483647) makes the
            // conversion throw.
            Speed = slot.speed;
            Type = slot.type;
            Size = slot.size;
        }
    }
    ///
    /// Lista de página de arquivos
    ///
    public class PageFileList : List<PageFileItem>
    {
        ///
        /// Construtor da Lista de página de arquivos
        ///
        /// Dados da página de arquivos
        public PageFileList(dynamic files)
        {
            // Anything that is not a JArray leaves the list empty. That covers null, a single
            // JObject or a missing member. An empty array also gives an empty list.
            if (files is JArray)
            {
                // Each element goes to the item constructor. A malformed element throws and stops
                // the constructor before it returns.
                foreach (dynamic file in files)
                {
                    this.Add(new PageFileItem(file));
                }
            }
        }
    }
    ///
    /// Lista de fixos de memória
    ///
    public class MemSlotList : List<MemSlotItem> 
    {
        ///
        /// Construtor da Lista de fixos de memória
        ///
        /// Dados dos fixos de memória
        public MemSlotList(dynamic slots)
        {
            // Same rule as PageFileList: non-array input gives an empty list rather than an error.
            if (slots is JArray)
            {
                foreach (dynamic slot in slots)
                {
                    this.Add(new MemSlotItem(slot));
                }
            }
        }
    }
}
