// Stand-in for Unity's UnityEngine.Rect and BoundsInt (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
        public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
        public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
        /// <summary>
        /// With a negative width or height, xMin to yMax give the smaller and larger edge here,
        /// whereas Unity's Rect gives x and x + width as they stand. For example, with x 10 and
        /// width -4, Unity gives xMin 10 and xMax 6, while this stub gives 6 and 10.
        /// </summary>
        public float xMin => Math.Min(x, x + width);
        public float yMin => Math.Min(y, y + height);
        public float xMax => Math.Max(x, x + width);
        public float yMax => Math.Max(y, y + height);
        public bool Overlaps(Rect o) => o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax;
        public bool Equals(Rect o) => x == o.x && y == o.y && width == o.width && height == o.height;
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
        public override string ToString() => $"(x:{F.S(x)}, y:{F.S(y)}, width:{F.S(width)}, height:{F.S(height)})";
    }

    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position, size;
        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
        public int xMin => Math.Min(position.x, position.x + size.x);
        public int yMin => Math.Min(position.y, position.y + size.y);
        public int zMin => Math.Min(position.z, position.z + size.z);
        public int xMax => Math.Max(position.x, position.x + size.x);
        public int yMax => Math.Max(position.y, position.y + size.y);
        public int zMax => Math.Max(position.z, position.z + size.z);
        // Every cell from min (inclusive) to max (exclusive), x fastest, then y, then z.
        public IEnumerable<Vector3Int> allPositionsWithin
        {
            get
            {
                for (int k = zMin; k < zMax; k++)
                    for (int j = yMin; j < yMax; j++)
                        for (int i = xMin; i < xMax; i++)
                            yield return new Vector3Int(i, j, k);
            }
        }
        public override string ToString() => $"Position: {position}, Size: {size}";
    }
}
