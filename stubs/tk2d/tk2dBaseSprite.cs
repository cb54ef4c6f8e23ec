// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite of a collection with its colour and scale (nothing is drawn).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (Collection == null || spriteId < 0 || spriteId >= Collection.spriteDefinitions.Length)
				return null;
			return Collection.spriteDefinitions[spriteId];
		}
	}

	// The id in the current collection, or 0 (the first sprite) when the name is not there.
	public int GetSpriteIdByName(string name)
	{
		int id = Collection != null ? Collection.GetSpriteIdByName(name) : -1;
		return id < 0 ? 0 : id;
	}

	public void SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		Collection = collection;
		spriteId = id;
	}

	// Returns false, and changes nothing, when the collection has no sprite of that name.
	public bool SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		int id = collection != null ? collection.GetSpriteIdByName(name) : -1;
		if (id < 0)
			return false;
		SetSprite(collection, id);
		return true;
	}
}
