using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Stateless helper; the coroutine it returns must be started on a MonoBehaviour, here the
    /// package sender.
    /// </summary>
    public class C3020_DataPackageAnimation
    {
        //animate data package along connection between start and endtile
        public static IEnumerator DataPaketAnimation(C3051_Package package, Action<C3051_Package, GameObject> _AnimationDoneCallback, GameObject _dataPaket, 
                                                        float _waitBeforeStart = 0f, bool _reversed = false)
        {
            /*
            some bug where path is null -> return
            */
            if (package.connection.GetCompletePath() == null)
            {
                // With no path to travel the package counts as arrived at once, so it leaves
                // ActivePackages and its callback runs.
                _AnimationDoneCallback.Invoke(package, _dataPaket);
                yield break;
            }

            // wait
            // The 0.45 s is always added, so even a zero wait delays departure slightly.
            yield return new WaitForSeconds(_waitBeforeStart + 0.45f);

            //vars
            List<Vector3Int> animationPath = new List<Vector3Int>();
            animationPath.AddRange(package.connection.GetCompletePath());
            Vector3 StartPoint;

            if (_reversed)
            {
                animationPath.Reverse();
                // The reversed path still lacks the endpoint it must end on, so the start cell is
                // appended after reversing.
                animationPath.Add(package.connection.GetStartPos());
                StartPoint = M2010_TilemapKeeper.instance.GetConnectionTilemap().CellToWorld(package.connection.GetTargetPos());
            }
            else
            {
                // GetCompletePath evidently excludes the endpoints, so the target cell is appended
                // to finish on it.
                animationPath.Add(package.connection.GetTargetPos());
                StartPoint = M2010_TilemapKeeper.instance.GetConnectionTilemap().CellToWorld(package.connection.GetStartPos());
            }

            // Speed increase with longer connections
            float lerpTime;
            float speed;
            float maxSpeed;
            float speedMultiplier;
            for (int i = 0; i < animationPath.Count; ++i)
            {
                speed = G3020_SettingsManager.GetSettings().packageSpeed.Get();
                maxSpeed = G3020_SettingsManager.GetSettings().packageMaxSpeed.Get();
                // Longer paths move faster per cell, bounded by the settings; for example, speed 2
                // with 5 cells gives 10, clamped to maxSpeed if that is lower.
                speedMultiplier = Mathf.Clamp(speed * animationPath.Count, speed, maxSpeed);
                // Seconds per cell; for example, a multiplier of 10 means 0.1 s per segment.
                lerpTime = 1f / speedMultiplier;

                float currentLerpTime = 0;
                Vector3 TargetPoint = M2010_TilemapKeeper.instance.GetConnectionTilemap().CellToWorld(animationPath[i]);

                // Settings are re-read on every segment, so a speed change takes effect mid-trip.
                while (currentLerpTime < lerpTime)
                {
                    currentLerpTime += Time.deltaTime;
                    float t = currentLerpTime / lerpTime;
                    // t may exceed 1 on the last frame; Lerp clamps it, and StartPoint then snaps
                    // to the exact cell.
                    Vector3 position = Vector3.Lerp(StartPoint, TargetPoint, t);

                    if (_dataPaket == null)
                    {
                        // If the object was destroyed during travel, the coroutine stops without
                        // invoking the arrival callback.
                        yield break;
                    }

                    _dataPaket.transform.position = position;
                    yield return null;

                }

                StartPoint = M2010_TilemapKeeper.instance.GetConnectionTilemap().CellToWorld(animationPath[i]);
            }

            //Callback
            _AnimationDoneCallback.Invoke(package, _dataPaket);
        }
    }
}
