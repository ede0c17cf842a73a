using System.Runtime.InteropServices;

namespace talnenia.SDKCommon {
    /// <summary>
    /// The Guid ties this enum to the COM type shared with the engine, so the
    /// numeric values are the wire codes and must not be renumbered.
    /// </summary>
    [Guid("37373CB7-7624-4827-8C66-4CF923D6CC90")]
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
        /// <summary>
        /// Names used by callers of other SDK generations: Scan and Fix are the analysis and the
        /// repair that ToolModelBase sends; the rest are the tool-specific actions.
        /// </summary>
        Scan = Analyze,
        SCAN = Analyze,
        analyze = Analyze,
        Fix = Repair,
        repair = Repair,
        enable = Enable,
        disable = Disable,
        revert = Revert,
        Apply = 46,
        GetJson = 47,
        Data = 48,
        EnableAll = 49,
        DisableAll = 50,
        ACTION_TYPE_CHECK_ALL = 51,
        ACTION_TYPE_ENABLE_FIREWALL = 52,
        ACTION_TYPE_DISABLE_FIREWALL = 53,
        DUMMY_INCINERATE_FILES = 54,
        DUMMY_INCINERATOR_ENABLE = 55,
        DUMMY_INCINERATOR_DISABLE = 56,
        GET_INCINERATOR_STATUS = 57,
    }

    /// <summary>
    /// Category codes are exchanged with the engine by number, so existing values must stay fixed.
    /// </summary>
    [Guid("C0ADD0B3-A054-4B49-840B-C88A3D87C89F")]
    public enum TUDCategory {
        Dangerous = 0,
        System = 1,
        Necessary = 2,
        Unnecessary = 3,
        UserChoice = 4,
        Unknown = 5,
        /// <summary>
        /// Danger, Useless and Optional are the report's names for Dangerous, Unnecessary and
        /// UserChoice; the others are categories of their own.
        /// </summary>
        Danger = Dangerous,
        Useless = Unnecessary,
        Optional = UserChoice,
        NotSet = -1,
        AllItems = 6,
        Safe = 7,
        Neutral = 8,
        PotentialUnwanted = 9,
    }
}
