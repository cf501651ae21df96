/*
 * Decodes the downloaded bytes as UTF-8 text for the promise returned by Send.
 */
using System.Text;

/// <summary>
/// 下载网络文本
/// </summary>
public class TextMsgCmd : DownloadMsgCmd<string>
{
    public TextMsgCmd(GameApp _app) : base(_app)
    {
    }

    protected override string Parse(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }
}
