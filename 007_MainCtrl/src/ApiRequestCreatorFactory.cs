/*
 * Picks the request creator for the configured environment from the LibraryConfiguration flags. It
 * checks development, then production test, then new feature, and falls back to the production
 * creator when no flag is set. The first true flag wins, and each call returns a new creator.
 */
namespace MainCtrl;

/// <summary>
/// WEB APIのRequestメッセージ(<see cref="HttpRequestMessage"/>)を作成するクラスの
/// インスタンスを生成するクラスです。
/// </summary>
class ApiRequestCreatorFactory
{
    public static AbWebApiRequestCreator CreateInstance()
    {
        if( LibraryConfiguration.GetInstance().IsConnectDevEnv )
        {
            return new WebApiRequestCreatorGlobalDev();
        }
        if( LibraryConfiguration.GetInstance().IsConnectPrdTest )
        {
            return new WebApiRequestCreatorGlobalPrdTest();
        }
        if( LibraryConfiguration.GetInstance().IsConnectNewFeature )
        { 
            return new WebApiRequestCreatorGlobalNewFeature();
        }

        return new WebApiRequestCreatorGlobal();
    }


}
