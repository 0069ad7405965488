// Helper of the service stand-ins (Stan's Assets, IGAWorks, Facebook; not part of any plug-in): puts their
// recorded calls and switches back to a fresh world, for tests. The stand-ins' components go with the engine's
// own reset.
public static class ServiceStandIns
{
    public static void Reset()
    {
        UM_GameServiceManager.Calls.Clear();
        UM_GameServiceManager.Scores.Clear();
        UM_GameServiceManager.Achievements.Clear();
        UM_InAppPurchaseManager.Calls.Clear();
        UM_InAppPurchaseManager.PurchasesSucceedForTests = false;
        UM_AdManager.Calls.Clear();
        UM_NotificationController.Calls.Clear();
        UM_NotificationController.Scheduled.Clear();
        UM_ShareUtility.Calls.Clear();
        GooglePlaySavedGamesManager.Calls.Clear();
        GooglePlayRTM.Calls.Clear();
        GP_LocalRoomHub.Clear();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls.Clear();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService(true);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls.Clear();
        Facebook.Unity.FB.Calls.Clear();
    }
}
