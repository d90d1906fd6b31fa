/// Used Standard Blur shader 
/// and modify for useable

using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class BlurTextureMaker : MonoBehaviour {
    /// <summary>
    /// Start disables the component when this is null or the GPU cannot run the shader.
    /// </summary>
    public Shader blurShader = null;

    /// <summary>
    /// Static, so all instances share one material, built on first access to material.
    /// </summary>
    static Material m_Material = null;
    public Camera camera;
    private UITexture mTexture;
    /// <summary>
    /// Screen-sized target that Generate fills and returns on every call.
    /// </summary>
    private RenderTexture mRT;

    [Range(0, 10)]
    public int iterations = 3;                      // Blur iterations - larger number means more blur.

    [Range(0, 1)]
    public float blurSpread = 0.6f;                 // Blur spread for each iteration. Lower values

    protected Material material {
        get {
            if (m_Material == null) {
                m_Material = new Material(blurShader);
                m_Material.hideFlags = HideFlags.DontSave;
            }
            return m_Material;
        }
    }
    
    protected void Awake ()
    {
        mTexture = GetComponent<UITexture>();
    }

    protected void Start() {
        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects) {
            enabled = false;
            return;
        }

        // Disable the image effect if the shader can't
        // run on the users graphics card
        if (!blurShader || !material.shader.isSupported) {
            enabled = false;
            return;
        }

        // The target is allocated once here at screen size.
        int width = (int)NGUITools.screenSize.x;
        int h = (int)NGUITools.screenSize.y;
        mRT = RenderTexture.GetTemporary(width, h, 0, RenderTextureFormat.Default);
        mTexture.mainTexture = Generate();
        // The texture is built, then the object is hidden; Get shows it again.
        gameObject.SetActive(false);
    }
    protected void OnDestroy()
    {
        if(null != mRT)
        {
            RenderTexture.ReleaseTemporary(mRT);
        }
        if( m_Material )
        {
            DestroyImmediate(m_Material);
        }
    }

    // Stage1 : performs one blur iteration.
    public void FourTapCone (RenderTexture source, RenderTexture dest, int iteration) {
        // Tap offset grows by blurSpread each pass: with 0.6, pass 0 uses 0.5 and pass 2 uses 1.7.
        float off = 0.5f + iteration*blurSpread;
        Graphics.BlitMultiTap (source, dest, material,
                               new Vector2(-off, -off),
                               new Vector2(-off,  off),
                               new Vector2( off,  off),
                               new Vector2( off, -off)
            );
    }

    //Stage2 : downsamples the texture to a quarter resolution.
   private void DownSample4x(RenderTexture source, RenderTexture dest) {
        float off = 1.0f;
        Graphics.BlitMultiTap (source, dest, material,
                               new Vector2(-off, -off),
                               new Vector2(-off,  off),
                               new Vector2( off,  off),
                               new Vector2( off, -off)
            );
    }

    private void RenderImage (RenderTexture source, RenderTexture destination) {
        //Stage2   小图处理，速度快
        int rtW = source.width/4;
        int rtH = source.height/4;
        var buffer = RenderTexture.GetTemporary(rtW, rtH, 0);
        // Copy source to the 4x4 smaller texture.
        DownSample4x (source, buffer);

        // Stage1
        for(int i = 0; i < iterations; i++)
        {
            // Each pass reads the last buffer and releases it, so one buffer holds the result.
            // With 0 iterations the downsampled copy is blitted as is.
            var buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0);
            FourTapCone (buffer, buffer2, i);
            RenderTexture.ReleaseTemporary (buffer);
            buffer = buffer2;
        }      
            Graphics.Blit (buffer, destination);
        RenderTexture.ReleaseTemporary (buffer);
    }

    public RenderTexture Generate()
    {
        int width = (int)NGUITools.screenSize.x;
        int h = (int)NGUITools.screenSize.y;
        RenderTexture tmpRT = RenderTexture.GetTemporary(width, h, 0, RenderTextureFormat.Default);

        // The camera renders once into a full-screen temporary; clearing targetTexture afterward
        // returns it to normal on-screen rendering.
        camera.targetTexture = tmpRT;
        camera.Render();

        camera.targetTexture = null;
        RenderImage(tmpRT, mRT);
        RenderTexture.ReleaseTemporary(tmpRT);

        // The same mRT comes back each call, and each call overwrites its contents.
        return mRT;
    }
    /// <summary>
    /// Adds the method to the component's context menu in the editor.
    /// </summary>
    [ContextMenu("Sample")]
    public void Sample()
    {
        UITexture ut = GetComponent<UITexture>();
        ut.mainTexture = Generate();
    }

    /// <summary>
    /// unity 版本不支持ugui，所以可以暴露该Api
    /// </summary>
    public void Get()
    {
        // Rebuilds the blurred texture before showing the object.
        Sample ();
        gameObject.SetActive (true);
    }
}
