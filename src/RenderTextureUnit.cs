using UnityEngine;

/// <summary>
/// One render-to-texture slot: the world position its camera looks at, the size of its target and
/// of the camera's view. Nothing is rendered here, so texture stays empty.
/// </summary>
class RenderTextureUnit
{
    public Vector3 pos { get; private set; }
    public int texWidth;
    public int texHeight;
    public float cameraWidth;
    public float cameraHeight;
    public Texture texture = null;

    public RenderTextureUnit(Vector3 pos)
    {
        this.pos = pos;
    }
}
