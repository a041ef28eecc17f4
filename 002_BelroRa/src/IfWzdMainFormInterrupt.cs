/*
 * Callbacks for stepping a wizard forward or back and refreshing its window.
 */
namespace BelroRa
{
    //
    //  WzdMainForm で実装するインタフェース
    //
    public interface IfWzdMainFormInterrupt
    {
        void doNextEvent();

        void doBackEvent();

        void UpdateMainWindow();
    }
}
