/*
 * Editor tool that prints which tk2d sprite collections and sprites the open scene uses. It works
 * only outside play mode. The two bool fields act as one-shot buttons: Update runs the chosen
 * report, then clears the flag so the report prints once per tick of the checkbox.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script to find the list of colletion used and the list of sprites used .
/// </summary>
[ExecuteInEditMode]
public class SpriteCollectionsFinder : MonoBehaviour 
{
	public bool m_PopulateSpritesAndCollections;
	public bool m_PopulateCollectionsOnly;

	void Start()
	{

	}

    void Update()
    {
        if( !Application.isPlaying )
        {
		    if( m_PopulateSpritesAndCollections )
		    {
				// Sprites are grouped by collection name; e.g. sprites a and b from collection X
				// and c from Y give two entries, X listing a and b and Y listing c.
				Dictionary<string, Collection> colletionDictionary = new Dictionary<string, Collection>();

                Object[] sprites = FindObjectsOfType(typeof(tk2dSprite)); 
                foreach(tk2dSprite sprite in sprites)
			    {

                    // The first sprite seen from a collection creates its entry, and later sprites
                    // append to that entry's list.
                    if ( !colletionDictionary.ContainsKey(sprite.Collection.name) )
                    {
						Collection collectionInfo = new Collection();
                        collectionInfo.Name = sprite.Collection.name;
                        collectionInfo.Sprites = new List<string>();
                        collectionInfo.Sprites.Add(sprite.name);

                        colletionDictionary.Add(sprite.Collection.name, collectionInfo);
                    }
                    else
                    {
						colletionDictionary[sprite.Collection.name].Sprites.Add(sprite.name);
                    }
                }

				foreach(KeyValuePair<string,Collection> pair in colletionDictionary )
				{
				    // show collection names.
				    print("Collection Used: " + pair.Key );
				    
				    // show sprite names.
				    List<string> spriteNames = pair.Value.Sprites;
                    // Each collection's sprite names print as one block, one name per line.
                    print(string.Join("\r\n", spriteNames.ToArray()));
                };

                if (colletionDictionary.Count == 0)
                {
                    print("No tk2dsprite or collection found.");
                }
		        // Clearing the flag stops Update, which runs repeatedly in edit mode, from
		        // printing the report again.
		        m_PopulateSpritesAndCollections = false;
		    }

            if (m_PopulateCollectionsOnly)
            {
                List<string> colletionNames = new List<string>();

                // This finds loaded collection data objects directly, not through sprites, so it
                // can list collections that no scene sprite references.
                Object[] sprites = FindObjectsOfType(typeof(tk2dSpriteCollectionData));
                bool bFound = false;
                foreach (tk2dSpriteCollectionData collection in sprites)
                {

                    // Duplicate names print once, because the list records every name already
                    // shown.
                    if (!colletionNames.Contains(collection.name))
                    {
                        colletionNames.Add(collection.name);
                        print(collection.name);
                        // bFound is set only when a new name is printed, so the fallback message
                        // appears only when nothing was found.
                        bFound = true;
                    }                    
                }

                if (!bFound)
                {
                    print("No tk2dsprite found.");
                }
                m_PopulateCollectionsOnly = false;
            }
        }
    }

	/// <summary>
	/// Nested Class to store colletion's name and list of atteched sprites.
	/// </summary>
	public class Collection
	{
		/// <summary>
		/// The collection's name, also used as its dictionary key.
		/// </summary>
		public string Name;
		/// <summary>
		/// Names of the scene sprites that use this collection, in the order they were found.
		/// </summary>
		public List<string> Sprites;
	}
}
