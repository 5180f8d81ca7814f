using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX {
/// <summary>
/// Tile cells of a connection; CompletePath is ordered from StartPos to TargetPos, and the
/// changeable and extension lists are subsets of it.
/// </summary>
public class C2011_Path {
    public List<Vector3Int> CompletePath     {get; set;}
    public List<Vector3Int> ChangeablePath   {get; set;}
    public List<Vector3Int> ExtensionTiles   {get; set;}
    public Vector3Int       StartPos         {get; set;}
    public Vector3Int       TargetPos        {get; set;}
    
    public string GetConnectionID() {
        return C2010_Connection.GetConnectionID(StartPos, TargetPos);
    }

    /// <summary>
    /// Compares two paths. They are not checked for validity.
    /// </summary>
    /// <param name="obj">Another instance of class C2011_Path.</param>
    /// <returns>True if the paths are equal.</returns>
    public bool IsSamePath(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is C2011_Path)) {
            return false;
        }
        
        C2011_Path other = (C2011_Path)obj;
        // Endpoints are compared without regard to direction, so a reversed path counts as the
        // same.
        if (StartPos != other.StartPos && StartPos != other.TargetPos) {
            return false;
        }
        if (TargetPos != other.StartPos && TargetPos != other.TargetPos) {
            return false;
        }

        // Set comparison: order and duplicate counts are ignored, so paths with the same cells in
        // another route order are equal.
        return CompletePath.All(node => other.CompletePath.Contains(node))
               && other.CompletePath.All(node => CompletePath.Contains(node));
    }

    /// <summary>
    /// Reverses the path so the start becomes the target and vice versa.
    /// </summary>
    public void Reverse() {
        // All three lists are reversed in place together so their order keeps matching the swapped
        // endpoints.
        CompletePath.Reverse();
        ChangeablePath.Reverse();
        ExtensionTiles.Reverse();
        Vector3Int temp = TargetPos;
        TargetPos = StartPos;
        StartPos = temp;
    }
}
}
