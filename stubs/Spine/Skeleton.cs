// Stand-in for the Spine runtime's Skeleton: the current skin by name. There are no bones or
// attachments, so the setup pose is nothing to return to.
namespace Spine
{
	public class Skeleton
	{
		public Skin Skin { get; private set; }

		public void SetSkin(string skinName)
		{
			Skin = new Skin(skinName);
		}

		public void SetToSetupPose()
		{
		}
	}

	public class Skin
	{
		public Skin(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
