using UnityEngine;
namespace ValnoTia
{
public class CachedSprite
{
public Sprite Texture;
public byte[] PngData;
public string SaveData;
public CachedSprite (Sprite Texture)
{
this.Texture = Texture;
// Use built in library to save Texture2D as PNG
PngData = Texture.texture.EncodeToPNG ();
// Convert to string using base64
SaveData = Common.ByteArrayToString (PngData);
}
public CachedSprite ()
{
}
/// <summary>
/// Returns false on any exception and leaves the fields as far as they got. SaveData keeps the
/// failing string, and LocalCache deletes that key on false.
/// </summary>
public bool Load (string SaveData)
{
try
{
this.SaveData = SaveData;
// Convert string to binary
PngData = Common.StringToByteArray(SaveData);
// Convert PNG to Texture2D using built in library
Texture2D pngTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
pngTexture.LoadImage(PngData);
// Convert Texture2D into Sprite
Texture = Sprite.Create(pngTexture, new Rect(0, 0, pngTexture.width, pngTexture.height), new Vector2(0.5f, 0.5f));
return true;
}
catch
{
}
return false;
}
}
}
