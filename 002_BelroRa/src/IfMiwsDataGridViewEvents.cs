/*
 * Single-method callback contract receiving the index of a clicked link.
 */
namespace BelroRa
{
    //
    // IfMiwsDataGridViewEvents: MiwsDataGridViewEvents からのコールバックイベントIFを記述
    //
    public interface IfMiwsDataGridViewEvents
    {
        void doLinkClickEvent(int index);
    }
}
