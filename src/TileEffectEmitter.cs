/*
 * In Awake, hooks each assigned effect to the sibling Tile. The land effect plays at the tile, the
 * level-up effect plays with the new level, and the match effect plays at the destroyed tile's
 * position with both tiles. Unassigned effects are skipped.
 */
using UnityEngine;

[RequireComponent(typeof(Tile))]
public class TileEffectEmitter : MonoBehaviour
{
    public Effect landEffect;
    public Effect levelUpEffect;
    public Effect matchEffect;

    void Awake()
    {
        Tile tile = GetComponent<Tile>();

        if (landEffect)
        {
            tile.onLand += () =>
            {
                landEffect.Spawn(tile.position).Play();
            };
        }

        if (levelUpEffect)
        {
            tile.onLevelUp += (level) =>
            {
                levelUpEffect.Spawn(tile.position).Play(level);
            };
        }

        if (matchEffect)
        {
            tile.onMatch += (self, target) =>
            {
                matchEffect.Spawn(target.position).Play(self, target);
            };
        }
    }
}
