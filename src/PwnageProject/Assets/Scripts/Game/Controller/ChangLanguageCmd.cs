/*
 * Command that switches the language. Send casts its first argument to LanguageType, assigns it to
 * AppData.languageData and commits. It then returns a promise that is already resolved; Receive
 * does nothing.
 */
using RSG;


public class ChangLanguageCmd : MsgCmd
{
    public ChangLanguageCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    { }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        AppData.languageData.LanguageType = (LanguageType)args[0];
        AppData.languageData.commit();
        promise.Resolve(null);
        return promise;
    }
}
