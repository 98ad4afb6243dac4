// Stand-in for the Spine runtime's Skeleton: the current skin by name and whether it rests in the
// setup pose. There are no bones or attachments.
namespace Spine
{
	public class Skeleton
	{
		public Skin Skin { get; private set; }

		internal bool InSetupPose { get; set; } = true;

		public void SetSkin(string skinName)
		{
			Skin = new Skin(skinName);
		}

		public void SetToSetupPose()
		{
			InSetupPose = true;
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
