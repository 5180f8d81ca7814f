// Stand-in for Unity's UnityEngine.Tilemaps TileBase, Tile and TileData (plain replacement for the engine; not Unity's code).
namespace UnityEngine.Tilemaps
{
    public struct TileData
    {
        public Sprite sprite;
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
        public virtual void RefreshTile(Vector3Int position, ITilemap tilemap) => tilemap.RefreshTile(position);
    }

    public class Tile : TileBase
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = m_Sprite;
        }
    }
}
