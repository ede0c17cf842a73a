/*
 * One node of a result tree: text values in Data, 64-bit numbers in Number, and nested results in
 * ChildToolResultList.
 */
using System;
using System.Collections.Generic;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    ///
    /// Resultados da execução de ferramentas
    ///
    public class ToolResultData
    {
        public ToolResultData()
        {
            // All three lists start empty, never null.
            Data = new List<string>();
            Number = new List<Int64>();
            ChildToolResultList = new List<ToolResultData>();
        }

        public List<string> Data { get; set; }

        public List<Int64> Number { get; set; }

        public List<ToolResultData> ChildToolResultList { get; set; }
    }
}
