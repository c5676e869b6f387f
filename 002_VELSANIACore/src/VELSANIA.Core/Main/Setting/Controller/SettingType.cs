namespace VELSANIA.Core.Main.Setting
{
    // ATTENTION!!! REMOVING and INSERTING ENUM VALUE IN BETWEEN WILL CAUSE ERROR. 
    // ALWAYS ADD NEW ITEM TO THE END OF THE ENUM
    public enum ApplicationSettingType
    {
        #region Application Setting Type Group

        /// <summary>
        /// Both setting enums give DBVersion 0, but they are separate types and cannot be compared
        /// without a cast.
        /// </summary>
        DBVersion,       // Database Version
        SavedServerUri,  // Common Setting Type
        SavedUser,       // Common Setting Type
        SavedPassword,   // Common Setting Type
        SelectedServerProfileId, // Common Setting Type
        IsLoggedIn, // Common Setting Type
        NeedPromptToc, // Common Setting Type
        /// <summary>
        /// This still holds value 7; removing it would move PrevSelectedServerProfileId from 8 to 7
        /// and shift every later value.
        /// </summary>
        SelectedLocale, // Common Setting Type (Deprecated as of MOBV2-3124)
        PrevSelectedServerProfileId, // Common Setting Type
        PrevServerUri, // Common Setting Type
        PrevUser, // Common Setting Type
        RefreshRateInterval, // Common Setting Type
        DataExpiredInterval, // Common Setting Type
        AlarmNotificationSound, // Common Setting Type
        PingInterval, // Common Setting Type
        PingResponseTimeOut, // Common Setting Type
        ResponseTimeOut, // Common Setting Type
        AutoLogoutRate,    // Common Setting Type
        RequestPageLimit,   // Common Setting Type
        /// <summary>
        /// DeviceId is 19, the last value; new types go after it.
        /// </summary>
        DeviceId,    // Common Setting Type
        #endregion Application Setting Type Group
    }

    // ATTENTION!!! REMOVING and INSERTING ENUM VALUE IN BETWEEN WILL CAUSE ERROR. 
    // ALWAYS ADD NEW ITEM TO THE END OF THE ENUM
    public enum ServerSettingType
    {
        #region Server Common Setting

        DBVersion, // Database Version
        ServerId,   // Common Setting Id
        ServerName,    // Common Setting Name
        MajorAPIVersion, // Common Setting Major API
        MinorAPIVersion, // Common Setting Minor API
        ReadOnly, // Common Setting Readonly
        IsCompressed, // Common Setting Compress (boolean)
        UserId, // Common setting logged user id
        UserName, // Common setting logged user name
        Culture, // Common setting Culture
        UnitSystem, // Common setting Unit system
        ServerVersion, // Common setting server version
        ServerOffSet, // Common setting server offset
        ServerTimeZoneName, // Common setting server time zone name
        MainUnitVersion, // Common setting main code unit version
        ChangeLogSummarySortedColumnKey, // Common setting change log summary sorted column key
        ChangeLogSummarySortDirection, // Common setting change log summary sort direction
        IsCultureChanged, // Common setting indicate whether switching culture is occurred 
        PushRegistrationToken, // Common setting device token for push notification
        PushLastMessage, // Common setting device last push message received for push notification
        /// <summary>
        /// UserType is 20 and has no trailing comma, so appending a member needs one added here
        /// first.
        /// </summary>
        UserType // Common setting specified both client or server is account admin or not
        #endregion Server Common Setting
    }
}
