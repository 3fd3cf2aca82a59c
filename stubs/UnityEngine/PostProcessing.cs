// Stands in for Unity (UnityEngine.Rendering) and its post-processing package (UnityEngine.Rendering.PostProcessing)
// and is no part of the game. Nothing draws: the command buffer keeps, in order, what a renderer would be told.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public record struct RenderTargetIdentifier(string name)
    {
        /// <summary>
        /// Turns a property ID back into its name through the list kept by Shader.PropertyToID, so
        /// that recorded commands show names, which a Unity identifier does not give.
        /// </summary>
        public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier(Shader.ids[nameID]);

        public override string ToString() => name;
    }

    public class CommandBuffer
    {
        public List<string> commands = new List<string>();

        public void SetGlobalTexture(string name, RenderTargetIdentifier value) => commands.Add($"SetGlobalTexture {name} {value}");
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent
    {
        BeforeStack,
    }

    public sealed class PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView) : Attribute
    {
        public readonly Type renderer = renderer;
    }

    public class ParameterOverride<T>
    {
        public T value;

        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    public sealed class ColorParameter : ParameterOverride<Color>;

    public sealed class IntParameter : ParameterOverride<int>;

    public sealed class FloatParameter : ParameterOverride<float>;

    public class PostProcessEffectSettings;

    public abstract class PostProcessEffectRenderer
    {
        public virtual DepthTextureMode GetCameraFlags() => DepthTextureMode.None;

        public abstract void Render(PostProcessRenderContext context);

        public abstract void SetSettings(PostProcessEffectSettings settings);
    }

    public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
    {
        public T settings;

        public override void SetSettings(PostProcessEffectSettings settings) => this.settings = (T)settings;
    }

    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties = new MaterialPropertyBlock();
    }

    public sealed class PropertySheetFactory
    {
        private Dictionary<Shader, PropertySheet> _sheets = new Dictionary<Shader, PropertySheet>();

        public PropertySheet Get(Shader shader)
        {
            return _sheets.TryGetValue(shader, out PropertySheet sheet) ? sheet : _sheets[shader] = new PropertySheet();
        }
    }

    public sealed class PostProcessRenderContext
    {
        public CommandBuffer command = new CommandBuffer();
        public PropertySheetFactory propertySheets = new PropertySheetFactory();
        public RenderTargetIdentifier source = new RenderTargetIdentifier("source");
        public RenderTargetIdentifier destination = new RenderTargetIdentifier("destination");
        public RenderTextureFormat sourceFormat;
        public int screenWidth;
        public int screenHeight;
        public bool isSceneView;

        public void GetScreenSpaceTemporaryRT(CommandBuffer cmd, int nameID, int depthBufferBits, RenderTextureFormat colorFormat,
            RenderTextureReadWrite readWrite, FilterMode filter, int widthOverride, int heightOverride)
        {
            // Records the override size exactly as given and leaves out the depth bits and
            // read-write mode. The package instead falls back to the screen size when an override
            // is zero or less.
            cmd.commands.Add($"GetTemporaryRT {(RenderTargetIdentifier)nameID} {widthOverride}x{heightOverride} {colorFormat} {filter}");
        }
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination)
        {
            cmd.commands.Add($"Blit {source} -> {destination}");
        }

        public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
        {
            cmd.commands.Add($"Blit {source} -> {destination} pass {pass}");
        }
    }
}
