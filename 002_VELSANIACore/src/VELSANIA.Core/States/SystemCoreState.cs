namespace VELSANIA.Core.States
{
    public enum SystemCoreState
    {
        CsUnknown,
        CsIdle,
        CsConnecting,
        CsConnectedOnlineInit,
        CsConnectedOnline,
        CsConnectedOnlineUnInit,
        CsConnectedOfflineInit,
        CsConnectedOffline,
        CsConnectedOfflineUnInit,
        CsDataLoading,
        CsDisconnecting
    }
}
