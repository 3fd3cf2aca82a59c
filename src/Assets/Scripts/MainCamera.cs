/*
 * Registers a custom outline effect with the post-processing stack, running before the built-in
 * effects. PostOutline holds the inspector parameters, and PostOutlineRenderer copies them into a
 * property sheet for the hidden PostOutline shader every frame. In game view it runs the
 * Horizontal pass into a reduced-resolution texture and the Vertical pass into a second one, which
 * is exposed globally as _OutlineTex. The Merge pass then goes from the full-resolution source to
 * the destination. Scene view skips all passes.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

//自定义后处理参数
[System.Serializable]
[PostProcess(typeof(PostOutlineRenderer), PostProcessEvent.BeforeStack, "Custom/PostOutline", true)]
public sealed class PostOutline : PostProcessEffectSettings
{
    /// <summary>
    /// Picked without alpha and as an HDR colour.
    /// </summary>
    [ColorUsage(false, true)]
    [Tooltip("Outline Color")]
    public ColorParameter outlineColor = new ColorParameter() { value = Color.black };

    /// <summary>
    /// An integer in the inspector, sent to the shader as a float.
    /// </summary>
    [Range(0, 5)]
    [Tooltip("Factor")]
    public IntParameter factor = new IntParameter() { value = 1 };

    [Range(0, 1)]
    [Tooltip("Normals Threshold")]
    public FloatParameter normalsThreshold = new FloatParameter() { value = 0.5f };

    /// <summary>
    /// Unlike the other thresholds it has no Range, so any value can be entered.
    /// </summary>
    [Tooltip("Depth Threshold")]
    public FloatParameter depthThreshold = new FloatParameter() { value = 0.5f };

    [Range(0, 1)]
    [Tooltip("Higher Depth Ignore")]
    public FloatParameter higherDepthIgnore = new FloatParameter() { value = 0.8f };

    [Range(0, 1)]
    [Tooltip("Higher Depth Threshold")]
    public FloatParameter higherDepthThreshold = new FloatParameter() { value = 0.8f };

    public FloatParameter colorThreshold = new FloatParameter() { value = 0.5f };

    //自定义分辨率
    public IntParameter resWidth = new IntParameter() { value = 800 };
}

public sealed class PostOutlineRenderer : PostProcessEffectRenderer<PostOutline>
{
    public override DepthTextureMode GetCameraFlags()
    {
        // Makes the camera render a depth-normals texture while this effect is active.
        return DepthTextureMode.DepthNormals;
    }

    /// <summary>
    /// Parameters are pushed every frame, so inspector edits show at once.
    /// </summary>
    public override void Render(PostProcessRenderContext context)
    {
        //获取shader对应材质
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/PostOutline"));
        //传入参数
        sheet.properties.SetColor("_OutlineColor", settings.outlineColor);
        sheet.properties.SetFloat("_Factor", settings.factor);
        sheet.properties.SetFloat("_NormalsThreshold", settings.normalsThreshold);
        sheet.properties.SetFloat("_DepthThreshold", settings.depthThreshold);
        sheet.properties.SetFloat("_HigherDepthIgnore", settings.higherDepthIgnore);
        sheet.properties.SetFloat("_HigherDepthThreshold", settings.higherDepthThreshold);
        sheet.properties.SetFloat("_ColorThreshold", settings.colorThreshold);

        // A plain copy without the sheet, so the outline is not drawn in scene view.
        if (context.isSceneView)
        {
            //场景视图直接全分辨率
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination);
        }
        else
        {
            //获取屏幕宽高比
            float ratio = (float)context.screenHeight / context.screenWidth;

            //声明一个缓冲RT
            int sceneIndex = Shader.PropertyToID("_Standard");
            int outlineIndex = Shader.PropertyToID("_OutlineTex");
            //获取RT
            context.GetScreenSpaceTemporaryRT(context.command, sceneIndex, 0, context.sourceFormat, RenderTextureReadWrite.Default, FilterMode.Bilinear
                , settings.resWidth, (int)(settings.resWidth * ratio));
            // Both temporaries share one size: resWidth wide, with height scaled by the screen
            // aspect; at 1920x1080 with resWidth 800, ratio 0.5625 gives 800x450.
            context.GetScreenSpaceTemporaryRT(context.command, outlineIndex, 0, context.sourceFormat, RenderTextureReadWrite.Default, FilterMode.Bilinear
                , settings.resWidth, (int)(settings.resWidth * ratio));
            //横向边缘检测
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, sceneIndex, sheet, (int)(OutlinePass.Horizontal));
            //边缘筛选
            RuntimeUtilities.BlitFullscreenTriangle(context.command, sceneIndex, outlineIndex, sheet, (int)(OutlinePass.Vertical));
            //传入边缘纹理
            context.command.SetGlobalTexture("_OutlineTex", outlineIndex);
            //叠加渲染画面
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, (int)(OutlinePass.Merge));
        }
    }
}

/// <summary>
/// Cast to int and used as pass indices of the sheet, so the order here must match the shader's
/// pass order.
/// </summary>
public enum OutlinePass
{
    Horizontal,
    Vertical,
    Merge,
}
