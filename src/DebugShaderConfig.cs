using UnityEngine;

// A shader and whether its renderers are shown, for ConfigureFog's shader debugging.
public class DebugShaderConfig
{
	public Shader shader;
	public bool enableRenderer;
}
