/*
 * A UIWin window with ID UIActivityDetailWin. OnInit only logs, and OnOpen and OnClose return
 * true, so Open reports it open and Close reports it closed.
 */
using UnityEngine;
public class UIActivityDetailWin : UIWin
{
    public UIActivityDetailWin() : base(UIWin.WinID.UIActivityDetailWin)
    {
        Debug.Log("UIActivityDetailWin");
    }

    protected override bool OnInit()
    {
        Debug.Log("UIActivityDetailWin OnInit");
        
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

    public void Hide()
    {
    }

    public void Show()
    {
    }
}
