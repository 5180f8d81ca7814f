/*
 * Plays an idle animation that reveals a tilemap piece by piece. On its first enable it snapshots
 * every painted cell, and each enable clears the map; Update then runs one Step every
 * SecondsPerStep seconds of real time. Each of the Animations.Length/2 slots waits a staggered
 * countdown, then picks a random unshown T1030_EmptyTile whose connected group no active slot
 * occupies. It shows that group's empty tiles and walks outward one random unshown neighbour per
 * step until stuck. Once no slot is active and no start remains, the map is cleared and the reveal
 * begins again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class G2010_Screensaver : MonoBehaviour
    {
        public Tilemap tilemap;
        /// <summary>
        /// Snapshot taken only on the first enable; later enables reuse it, so cells painted
        /// afterwards are never included.
        /// </summary>
        Dictionary<Vector3Int, TileBase> tiles;



        /// <summary>
        /// two entries per tilemap
        /// </summary>
        public A1010_TileFlipAnimation[] Animations;
        /// <summary>
        /// A slot holds the cell its walk has reached, or null while it waits to start a new walk.
        /// </summary>
        Vector3Int?[] currentTiles;
        int[] countdowns;

        public float SecondsPerStep = .75f;
        /// <summary>
        /// With the defaults and three slots, the countdowns start at 4, 9 and 14, and a slot that
        /// goes idle waits StepsPhase (4) steps before starting again.
        /// </summary>
        public int StartSteps = 4, StepsOffset = 5, StepsPhase = 4;
        /// <summary>
        /// Set only with the snapshot, so steps keeps counting from the first enable.
        /// </summary>
        float start;
        int steps;

        void OnEnable()
        {
            if (currentTiles == null)
            {
                // Integer division: with 5 animations there are 2 slots, and the fifth animation
                // gets none.
                currentTiles = new Vector3Int?[Animations.Length / 2];
            }

            if (countdowns == null)
            {
                countdowns = new int[currentTiles.Length];

                if (1 <= countdowns.Length) countdowns[0] = StartSteps;

                for (var i = 1; i < countdowns.Length; i++)
                    countdowns[i] = countdowns[i - 1] + StepsOffset;
            }

            if (tiles == null)
            {
                start = Time.realtimeSinceStartup;
                tiles = new Dictionary<Vector3Int, TileBase>();

                foreach (var position in tilemap.cellBounds.allPositionsWithin)
                    if (tilemap.HasTile(position))
                        tiles.Add(position, tilemap.GetTile(position));
            }

            // Clearing on every enable starts the reveal from an empty map, while tiles keeps the
            // content to restore.
            tilemap.ClearAllTiles();
        }

        void Update()
        {
            // Step n is due once n × SecondsPerStep real seconds have passed. At most one step
            // runs per frame, so after a stall the steps catch up one per frame.
            if (SecondsPerStep * steps <= Time.realtimeSinceStartup - start) Step();
        }

        void Step()
        {
            steps++;

            for (var i = 0; i < currentTiles.Length; i++)
            {
                if (currentTiles[i] is Vector3Int)
                {
                    // Only snapshot cells not yet shown qualify; if none do, the walk ends and the
                    // slot goes idle.
                    var neighbours = (
                        from position in U1000_TilemapUtilities
                            .FindAdjacentTiles(currentTiles[i].Value, tiles.Keys.ToList())
                        where !tilemap.HasTile(position)
                        select position
                    ).ToList();

                    if (neighbours.Any())
                    {
                        currentTiles[i] = neighbours.ToArray()[Random.Range(0, neighbours.Count())];
                        Flip(currentTiles[i].Value, i * 2);
                    }
                    else
                    {
                        currentTiles[i] = null;
                    }
                }
                else
                {
                    // Post-decrement: the slot starts on the step where its countdown is already
                    // 0. While there are no candidates the countdown keeps going negative, so the
                    // slot retries every step.
                    if (0 < countdowns[i]--) continue;

                    // Taken rejects groups that already hold an active slot's cell, so a new walk
                    // never starts in a group another slot is walking.
                    var candidates = (
                        from position in tiles
                        where position.Value is T1030_EmptyTile &&
                              !tilemap.HasTile(position.Key) &&
                              !Taken(position.Key)
                        select position
                    ).ToList();

                    if (candidates.Any())
                    {
                        currentTiles[i] = candidates.ToArray()[Random.Range(0, candidates.Count())].Key;
                        FlipEnds(currentTiles[i].Value, i * 2);
                        countdowns[i] = StepsPhase;
                    }
                    else if (currentTiles.All(tile => !tile.HasValue))
                    {
                        // Clearing makes every snapshot empty tile a candidate again, and the
                        // negative countdowns let the slots restart at once.
                        tilemap.ClearAllTiles();
                    }
                }
            }
        }


        void Flip(Vector3Int position, int animatorIndex)
        {
            // The cast throws InvalidCastException for any snapshot tile that is not a
            // T1000_BaseTile.
            Animations[animatorIndex].AddedTile(position, (T1000_BaseTile)tiles[position]);

            tilemap.SetTile(position, tiles[position]);
        }

        void FlipEnds(Vector3Int chainLink, int animatorIndex)
        {
            var chain = new HashSet<Vector3Int> { chainLink };
            var previousCount = chain.Count;

            while (true)
            {
                // The set is copied with ToList because adding to a HashSet while enumerating it
                // throws; the loop stops when a pass adds nothing, leaving the whole connected
                // group.
                chain.ToList().ForEach(tile =>
                    U1000_TilemapUtilities
                        .FindAdjacentTiles(tile, tiles.Keys.ToList())
                        .ToList()
                        .ForEach(
                        a =>
                        {
                            chain.Add(a);
                        }
                    ));

                if (previousCount == chain.Count)
                {
                    // Every T1030_EmptyTile in the group, chainLink included, is shown at once,
                    // the k-th with animator animatorIndex + k.
                    var emptyLinks = (from link in chain
                                      where tiles[link] is T1030_EmptyTile
                                      select link).ToList();

                    for (var i = 0; i < emptyLinks.Count; i++)
                    {
                        Flip(emptyLinks[i], animatorIndex + i);
                    }
                    break;
                }

                previousCount = chain.Count;
            }
        }

        bool Taken(Vector3Int candidate)
        {
            var chain = new HashSet<Vector3Int> { candidate };
            var previousCount = chain.Count;

            while (true)
            {
                chain.ToList().ForEach(tile =>
                    U1000_TilemapUtilities
                        .FindAdjacentTiles(tile, tiles.Keys.ToList())
                        .ToList()
                        .ForEach(
                        a =>
                        {
                            chain.Add(a);
                        }
                    ));

                // OfType<Vector3Int> drops the null slots, and the check returns true as soon as
                // the growing group reaches an active cell.
                if (chain.Overlaps(currentTiles.OfType<Vector3Int>()))
                {
                    return true;
                }

                if (previousCount == chain.Count)
                {
                    return false;
                }

                previousCount = chain.Count;
            }
        }
    }
}
