using UnityEngine;

/// <summary>
/// Setup now is that we have the source prefab with the original model UVs
/// in the UVsOriginal variable and our PSD -> Atlas like this:
/// |-------------|---------------|
/// |  bg | emblem|               |
/// |-----|-------|---------------|
/// |------ blank for free space --|
/// |------------------------------|
/// |------------------------------|
/// 
/// We need to shift the UVs so that they use the appropriate atlas space, but we need to retain
/// the original UVs for each prefab, otherwise we won't be able to position things since we won't be
/// able to access the original ones.
/// </summary>
[ExecuteInEditMode]
public class TextureOffsetSharedMesh : MonoBehaviour
{
    /// <summary>
    /// The designer should offset the pixels in these so that
    /// they align to where we have the mesh stored in the 
    /// texture atlas.
    /// </summary>
    public int x = 0;
    public int y = 0;
    public int w = 256;
    public int h = 64;

    int atlasSizeX;
    int atlasSizeY;
    float factorX;
    float factorY;
    float factorW;
    float factorH;

    [HideInInspector]
    public Vector2[] UvsOriginal;
    [HideInInspector]
    public Vector2[] Uvs;

    private Mesh mesh;
    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshFilter>().sharedMesh;

        // Original UVs are captured only once and serialized, so rerunning in edit mode maps from
        // them rather than from already shifted UVs.
        if (UvsOriginal == null || UvsOriginal.Length == 0)
            UvsOriginal = (Vector2[])mesh.uv.Clone();

        var renderer = GetComponent<Renderer>();

        atlasSizeX = renderer.sharedMaterial.mainTexture.width;
        atlasSizeY = renderer.sharedMaterial.mainTexture.height;

        // Factors convert the pixel cell into 0..1 UV units; e.g. w = 256 on a 1024-wide atlas
        // gives factorW = 0.25.
        factorW = (float)w / (float)atlasSizeX;
        factorH = (float)h / (float)atlasSizeY;

        factorX = (float)x / (float)atlasSizeX;
        // Negated because y is counted down from the top of the atlas while UV v runs up from the
        // bottom; y = 64 on a 256-high atlas gives -0.25.
        factorY = -(float)y / (float)atlasSizeY;

        Resize();
    }

    void Resize()
    {
        // Always starts from the originals so repeated calls do not compound the offset.
        Uvs = (Vector2[])UvsOriginal.Clone();
        for (int i = 0; i < Uvs.Length; i++)
            Uvs[i] = GetUv(Uvs[i]);

        // This writes the shared mesh, so every object using the same mesh sees these UVs.
        mesh.uv = Uvs;
    }

    /// <summary>
    /// Transform a set of [0,0 -> 1,1] UVs into those that represent the
    /// cell of the atlas texture given by x, y, w and h.
    /// 
    /// We want to use an atlas texture to lower DrawCalls, so we need to positively
    /// ID and transform the UVs.
    /// </summary>
    Vector2 GetUv(Vector2 point)
    {
        float x = point.x * factorW + factorX;
        // Example: factorH = 0.25, factorY = 0 maps v = 0 to 0.75 and v = 1 to 1.0, the top
        // quarter.
        float y = point.y * factorH + (1 - factorH) + factorY;
        // Why (1-h)? The cell offset is measured from the TOP of the atlas.
        // By subtracting h from 1 we get the position of the top of our
        // cell relative to the bottom texture row.

        return new Vector2(x, y);
    }
}
