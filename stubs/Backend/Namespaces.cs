// Stand-in for the namespaces of the back-end SDK that the code imports but takes no type from:
// each needs one type to exist. These marker types are internal and hold nothing.
namespace talnenia.SDK { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Models { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Core { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Core.Protection { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Core.Protection.EntitlementDefinitions { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Core.Info { internal static partial class NamespaceMarker { } }
namespace talnenia.SDK.Common.Events { internal static partial class NamespaceMarker { } }
namespace talnenia.SDKController { internal static partial class NamespaceMarker { } }
namespace talnenia.Controller.LocalLog { internal static partial class NamespaceMarker { } }
namespace talnenia.Controller.Analytics { internal static partial class NamespaceMarker { } }
namespace talnenia.Controller.EntitlementLib { internal static partial class NamespaceMarker { } }
namespace talnenia.SDKCommon.Utility { internal static partial class NamespaceMarker { } }
namespace SM.CleanerToolsWrapper { internal static partial class NamespaceMarker { } }
