/*
 * Four setup hooks a wizard main form implements to create and wire its controller objects.
 */
namespace BelroRa
{
   // 
   // WzdMainForm インタフェース (各ワンポイントウィザードのメインフォームが継承するインタフェース)
   //
    public interface IfWzdMainForm
    {
        

        void CreateWzdMainFormCtrl();

        void CreateWzdCtrlManager();

        void setInstance2WzdMainFormCtrl();

        void setInstanceMainFormInterrupt();

    }
}
