/*
 * Base for level objects that mark themselves as tile modifiers on Awake and must then alter a
 * list of exported world-tile data.
 */
using System.Collections.Generic;

public abstract class CM_TileModifier : CM_LevelObject
{
    public override void Awake() {
        base.Awake();
        AddProperty(CM_LevelObject.Property.PROP_TILE_MODIFIER);
    } 

    public abstract void ApplyModificator(List<CM_WorldTile.ExportData> i_worldtile);
}
