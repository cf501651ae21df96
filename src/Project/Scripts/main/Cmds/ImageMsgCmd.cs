/*
 * Turns downloaded bytes into a Sprite through a Texture2D.
 */
using UnityEngine;

/// <summary>
/// 下载网络图片为 Sprite
/// </summary>
public class ImageMsgCmd : DownloadMsgCmd<Sprite>
{
    public ImageMsgCmd(GameApp _app) : base(_app)
    {
    }

    protected override Sprite Parse(byte[] data)
    {
        // LoadImage resizes this 2x2 texture to the decoded image's size, and the sprite covers it
        // with a centered pivot.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(data);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
