/*
 * Names the two kinds of registry problem: an invalid key or an invalid value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;

namespace talnenia.SDKModels
{
    public enum RegProblemType
    {
        InvalidKey,
        InvalidValue
    }
}
