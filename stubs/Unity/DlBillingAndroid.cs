// Stand-in for the Android billing SDK wrapper (logs only): DlBillingAndroid of the AnZhi login/billing SDK.
public class DlBillingAndroid
{
    static readonly DlBillingAndroid s_instance = new DlBillingAndroid();
    public static DlBillingAndroid Instance { get { return s_instance; } }
    public void Log(string msg) { UnityEngine.Debug.Log("DlBillingAndroid: " + msg); }
}
