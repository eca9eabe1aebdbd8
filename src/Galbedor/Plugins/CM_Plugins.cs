/*
 * Base Unity component whose virtual pause and resume hooks do nothing unless overridden.
 */
using UnityEngine;

public class CM_BasePlugin : MonoBehaviour
{
    #region Unity overridden methods

    public virtual void OnResume()
    {

    }// !OnResume()

    public virtual void OnPause()
    {

    }// !OnPause()

    #endregion
}// !CM_BasePlugin
