/*
 * Lets a wizard panel receive the controller it reports events to.
 */
namespace BelroRa
{
    // 
    // WzdPanelPage インタフェース (各ワンポイントウィザードのパネルが継承するインタフェース)
    //
    public interface IfWzdPanelPageEvent
    {
        void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance);
    }
}
