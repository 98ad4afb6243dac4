// Stand-in for the Unity engine: Renderer, SpriteRenderer, Sprite and Material (state only, nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		private Material _material;

		// Each renderer gets its own material on first use, as in Unity.
		public Material material
		{
			get
			{
				if (_material == null)
				{
					_material = new Material();
				}
				return _material;
			}
			set { _material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}
}
