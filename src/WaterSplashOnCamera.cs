/*
 * Plays a timed water-splash overlay through the main camera. ActiveSplash builds the effect once,
 * sets a flag and schedules DestroySplash after duringTime seconds. OnCreateSplash sends the main
 * camera's output into a new RenderTexture and adds a screen-sized quad on the WaterSplash layer;
 * the quad's material reads that texture and a splash image. Update advances the material's _Timer
 * after a short delay. DestroySplash points the camera back at the screen and destroys the
 * texture, mesh, material and quad.
 */
using UnityEngine;
using BaseFrame;

public class WaterSplashOnCamera : MonoBehaviour
{
    /// <summary>
    /// Seconds between ActiveSplash and the scheduled DestroySplash.
    /// </summary>
    const int duringTime = 5;

    const int cameraFov = 60;

    GameObject panelGameObject;
    MeshRenderer splashRenderer;
    RenderTexture splashRenderTexture;
    Mesh splashMesh;
    Material splashMaterial;
    /// <summary>
    /// waitTimer counts frame time up to 0.7 seconds, and only then does splashTimer grow at a
    /// tenth of frame time, so a 5-second run ends with _Timer near (5 − 0.7) / 10 = 0.43.
    /// </summary>
    float splashTimer = 0;
    float waitTimer = 0;
    bool isActive = false;

    readonly string panelGameObjectName = "WaterSplashPanel";
    readonly string layerName = "WaterSplash";
    readonly string pathSplashTexture = "Prefabs/Object/WaterSplashOnCamera/waterSplashEffect";
    readonly string pathSplashMat = "Prefabs/Object/WaterSplashOnCamera/waterSplashMat";
    readonly string pathSplashShader = "Custom/waterscreen1";

    public void ActiveSplash()
    {
        // Calls made while the effect runs are ignored, so only one DestroySplash invoke is
        // pending at a time.
        if (isActive)
            return;

        OnCreateSplash();

        isActive = true;

        Invoke("DestroySplash", duringTime);
    }

    private void DestroySplash()
    {
        if (!isActive)
            return;

        isActive = false;

        // The camera must stop targeting the texture before it is released below, or it would
        // render into a destroyed texture.
        Camera.main.targetTexture = null;
        splashTimer = 0;
        waitTimer = 0;

        if (panelGameObject != null)
            DestroyImmediate(panelGameObject);

        if (splashRenderTexture != null)
        {
            // Release frees the texture's GPU memory, and Destroy then removes the object itself.
            splashRenderTexture.Release();
            Destroy(splashRenderTexture);
            splashRenderTexture = null;
        }
        if (splashMesh != null)
        {
            Destroy(splashMesh);
            splashMesh = null;
        }
        if (splashMaterial != null)
        {
            Destroy(splashMaterial);
            splashMaterial = null;
        }
    }

    public void OnCreateSplash()
    {
        Camera reallyCamera = Camera.main;
        // With no main camera nothing is built, yet ActiveSplash still marks the effect active and
        // schedules its removal.
        if (reallyCamera == null)
        {
            return;
        }

        reallyCamera.fieldOfView = cameraFov;
        reallyCamera.cullingMask = Camera.main.cullingMask;

        Vector2 spliteUsePanelSize = Vector2.zero;

        // On tall screens the panel uses the default resolution from BF_Define; otherwise it uses
        // the UI manager's full-screen size.
        if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsBigScreenHeight())
        {
            spliteUsePanelSize = new Vector2(BF_Define.DEFAULT_RESOLUTION_WIDTH, BF_Define.DEFAULT_RESOLUTION_HEIGHT);
        }

        else
        {
            spliteUsePanelSize = BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.GetScreenFullSize();
        }


        // The float size is cast to int, so fractional parts are dropped; the texture gets a
        // 24-bit depth buffer.
        RenderTexture originRenderTexture = new RenderTexture((int)spliteUsePanelSize.x, (int)spliteUsePanelSize.y, 24);
        originRenderTexture.useMipMap = false;
        originRenderTexture.filterMode = FilterMode.Bilinear;
        originRenderTexture.anisoLevel = 0;
        reallyCamera.targetTexture = originRenderTexture;
        splashRenderTexture = originRenderTexture;

        Mesh newMesh = CreateMesh();
        splashMesh = newMesh;

        panelGameObject = new GameObject(panelGameObjectName, typeof(MeshRenderer), typeof(MeshFilter));

        panelGameObject.layer = LayerMask.NameToLayer(layerName);
        splashRenderer = panelGameObject.GetComponent<MeshRenderer>();
        panelGameObject.GetComponent<MeshFilter>().mesh = newMesh;
        panelGameObject.transform.localPosition = Vector3.zero;
        // The mesh is a 1 × 1 quad centred on the origin, so this scale makes it exactly the panel
        // size, for example 720 by 1280 units for a 720 × 1280 size.
        panelGameObject.transform.localScale = new Vector3(spliteUsePanelSize.x, spliteUsePanelSize.y, 1);

        if (splashRenderer != null)
        {
            Texture2D splashTexture = Resources.Load(pathSplashTexture) as Texture2D;

            Material waterSplashMaterial = Resources.Load(pathSplashMat) as Material;

            splashRenderer.material = waterSplashMaterial;
            // The shader is looked up by name at run time; _MainTex receives the camera's render
            // and _Water the splash image.
            splashRenderer.material.shader = Shader.Find(pathSplashShader);
            splashRenderer.material.SetTexture("_MainTex", originRenderTexture);
            splashRenderer.material.SetTexture("_Water", splashTexture);
            splashMaterial = splashRenderer.material;
        }
    }

    void Update()
    {
        if (isActive)
        {
            waitTimer += Time.deltaTime;
            if (waitTimer < 0.7f)
                return;

            splashTimer += Time.deltaTime / 10;

            if (splashRenderer != null)
                splashRenderer.material.SetFloat("_Timer", splashTimer);
        }

    }
    Mesh CreateMesh()
    {
        Mesh newMesh = new Mesh();
        // Triangles 0-1-2 and 2-1-3 cover the quad, and each uv maps its corner to the matching
        // texture corner.
        Vector3[] vertices = { new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(-0.5f, -0.5f, 0) };
        Vector2[] uv = { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0) };
        int[] triangles = { 0, 1, 2, 2, 1, 3 };

        newMesh.vertices = vertices;
        newMesh.uv = uv;
        newMesh.triangles = triangles;
        newMesh.RecalculateNormals();
        return newMesh;
    }
}
