// Stand-in for the Spine runtime's AtlasPage (named by src/Spine/TextureLoader): one texture page
// of an atlas, as data only.
namespace Spine
{
	public class AtlasPage
	{
		public string name;
		public object rendererObject;
		public int width;
		public int height;
		public TextureWrap uWrap;
		public TextureWrap vWrap;
	}
}
