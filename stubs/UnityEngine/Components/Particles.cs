// Stand-in for the Unity engine: ParticleSystem and the legacy ParticleEmitter/ParticleRenderer.
// They keep the values they are given and emit nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// Emits nothing.
		public void Play() { }
	}

	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}

	public sealed class ParticleRenderer : Renderer
	{
	}
}
