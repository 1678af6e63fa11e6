/*
 * Base for windows that track their own init and open state. Open runs OnInit on the first call
 * only, then stores OnOpen's result and passes it to an optional callback. Close stores the
 * inverse of OnClose's result.
 */
using UnityEngine;
using System;

public abstract class UIWin : MonoBehaviour
{    
    public enum WinID : int
    {
        UIActivityWin = 0,
        UIActivityButtonListWin,
        UIActivityDetailWin,
        UIActivityPage0Win,
        UIActivityPage1Win,
    };
    
    public UIWin(WinID id)
    {        
        mWinId = id;
        mInit = false;
        mOpened = false;
    }

    public void Open(Action<bool> cb = null, params object[] args)
    {
        if (!mInit)
        {
            // OnInit's return value is ignored; mInit is set even when it returns false.
            OnInit();
            mInit = true;
        }
        mOpened = OnOpen(args);

        if (cb != null)
        {
            cb(mOpened);
        }
    }
    
    public void Close(Action<bool> cb)
    {        
        // cb receives mOpened, so true here means OnClose returned false and the window still
        // counts as open.
        mOpened = !OnClose();

        if (cb != null)
        {
            cb(mOpened);
        }
    }

    //------------------------------------------------------------------------
    // Protected func
    //
    protected virtual bool OnInit()
    {
        return true;
    }

    protected virtual bool OnOpen(params object[] args)
    {
        return true;
    }

    protected virtual bool OnClose()
    {        
        return true;
    }
    
    //------------------------------------------------------------------------
    // Private vaule
    //
    private bool mInit;
    private bool mOpened;
    private WinID mWinId;
    
};
