/*
 * Holds two process-wide view flags as mutable static fields, both false at start.
 */
namespace talnenia.SDKModels
{
    public static class ViewSettings
    {
        public static bool ShowKeepOnButton = false;
        public static bool ItemsModified = false;
    }
}
