// Stand-in for spine-csharp's Spine.Skeleton: tint (public r/g/b/a, as in the 2.x sources), slots and skin.
namespace Spine
{
	public class Skeleton
	{
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public SkeletonData Data;
		public ExposedList<Slot> Slots = new ExposedList<Slot>();
		public Skin Skin;

		public Skeleton(SkeletonData data)
		{
			Data = data;
			foreach (string name in data.SlotNames)
				Slots.Add(new Slot(name));
		}

		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in Slots)
			{
				if (slot.Name == slotName)
					return slot;
			}
			return null;
		}

		// Attachments are not in the data here: the slot gets one known by its name (null clears it).
		public void SetAttachment(string slotName, string attachmentName)
		{
			Slot slot = FindSlot(slotName);
			if (slot != null)
				slot.Attachment = attachmentName == null ? null : new Attachment(attachmentName);
		}

		public void SetSkin(string skinName)
		{
			Skin = skinName == null ? null : new Skin(skinName);
		}
	}
}
