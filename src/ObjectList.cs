/*
 * Finds tool and item sprites by matching sprite names against the asset name in each object's
 * definition, and picks a tunnel hole sprite from player progress.
 */
using UnityEngine;

public class ObjectList : MonoSingleton<ObjectList>
{
	[SerializeField] private Sprite[]	escapeToolSprites;
	[SerializeField] private Sprite[]	escapeItemSprites;
	[SerializeField] private Sprite[]	escapeDropItemSprites;
	[SerializeField] private Sprite[]	holeSprites;

	public Sprite GetToolSprite(int toolId) {
		var toolVo = ObjectManager.GetToolVoById(toolId);
		return toolVo != null ? CollectionHelper.Find(escapeToolSprites, x => x.name == toolVo.AssetName) : null;
	}

	public Sprite GetItemSprite(int itemId) {
		var itemVo = ObjectManager.GetItemVoById(itemId);
		return itemVo != null ? CollectionHelper.Find(escapeItemSprites, x => x.name == itemVo.AssetName) : null;
	}

	public Sprite GetItemDropSprite(int itemId)
	{
		var itemVo = ObjectManager.GetItemVoById(itemId);
		return itemVo != null ? CollectionHelper.Find(escapeDropItemSprites, x => x.name == itemVo.DropAssetName) : null;
	}

	public Sprite GetDropObjectSprite(ICollectable collectable)
	{
		// Tools use their normal sprite, items their drop sprite.
		return collectable.IsTool
			? GetToolSprite(collectable.GetId())
			: GetItemDropSprite(collectable.GetId());
	}

	public Sprite GetHoleSprite()
	{
		if (ObjectManager.CurrentTunnelLength == 0) return null;
		// Spreads 51 levels over the sprites; with 3 sprites each step is 17. MaxPassedLevel 20
		// picks the first sprite, 40 the second, and 60 or more the last, since the index is
		// clamped.
		float unit = 51f/holeSprites.Length;
		var index = (int) (GameData.MaxPassedLevel / unit);
		if (index > holeSprites.Length) index = holeSprites.Length;
		return holeSprites[index - 1 < 0 ? 0 : index - 1];
	}
}
