using System.Runtime.InteropServices;

namespace talnenia.SDKCommon {
    /// <summary>
    /// The Guid and TypeIdentifier tie this enum to the COM type shared with the engine, so the
    /// numeric values are the wire codes and must not be renumbered.
    /// </summary>
    [Guid("37373CB7-7624-4827-8C66-4CF923D6CC90")]
    [TypeIdentifier("9C1C72CF-64D2-4BFB-BD53-F94616C03809", "talnenia.SDKCommon.ActionEnum")]
    public enum ActionEnum {
        /// <summary>
        /// Values are not contiguous; unlisted gaps are not defined here, so never derive codes by
        /// arithmetic.
        /// </summary>
        Analyze = 0,
        Repair = 1,
        LoadResult = 2,
        Rollback = 6,
        EnumProfiles = 9,
        GetProfile = 10,
        SetProfile = 11,
        GetStatus = 12,
        Enable = 13,
        Disable = 14,
        Reset = 15,
        Stop = 17,
        Start = 18,
        TurnOff = 21,
        Revert = 22,
        TurnOn = 23,
        RevertAll = 24,
        GetHistory = 25,
        GetVersion = 30,
        GetSettings = 31,
        SetSettings = 32,
        ScanAll = 33,
        ScanItem = 34,
        CreateRestorePoint = 40,
        Restore = 41,
        EnumRestorePoints = 42,
        DeleteRestorePoint = 43,
        Uninstall = 44,
        TakeSnapshot = 45,
    }

    /// <summary>
    /// Category codes are exchanged with the engine by number, so existing values must stay fixed.
    /// </summary>
    [Guid("C0ADD0B3-A054-4B49-840B-C88A3D87C89F")]
    [TypeIdentifier("9C1C72CF-64D2-4BFB-BD53-F94616C03809", "talnenia.SDKCommon.TUDCategory")]
    public enum TUDCategory {
        Dangerous = 0,
        System = 1,
        Necessary = 2,
        Unnecessary = 3,
        UserChoice = 4,
        Unknown = 5,
    }
}
