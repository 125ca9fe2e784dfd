/*
 * Shows one w-by-h pixel rectangle of the atlas texture on this mesh by rescaling its UVs. Start
 * reads the atlas size, turns x, y, w and h into UV fractions, and Resize rewrites every UV from
 * the saved originals.
 */
using UnityEngine;



//This class offsets a texture on a plane, using a uv mapping from an atlas
public class TextureOffset : MonoBehaviour
{

    public int x = 0;
    public int y = 0;
    public int w = 256;
    public int h = 64;


	private int atlasSizeX;
	private int atlasSizeY;
	private float factorX;
	private float factorY;
	private float factorW;
	private float factorH;
	[HideInInspector]
	public Vector2[] UvsOriginal;
	[HideInInspector]
	public Vector2[] Uvs;
	private Mesh mesh;

	void Start()
	{
        mesh = GetComponent<MeshFilter>().mesh;
		UvsOriginal = (Vector2[])mesh.uv.Clone();
        Renderer renderer = GetComponent<Renderer>();
		
        atlasSizeX = renderer.sharedMaterial.mainTexture.width;
        atlasSizeY = renderer.sharedMaterial.mainTexture.height;
        
        factorW = (float)w / atlasSizeX;
		factorH = (float)h / atlasSizeY;

        factorX = (float)x / atlasSizeX;
		factorY = (float)-y / atlasSizeY;

		Resize();
	}
	
	void Resize()
	{
		Uvs = (Vector2[])UvsOriginal.Clone();
		for(int i=0; i< Uvs.Length; i++)
		{
			Uvs[i] = GetUv(Uvs[i]);
		}
		mesh.uv = Uvs;
	}

	Vector2 GetUv(Vector2 point)
	{
        float pointU = (point.x * factorW) + factorX;
        // y counts down from the atlas top: with a 1024x512 atlas, h=64 and y=0, factorH is 0.125,
        // so V 0 maps to 0.875 and V 1 maps to 1.0.
        float pointV = (point.y * factorH) + (1 - factorH) + factorY;
		var result = new Vector2(pointU, pointV);
		return result;
	}
}
