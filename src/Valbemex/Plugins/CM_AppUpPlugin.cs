using UnityEngine;

public class CM_AppUpPlugin : CM_BasePlugin
{
    #region Static Methods
    public static bool Initialize()
    {
        // Setting initialized value
        bool initialized = true;

        // Return if plugin has been initialized successfully
        return initialized;
    }// !Initialize()
    #endregion
}// !CM_AppUpPlugin
