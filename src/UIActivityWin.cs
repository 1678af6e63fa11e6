/*
 * A UIWin window with ID UIActivityWin that only logs on init. Its open and close hooks return
 * true, so Open and Close succeed.
 */
using UnityEngine;

public class UIActivityWin : UIWin
{
    public UIActivityWin() : base(UIWin.WinID.UIActivityWin)
    {
        Debug.Log("UIActivityWin");
    }

    protected override bool OnInit()
    {
        Debug.Log("UIActivityWin OnInit");
        
        return true;
    }

    protected override bool OnOpen(params object[] args)
    {        
        return true;
    }
    
    protected override bool OnClose()
    {        
        return true;
    }
}
